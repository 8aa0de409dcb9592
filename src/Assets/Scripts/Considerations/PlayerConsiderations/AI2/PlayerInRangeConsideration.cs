/*
 * Returns 1 when the passed target's root lies within the agent's attack range plus 0.1
 * horizontally and within 0.35 vertically of the agent's root, and 0 otherwise. Unlike the
 * follow-target check, it tests the target it is given.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/PlayerInRangeConsideration")]
public class PlayerInRangeConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        float xDifference = Mathf.Abs(target.transform.root.position.x - decisionTaker.transform.root.position.x);
        float yDifference = Mathf.Abs(target.transform.root.position.y - decisionTaker.transform.root.position.y);
        if (xDifference <= decisionTaker.Self.Combat.AttackRange + 0.1f
            && yDifference <= 0.35f)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
