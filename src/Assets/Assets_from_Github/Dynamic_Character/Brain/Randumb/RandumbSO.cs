/*
 * Drives a character by chance. Whenever actionDelay seconds have passed since the time stored in
 * the brain under "lastActionTime", FakeUpdate picks one random action and stores the current
 * time. The timestamp lives in the brain's memory rather than in this asset. An actionDelay of 0
 * lets a new action start on every call.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Brains/RandumbAI")]
public class RandumbSO : BrainSO
{
    [SerializeField] [Range(0,1)]float actionDelay;


    float actionDuration;
    public override void FakeUpdate(CharacterBrain brain, MovementV3 movement, Combat combat)
    {
        float lastTime = brain.Remember<float>("lastActionTime");

        if (Time.time >= lastTime + actionDelay)
        {
            // Chosen before DoRandomStuff, so a walk started in this call lasts between 0.5 and 5
            // seconds.
            actionDuration = Random.Range(0.5f, 5f);
            DoRandomStuff(movement, combat);
            brain.Memorize<float>("lastActionTime", Time.time);

        }
    }

    private void DoRandomStuff(MovementV3 movement, Combat combat)
    {
        // The integer overload excludes 13, so result runs 1 to 12. Cases 1 and 2 both walk, which
        // gives walking 2 chances in 12 against 1 in 12 for each other action.
        int result = Random.Range(1, 13);
        
        switch (result)
        {
            default: return;
            case 1:
                // The target's x and y are integers from -10 to 9, because the upper bound is
                // excluded. Only x steers the timed walk in AIActions.
                AIActions.GoToPosition(movement, new Vector2(Random.Range(-10,10), Random.Range(-10,10)), actionDuration);
                break;
            case 2:
                AIActions.GoToPosition(movement, new Vector2(Random.Range(-10,10), Random.Range(-10,10)), actionDuration);
                break;
            case 3:
                movement.Jump();
                break;
            case 4:
                movement.Roll();
                break;
            case 5:
                combat.Punch();
                break;
            case 6:
                combat.Kick();
                break;
            case 7:
                combat.Duck();
                break;
            case 8:
                combat.AirDash();
                break;
            case 9:
                combat.AirPunch();
                break;
            case 10:
                combat.AirKick();
                break;
            case 11:
                combat.Stomp();
                break;
            case 12:
                combat.DropWeapon();
                break;
        }
    }

    

    
}
