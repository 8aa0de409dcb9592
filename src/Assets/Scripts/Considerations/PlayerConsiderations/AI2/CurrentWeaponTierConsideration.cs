/*
 * Maps the tier of the target's held weapon into 0..1 over the configured range. For example, min
 * 1, max 5 and tier 3 give 0.5. With no weapon it returns 0.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/CurrentWeaponTierConsideration")]
public class CurrentWeaponTierConsideration : PlayerConsideration
{
    [SerializeField]
    private float minRange;
    [SerializeField]
    private float maxRange;
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.Combat.HasWeapon())
        {
            return Mathf.Clamp01((target.Combat.GetWeaponData().Tier - minRange) / (maxRange - minRange));
        }
        else
        {
            return 0;
        }
    }
}
