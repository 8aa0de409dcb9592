/*
 * Damage over time: each application starts a separate coroutine on the target's Health, so
 * repeated hits stack.
 */
using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/DoT")]
public class DoTSO : StatusEffectSO
{
    [SerializeField]
    private uint numberOfTicks;
    [SerializeField]
    private float tickDamage;
    [SerializeField]
    private float tickFrequency;

    public override void ApplyEffect(Transform target)
    {
        Health health = target.root.GetComponent<Health>();
        tickFrequency = Mathf.Abs(tickFrequency);
        health.StartCoroutine(DoTCoroutine(health, numberOfTicks, tickDamage, tickFrequency));
    }

    public static IEnumerator DoTCoroutine(Health targetHealth, uint nrOfTicks, float tickDamage, float tickFrequency)
    {
        WaitForSeconds waitForTick = new WaitForSeconds(tickFrequency);

        float tickCount = 0;
        // Damage lands before each wait, so 3 ticks of 5 every 1 s deal 5 at 0, 1 and 2 s, 15 in
        // total. Zero ticks deal nothing.
        while (tickCount < nrOfTicks)
        {
            targetHealth.AddToHP(-tickDamage);
            yield return waitForTick;
            tickCount++;
        }
    }
}
