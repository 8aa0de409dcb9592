/*
 * Sets IsInvulPowerUp on the target's Health, giving it the duration, made non-negative first, and
 * the current time.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/StatusEffects/Invulnerability")]
public class InvulSO : StatusEffectSO
{
    [SerializeField]
    private float duration;
    public override void ApplyEffect(Transform target)
    {
        duration = Mathf.Abs(duration);
        target.root.GetComponent<Health>().IsInvulPowerUp.ChangeBool(true, duration, Time.time);
    }
}
