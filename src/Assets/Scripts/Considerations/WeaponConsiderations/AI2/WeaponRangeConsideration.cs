/*
 * Maps the weapon's range into 0..1 over the configured bounds. For example, min 1, max 5 and
 * range 4 give 0.75.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Weapon/WeaponRangeConsideration")]
public class WeaponRangeConsideration : WeaponConsideration
{
    [SerializeField]
    private float minRange;
    [SerializeField]
    private float maxRange;
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, Weapon target)
    {
        return Mathf.Clamp01((target.Data.WeaponRange - minRange) / (maxRange - minRange));
    }
}
