/*
 * Returns 1 only when the blackboard's follow target and attack target both exist and share the
 * same root object, so the agent is following the player it has picked to attack. Otherwise it
 * returns 0, and the passed target is ignored.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/TargetIsEnemyConsideration")]
public class TargetIsEnemyConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        Transform followTarget = blackBoard.Read<Transform>("targetToFollow");
        PlayerInfo attackTarget = blackBoard.Read<PlayerInfo>("targetToAttack");

        if (followTarget && attackTarget && followTarget.root.GetInstanceID() == attackTarget.transform.root.GetInstanceID())
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
