/*
 * Inverts the target's move flag: it returns 1 when CanMove is false and 0 when it is true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/CantMoveConsideration")]
public class CantMoveConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.State.CanMove.Value == false)
        {
            return 1;
        }
        return 0;
    }
}
