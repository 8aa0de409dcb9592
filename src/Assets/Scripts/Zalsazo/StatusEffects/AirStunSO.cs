/*
 * Stuns a target until its vertical velocity settles. ApplyEffect skips invulnerable or
 * knocked-out targets, then restarts a coroutine that holds the move, attack and duck locks every
 * frame and lifts them once vertical speed is about zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/StatusEffects/AirStun")]
public class AirStunSO : StatusEffectSO
{
    /// <summary>
    /// The field lives on the asset, so one dictionary is shared by every target this asset hits,
    /// keyed by each target's CharacterState.
    /// </summary>
    private readonly Dictionary<MonoBehaviour, Coroutine> running = new Dictionary<MonoBehaviour, Coroutine>();

    public override void ApplyEffect(Transform target)
    {
        Health health = target.root.GetComponent<Health>();
        if(health.IsInvulDuck.Value || health.IsInvulPowerUp.Value || health.KO)
        {
            return;
        }

        Rigidbody2D rb2D = target.root.GetComponent<Rigidbody2D>();
        CharacterState state = target.root.GetComponent<CharacterState>();
        Animator animator = target.root.GetComponent<Animator>();
        
        Utility.RestartCoroutine(running, state, AirStunCoroutine(rb2D, state, animator));
    }

    public IEnumerator AirStunCoroutine(Rigidbody2D rb2D, CharacterState state, Animator animator)
    {
        animator.SetTrigger("Stunned");
        // If vertical speed is already about zero, the loop never runs and the flags are restored
        // at once.
        while (!Mathf.Approximately(rb2D.velocity.y, 0))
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
