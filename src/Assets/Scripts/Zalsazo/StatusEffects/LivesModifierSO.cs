/*
 * Passes livesAmount, sign included, to AddToLives on the Health at the target's root.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/LivesModifier")]
public class LivesModifierSO : StatusEffectSO
{
    [SerializeField]
    private int livesAmount;

    public override void ApplyEffect(Transform target)
    {
        target.root.GetComponent<Health>().AddToLives(livesAmount);
    }
}
