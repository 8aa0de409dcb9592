/*
 * Returns 1 when the target's item matches both the configured effect type and impact, and 0 if
 * either differs. Both settings can also be read through properties.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Powerup/TypeConsideration")]
public class PowerupTypeConsideration2 : PowerupConsideration
{
    [SerializeField]
    EffectType effectType;
    [SerializeField]
    Impact effectImpact;

    public EffectType EffectType => effectType;
    public Impact EffectImpact => effectImpact;

    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, GlobeScript target)
    {
        StatusEffectSO statusEffect = target.RandomItem;
        if (statusEffect.EffectType == effectType && statusEffect.Impact == effectImpact)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
}
