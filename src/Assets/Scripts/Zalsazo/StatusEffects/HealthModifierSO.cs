/*
 * Passes healAmount, sign included, to AddToHP on the Health at the target's root.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/HealthModifier")]
public class HealthModifierSO : StatusEffectSO
{
    [SerializeField]
    private float healAmount;

    public override void ApplyEffect(Transform target)
    {
        target.root.GetComponent<Health>().AddToHP(healAmount);
    }
}
