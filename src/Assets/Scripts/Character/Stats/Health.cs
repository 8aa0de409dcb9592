/*
 * Keeps a character's HP, lives and invulnerability flags, and raises events when they change or
 * when HP reaches zero. Damage comes through AddToHP as a negative value. CheckHP then raises
 * OnKOEvent while lives remain, or OnGOEvent when none do, and sets KO so the event fires once
 * until KOManager clears it on respawn.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] RangedFloatSO startLives = null;
    [SerializeField] int currentLives = 0;
    [SerializeField] RangedFloatSO maxHP = null;
    [SerializeField] float currentHP = 0.0f;

    public int StartLives
    {
        get
        {
            return (int)startLives.value;
        }
    }

    public int CurrentLives
    {
        get
        {
            return currentLives;
        }
    }

    public float MaxHP
    {
        get
        {
            return maxHP.value;
        }
    }

    public float CurrentHP
    {
        get
        {
            return currentHP;
        }
    }

    public TimedBool IsInvulDuck { get; private set; }
    public TimedBool IsInvulPowerUp { get; private set; }

    public event System.Action OnKOEvent;
    public event System.Action OnGOEvent;
    public event System.Action OnHPChange;
    public event System.Action OnLivesChange;

    public bool KO { get; set; }

    /// <summary>
    /// Set up in Awake so other components can read these values in their Start.
    /// </summary>
    void Awake()
    {
        currentLives = (int)startLives.value;
        currentHP = maxHP.value;
        IsInvulDuck = new TimedBool(false);
        IsInvulPowerUp = new TimedBool(false);
    }

    private void Update()
    {
        IsInvulDuck.FakeUpdate(Time.time);
        IsInvulPowerUp.FakeUpdate(Time.time);
    }

    public void AddToHP(float value)
    {
        if (value < 0.0f)
        {
            // Negative changes are ignored while ducking, while a power-up is active or while
            // already knocked out; healing always applies.
            if(IsInvulDuck.Value || IsInvulPowerUp.Value || KO)
            {
                return;
            }
        }

        currentHP = Mathf.Clamp(currentHP + value, 0.0f, maxHP.value);

        OnHPChange?.Invoke();

        CheckHP();
    }

    public void AddToLives(int value)
    {
        // Lives stay between 0 and 99.
        currentLives = Mathf.Clamp(currentLives + value, 0, 99);

        OnLivesChange?.Invoke();
    }

    void CheckHP()
    {
        if (currentHP > 0)
        {
            return;
        }

        // The KO flag and events are raised only when a listener is attached. With one starting
        // life, the first time HP reaches zero gives a knock-out, respawn drops lives to 0, and
        // the next time HP reaches zero gives game over.
        if (currentHP == 0 && currentLives > 0 && !KO && OnKOEvent != null)
        {
            KO = true;
            OnKOEvent.Invoke();
        }
        else if (currentHP == 0 && currentLives == 0 && !KO && OnGOEvent != null)
        {
            KO = true;
            OnGOEvent.Invoke();
        }
    }
}
