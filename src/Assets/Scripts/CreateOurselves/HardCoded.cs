/*
 * Scripted fighter that picks a target each frame and steers toward it through NodeFollower. Later
 * checks overwrite earlier ones: first the nearest other player, then the nearest weapon while
 * unarmed, then the nearest power-up at half health or below. It answers danger by ducking while
 * it has energy and otherwise by jumping. It only attacks when its target is the enemy and sits
 * within attack range at almost the same height.
 */
using System.Linq;
using UnityEngine;

public class HardCoded : MonoBehaviour
{
    private Health health;
    private Energy energy;
    private MovementV3 movement;
    private Combat combat;
    private NodeFollower follower;
    private Sense sense;
    private Collider2D target;
    private Collider2D enemy;
    private Collider2D weapon;
    private Collider2D powerup;
    private float lastTime;
    private int dir;

    void Start()
    {
        movement = GetComponent<MovementV3>();
        combat = GetComponent<Combat>();
        follower = GetComponent<NodeFollower>();
        sense = GetComponent<Sense>();
        health = GetComponent<Health>();
        energy = GetComponent<Energy>();
    }

    void Update()
    {
        if (health.CurrentHP <= 0)
        {
            return;
        }

        if (target && !target.enabled)
        {
            target = null;
        }

        // The enemy is re-picked when no target or enemy exists, when the enemy is inactive, or
        // when the fighter is armed but chasing something else. Players sharing this object's root
        // are skipped, so it never targets itself.
        if (!target || !enemy || !enemy.gameObject.activeInHierarchy || combat.HasWeapon() && target != enemy)
        {
            enemy = VisionOC.GetPlayerList().OrderBy(w => Vector2.Distance(transform.position, w.transform.position)).FirstOrDefault(t => t && t.transform.root != transform.root);
            target = enemy;
        }

        if (!combat.HasWeapon() && VisionOC.GetWeaponList().Count > 0)
        {
            target = VisionOC.GetWeaponList().OrderBy(w => Vector2.Distance(transform.position, w.transform.position)).FirstOrDefault(w => w);
        }

        if (health.CurrentHP <= health.MaxHP/2f && VisionOC.GetPowerupList().Count > 0)
        {
            target = VisionOC.GetPowerupList().OrderBy(p => Vector2.Distance(transform.position, p.transform.position)).FirstOrDefault(p => p);
        }

        // Ducking ends the frame before pathing and attacking, while jumping falls through to
        // them.
        if (sense.InDanger && !health.IsInvulPowerUp.Value)
        {
            if (energy.CurrentEnergy > 0)
            {
                combat.Duck();
                return;
            }
            else
            {
                movement.Jump();
            }
        }

        // Path requests are limited to one per 0.1 seconds of game time, and only while a target
        // exists.
        if (Time.time >= (lastTime + 0.1f) && target)
        {
            dir = (int)Mathf.Sign(transform.position.x - target.transform.position.x);
            follower.RequestPath(target.transform);
            lastTime = Time.time;
        }

        // Attacks need the enemy to be the target, within AttackRange horizontally and within 0.1
        // units vertically. The fighter first turns so that localScale.x matches the side the
        // enemy is on.
        if (enemy && target && target == enemy && Mathf.Abs(target.transform.position.x - transform.position.x) <= combat.AttackRange && Mathf.Abs(target.transform.position.y - transform.position.y) < 0.1f)
        {
            dir = (int)Mathf.Sign(target.transform.position.x - transform.position.x);
            if (dir != transform.localScale.x)
            {
                movement.Turn();
            }
            // Values below 0.5 punch and the rest kick, an even split.
            var punchOrKick = Random.Range(0, 1f);
            if(punchOrKick >= 0 && punchOrKick < 0.5f)
            {
                combat.Punch();
            }
            else
            {
                combat.Kick();
            }
        }
        else
        {
             follower.FollowPath();
        }
    }
}
