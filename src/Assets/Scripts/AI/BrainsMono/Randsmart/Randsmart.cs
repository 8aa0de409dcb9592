/*
 * Drives a fighter as a bot whose behaviour comes from three weights given to SetBehavior, and
 * Update does nothing until they are set. Every 0.1 s it draws a strategy at random in proportion
 * to the weights. It then picks a target, which is seen loot for Greedy and otherwise the nearest
 * enemy, and asks NodeFollower for a path to it. Between draws, each frame it evades for
 * Defensive, attacks an enemy it is lined up with, or follows the current path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Randsmart : MonoBehaviour
{
    private Health health;
    private Energy energy;
    private MovementV3 movement;
    private Combat combat;
    private NodeFollower follower;
    private Sense sense;
    private Strategy[] strategies = new Strategy[0];
    private StrategyID strategy;
    private Collider2D target;
    private float lastTime;

    //The genes are [aggressive, defensive, greedy], each the chance of its strategy
    public void SetBehavior(float[] genes)
    {
        // genes needs at least three entries, read in the order aggressive, defensive, greedy.
        strategies = new Strategy[]
        {
            new Strategy(StrategyID.Aggressive, genes[0]),
            new Strategy(StrategyID.Defensive, genes[1]),
            new Strategy(StrategyID.Greedy, genes[2])
        };
    }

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
        if (health.CurrentHP <= 0 || strategies.Length == 0)
        {
            return;
        }

        // Comparing roots drops the bot's own colliders, such as its HitBox child, and the p test
        // skips destroyed entries.
        Collider2D enemy = Nearest(VisionOC.GetPlayerList().Where(p => p && p.transform.root != transform.root));

        // lastTime starts at 0, so the first draw happens once Time.time reaches 0.1.
        if (Time.time >= lastTime + 0.1f)
        {
            strategy = DrawStrategy();
            // Only Greedy looks for loot; when nothing is seen, target falls back to the nearest
            // enemy.
            Collider2D loot = strategy == StrategyID.Greedy ? Loot() : null;
            target = loot ? loot : enemy;
            if (target)
            {
                follower.RequestPath(target.transform);
            }
            lastTime = Time.time;
        }

        if (strategy == StrategyID.Defensive)
        {
            Evade(enemy);
        }
        else if (enemy && target == enemy && Mathf.Abs(enemy.transform.position.x - transform.position.x) <= combat.AttackRange
            && Mathf.Abs(enemy.transform.position.y - transform.position.y) < 0.1f)
        {
            Attack(enemy);
        }
        else
        {
            follower.FollowPath();
        }
    }

    private StrategyID DrawStrategy()
    {
        // With genes [0.2, 0.5, 0.3] the sum is 1; a roll of 0.6 exceeds 0.2, leaves 0.4, which is
        // at most 0.5, so Defensive is drawn; all-zero weights roll 0 and give the first strategy.
        float roll = Random.Range(0f, strategies.Sum(s => s.chance));
        foreach (Strategy candidate in strategies)
        {
            if (roll <= candidate.chance)
            {
                return candidate.id;
            }
            roll -= candidate.chance;
        }
        // Reached only if float rounding carries the roll past the last chance.
        return strategies[strategies.Length - 1].id;
    }

    private Collider2D Loot()
    {
        // Weapons are sought only while unarmed; otherwise, or when none is seen, the nearest
        // powerup is taken.
        Collider2D weapon = combat.HasWeapon() ? null : Nearest(VisionOC.GetWeaponList());
        return weapon ? weapon : Nearest(VisionOC.GetPowerupList());
    }

    private Collider2D Nearest(IEnumerable<Collider2D> colliders)
    {
        return colliders.Where(c => c).OrderBy(c => Vector2.Distance(transform.position, c.transform.position)).FirstOrDefault();
    }

    private void Evade(Collider2D enemy)
    {
        if (sense.InDanger && !health.IsInvulPowerUp.Value)
        {
            if (energy.CurrentEnergy > 0)
            {
                combat.Duck();
            }
            else
            {
                movement.Jump();
            }
        }
        else if (enemy && Mathf.Abs(enemy.transform.position.x - transform.position.x) < 2f * combat.AttackRange)
        {
            // Moves away from the enemy: at x = 1 with the enemy at x = 3, the sign of -2 is -1,
            // so the bot moves left.
            movement.MoveLR((int)Mathf.Sign(transform.position.x - enemy.transform.position.x));
        }
        else if (enemy && (int)Mathf.Sign(enemy.transform.position.x - transform.position.x) != transform.localScale.x)
        {
            movement.Turn();
        }
    }

    private void Attack(Collider2D enemy)
    {
        if ((int)Mathf.Sign(enemy.transform.position.x - transform.position.x) != transform.localScale.x)
        {
            movement.Turn();
        }

        if (Random.Range(0, 1f) < 0.5f)
        {
            combat.Punch();
        }
        else
        {
            combat.Kick();
        }
    }
}
