/*
 * Returns 1 when the target's HP is exactly zero, the same test the agent uses to stop acting, and
 * 0 otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/PlayerDeadConsideration")]
public class PlayerDeadConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.Health.CurrentHP == 0)
        {
            return 1;
        }
        return 0;
    }
}
