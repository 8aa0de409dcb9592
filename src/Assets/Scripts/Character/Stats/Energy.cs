/*
 * Tracks a character's energy and refills it in steps. StopRegen pauses refilling until regenDelay
 * seconds pass. While refilling, every regenRate seconds add maxEnergy × regenValue, for example
 * 100 × 0.1 = 10 per second with a rate of 1.
 */
using UnityEngine;

public class Energy : MonoBehaviour
{
    [SerializeField] RangedFloatSO maxEnergy = null;
    [SerializeField] float currentEnergy = 0.0f;
    [SerializeField] [Range(0.0f, 1.0f)] float regenValue = 0.1f;
    [SerializeField] float regenDelay = 3.0f;
    [SerializeField] float regenRate = 1.0f;

    [SerializeField] float delayTimer = 0.0f;
    [SerializeField] float rateTimer = 0.0f;
    bool canRegenerate = true;

    public float MaxEnergy
    {
        get
        {
            return maxEnergy.value;
        }
    }

    public float CurrentEnergy
    {
        get
        {
            return currentEnergy;
        }
    }

    public float RegenValue
    {
        get
        {
            return regenValue;
        }
    }

    public event System.Action OnEnergyChange;

    private void Start()
    {
        currentEnergy = maxEnergy.value;
    }

    private void Update()
    {
        delayTimer += Time.deltaTime;
        // This runs on its own cycle even while regenerating, setting the flag again every
        // regenDelay seconds.
        if(delayTimer >= regenDelay)
        {
            canRegenerate = true;
            delayTimer = 0;
        }

        if (canRegenerate)
        {
            rateTimer += Time.deltaTime;
        }

        if(rateTimer >= regenRate)
        {
            AddToEnergy(maxEnergy.value * regenValue);
            rateTimer = 0;
        }
    }

    public void AddToEnergy(float value)
    {
        // Clamped to the range 0 to MaxEnergy; the event fires even when clamping leaves the value
        // unchanged.
        currentEnergy = Mathf.Clamp(currentEnergy + value, 0.0f, maxEnergy.value);
        OnEnergyChange?.Invoke();
    }

    public void ChangeRegenValue(float value)
    {
        regenValue = value;
    }

    public void StopRegen()
    {
        canRegenerate = false;
        // Clearing both timers makes the pause last a full regenDelay from this call and drops any
        // partial step.
        delayTimer = 0;
        rateTimer = 0;
    }
}
