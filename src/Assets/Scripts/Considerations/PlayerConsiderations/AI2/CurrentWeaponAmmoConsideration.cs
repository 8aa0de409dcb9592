/*
 * Divides the target's current weapon charges by the weapon data's charge count. With no weapon it
 * returns 0 without reading the weapon data.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/CurrentWeaponAmmoConsideration")]
public class CurrentWeaponAmmoConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.Combat.HasWeapon())
        {
            return target.Combat.GetWeaponCharges() / target.Combat.GetWeaponData().WeaponCharges;
        }
        else
        {
            return 0;
        }
    }
}
