/*
 * Changes a target's speed for a while by a fraction of its base speed, then adds the opposite
 * amount back. Only slows are blocked by invulnerability.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "MyScriptableObjects/StatusEffects/SpeedModifier")]
public class SpeedModifierSO : StatusEffectSO
{
    [SerializeField]
    private float duration;
    [SerializeField]
    [Range(-1, 1)]
    private float percentage;

    public override void ApplyEffect(Transform target)
    {
        if(percentage < 0)
        {
            Health health = target.root.GetComponent<Health>();
            if (health.IsInvulDuck.Value || health.IsInvulPowerUp.Value)
            {
                return;
            }
        }

        Speed speed = target.root.GetComponent<Speed>();
        speed.StartCoroutine(SpeedModCoroutine(speed, duration));
    }

    private IEnumerator SpeedModCoroutine(Speed speed, float duration)
    {
        float activationTime = Time.time;

        // The value is fixed at the start, so the removal matches it: BaseSpeed 10 and percentage
        // -0.3 add -3, then +3. Separate applications run side by side and stack.
        float value = speed.BaseSpeed * percentage;
        speed.AddToSpeed(value);

        while (Time.time < activationTime + duration)
        {
            yield return null;
        }

        speed.AddToSpeed(-value);
    }
}
