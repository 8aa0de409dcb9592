/*
 * Scores how far the target weapon's tier exceeds the tier of the weapon the agent holds, mapped
 * over the range. For example, min 0, max 3 and tier 4 over tier 2 give about 0.67.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Weapon/TierDifferenceConsideration")]
public class WeaponTierDiffConsideration : WeaponConsideration
{
    [SerializeField]
    private float minRange;
    [SerializeField]
    private float maxRange;
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, Weapon target)
    {
        // With no held weapon, the target's tier alone is mapped over the range.
        if (!utilityAgent.Self.Combat.HasWeapon())
        {
            return Mathf.Clamp01((target.Data.Tier - minRange) / (maxRange - minRange));
        }
        else
        {
            return Mathf.Clamp01((target.Data.Tier - utilityAgent.Self.Combat.GetWeaponData().Tier - minRange) / (maxRange - minRange));
        }
    }
}
