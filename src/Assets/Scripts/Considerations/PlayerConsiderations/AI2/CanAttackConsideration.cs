/*
 * Returns 1 when the target's state reports CanAttack and 0 otherwise, so the curve sees a plain
 * yes or no.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/CanAttackConsideration")]
public class CanAttackConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.State.CanAttack.Value)
        {
            return 1;
        }
        return 0;
    }
}
