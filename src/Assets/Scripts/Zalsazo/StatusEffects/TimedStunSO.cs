/*
 * Stuns a non-invulnerable target for duration seconds. The coroutine fires the Stunned trigger,
 * holds the move, attack and duck locks every frame, then lifts them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/TimedStun")]
public class TimedStunSO : StatusEffectSO
{
    /// <summary>
    /// One dictionary per asset, shared by all targets it hits and keyed by their CharacterState.
    /// </summary>
    private readonly Dictionary<MonoBehaviour, Coroutine> running = new Dictionary<MonoBehaviour, Coroutine>();

    [SerializeField]
    private float duration;

    public override void ApplyEffect(Transform target)
    {
        Health health = target.root.GetComponent<Health>();
        if (health.IsInvulDuck.Value || health.IsInvulPowerUp.Value)
        {
            return;
        }

        CharacterState state = target.root.GetComponent<CharacterState>();
        Animator animator = target.root.GetComponent<Animator>();
        
        Utility.RestartCoroutine(running, state, TimedStunCoroutine(state, duration, animator));
    }

    public IEnumerator TimedStunCoroutine(CharacterState state, float duration, Animator animator)
    {
        animator.SetTrigger("Stunned");
        float stunTime = Time.time;

        // A duration of zero or less skips the loop, so the stun only fires the trigger and then
        // unlocks at once.
        while (Time.time < stunTime + duration)
        {
            state.CanMove.ChangeBool(false);
            state.CanAttack.ChangeBool(false);
            state.CanDuck.ChangeBool(false);
            yield return null;
        }

        state.CanMove.ChangeBool(true);
        state.CanAttack.ChangeBool(true);
        state.CanDuck.ChangeBool(true);
    }
}
