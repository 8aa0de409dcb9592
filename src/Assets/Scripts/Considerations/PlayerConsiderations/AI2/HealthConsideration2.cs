/*
 * Uses the target's current HP divided by its maximum HP as the raw x.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/HealthConsideration2")]
public class HealthConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        return target.Health.CurrentHP / target.Health.MaxHP;
    }
}
