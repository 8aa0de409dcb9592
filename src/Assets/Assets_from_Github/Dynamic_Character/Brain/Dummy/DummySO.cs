using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Brains/TestDummy")]
public class DummySO : BrainSO
{
    [SerializeField] [Range(0, 1)] float actionDelay;
    [SerializeField] NodeFollowerSO follower;
    [SerializeField] SenseSO sense;

    public override void FakeUpdate(CharacterBrain brain, MovementV3 movement, Combat combat)
    {
        //Retrieve from memory
            Collider2D target = brain.Remember<Collider2D>("target");
            Collider2D enemy = brain.Remember<Collider2D>("enemy");
            float lastTime = brain.Remember<float>("lastTime");

        //Checks if enemy is dead or not
        if (target)
        {
            // A disabled collider counts as a dead target and is dropped.
            if (target.enabled == false)
            {
                target = null;
            }
        }

        //Find enemy if enemy is null
        if (!target || !enemy || !enemy.gameObject.activeInHierarchy || (combat.HasWeapon() && target != enemy) )
        {
            
            // Takes the first live player whose root differs from this brain's root, and stores it
            // as both enemy and target. It is null when no such player exists.
            enemy = VisionOC.GetPlayerList().FirstOrDefault(t => t && t.transform.root != brain.transform.root); //exclude itself

            brain.Memorize<Collider2D>("enemy", enemy);
            brain.Memorize<Collider2D>("target", enemy);

        }
        // While unarmed, the nearest weapon replaces the target. Once a weapon is held, the check
        // above resets the target to the enemy.
        if (!combat.HasWeapon() && VisionOC.GetWeaponList().Count > 0)
        {
            // Sorts by distance to the brain and keeps the nearest entry that still exists.
            Collider2D weaponcoll = VisionOC.GetWeaponList()
                                    .OrderBy(w => Vector2.Distance(brain.transform.position, w.transform.position))
                                    .FirstOrDefault(w => w);

            brain.Memorize<Collider2D>("target", weaponcoll);
            //target the weapon in the cloest weapon senser
        }
        //End of remembance

        //Act
        if(brain.Remember<bool>("danger"))
        {
            float prob = Random.Range(0.0f, 1f);
            // Duck and roll end the tick early, so this frame skips pathing, attacking and
            // UseSense.
            if(prob >= 0 && prob < 0.40f) { combat.Duck(); return; }
            else if(prob >= 0.35f && prob < 0.55f) { movement.Roll(); return; }
            else if(prob >= 0.5f && prob < 0.7f) movement.Jump();
        }
        // Path requests are limited to one every 0.1 s per character, timed through lastTime in
        // memory.
        if (Time.time >= lastTime + 0.1f && target)
        {
            follower.RequestPath(brain, target.transform.position);
            brain.Memorize<float>("lastTime", Time.time);
        }
        // Attacks only when the target is the enemy, within AttackRange horizontally, and less
        // than 0.1 units off vertically.
        if (enemy && target && target == enemy && Mathf.Abs(target.transform.position.x - brain.transform.position.x) <= combat.AttackRange 
            && Mathf.Abs(target.transform.position.y - brain.transform.position.y) < 0.1f)
        {
            //First turn towards the enemy
            int sign = (int)Mathf.Sign(target.transform.position.x - brain.transform.position.x);
            // Facing comes from localScale.x, so this needs that scale to be exactly 1 or -1.
            if (sign != brain.transform.localScale.x) movement.Turn();

            //Then Only throw punch
            combat.Punch();
        }
        else
        {
            // Otherwise keeps following the last requested path.
            follower.FollowPath(brain, movement, brain.transform, brain.Rb2D);
        }



        sense.UseSense(brain);                      //frame sensory data is being reset at eacf frame
                                                    //Take Note that sense uses late FixedUpdate to
                                                    //to consume sensory data so that you have a full set in a frame
    }
}
