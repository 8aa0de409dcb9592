/*
 * Returns 1 when the target has no weapon, its last attack time is 0, or Time.time has reached the
 * last attack plus the weapon's AttackSpeed. It returns 0 otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/WeaponCooldownConsideration")]
public class WeaponCooldownConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        Combat combat = target.Combat;
        if (!combat.HasWeapon() || (combat.HasWeapon() && combat.GetWeaponLastAttack() == 0)
            || (combat.HasWeapon() && Time.time >= combat.GetWeaponLastAttack() + combat.GetWeaponData().AttackSpeed))
        {
            return 1;
        }
        return 0;
    }
}
