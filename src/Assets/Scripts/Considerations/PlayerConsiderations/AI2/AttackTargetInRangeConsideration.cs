/*
 * Returns 1 when the blackboard's follow target is within the agent's attack range plus 0.1
 * horizontally and within 0.35 vertically, comparing root positions. It returns 0 when either test
 * fails or when there is no follow target. The passed target is not used.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/TargetInRangeConsideration")]
public class AttackTargetInRangeConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        Transform enemyTarget = blackBoard.Read<Transform>("targetToFollow");
        if (enemyTarget)
        {
            float difference = Mathf.Abs(decisionTaker.transform.root.position.x - enemyTarget.root.position.x);
            float closeEnoughFactor = 0.1f;
            // With attack range 1.5, an x gap of 1.55 and a y gap of 0.3 both pass the test.
            if (difference <= decisionTaker.Self.Combat.AttackRange + closeEnoughFactor
                && Mathf.Abs(decisionTaker.transform.root.position.y - enemyTarget.root.position.y) <= 0.35f)//Barely out of range
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return 0;
        }
    }
}
