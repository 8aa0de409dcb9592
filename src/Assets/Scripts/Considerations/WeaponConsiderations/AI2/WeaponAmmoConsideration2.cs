/*
 * Uses the weapon's current charges divided by its data's full charge count as the raw x.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Weapon/AmmoConsideration")]
public class WeaponAmmoConsideration : WeaponConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, Weapon target)
    {
        return target.CurrentCharges / target.Data.WeaponCharges;
    }
}
