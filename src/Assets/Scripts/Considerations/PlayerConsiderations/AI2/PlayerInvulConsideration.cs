/*
 * Returns 1 when either IsInvulDuck or IsInvulPowerUp on the target's health is set, and 0
 * otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/PlayerInvulConsideration")]
public class PlayerInvulConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.Health.IsInvulDuck.Value || target.Health.IsInvulPowerUp.Value)
        {
            return 1;
        }
        return 0;
    }
}
