/*
 * Punches the follow target. It logs a freshly computed score and does nothing if there is no
 * follow target.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI/Decisions/TargetedAttackDecision")]
public class TargetedAttackDecision : Decision
{
    public override void Execute(UtilityAgent decisionTaker, BlackBoard blackBoard)
    {
        Debug.Log("TARGETED PUNCH: " + ScoreDecision(decisionTaker, blackBoard));
        Transform enemyTarget = blackBoard.Read<Transform>("targetToFollow");

        if (!enemyTarget)
        {
            return;
        }
        else
        {
            //Check for turn
            if (Mathf.Sign(enemyTarget.position.x - decisionTaker.transform.position.x) != decisionTaker.transform.localScale.x)
            {
                decisionTaker.Self.Movement.Turn();
            }
        }

        // Setting this flag makes the agent's Update skip FollowPath, so the agent holds position
        // while it punches.
        blackBoard.Write("stopFollowing", true);
        decisionTaker.Self.Combat.Punch();
    }
}
