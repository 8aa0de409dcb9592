/*
 * Maps the effect tier of the target's item into 0..1 over the configured tier range. For example,
 * min 1, max 3 and tier 2 give 0.5.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Powerup/TierConsideration")]
public class PowerupTierConsideration2 : PowerupConsideration
{
    [SerializeField]
    float minTier;
    [SerializeField]
    float maxTier;
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, GlobeScript target)
    {
        return Mathf.Clamp01((target.RandomItem.EffectTier - minTier) / (maxTier - minTier));
    }
}
