/*
 * Generic base for character abilities. Start caches the state, energy, speed and animator
 * components, and subclasses implement Cast, comparing Time.time with CastTime for cooldowns.
 */
using UnityEngine;

public abstract class Ability<T> : MonoBehaviour where T : AbilitySO
{    
    public abstract T AbilityData { get; }
    public float CastTime { get; protected set; }

    protected CharacterState state;
    protected Energy energy;
    protected Speed speed;
    protected Animator animator;

    public abstract void Cast();

    /// <summary>
    /// Subclasses that override Start call base.Start first; without that call these fields stay
    /// null.
    /// </summary>
    protected virtual void Start()
    {
        state = GetComponent<CharacterState>();
        energy = GetComponent<Energy>();
        speed = GetComponent<Speed>();
        animator = GetComponent<Animator>();
    }
}
