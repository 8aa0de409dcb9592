/*
 * Returns 1 when the target's state reports CanPunch and 0 otherwise, giving the curve a yes or
 * no.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/CanPunchConsideration")]
public class CanPunchConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.State.CanPunch.Value)
        {
            return 1;
        }
        return 0;
    }
}
