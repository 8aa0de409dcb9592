/*
 * Roots a non-invulnerable target for duration seconds by restarting a coroutine for that target,
 * which keeps CanMove false and sets it back to true when the time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/Root")]
public class RootSO : StatusEffectSO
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

        duration = Mathf.Abs(duration);
        Utility.RestartCoroutine(running, state, RootCoroutine(state, duration));
    }

    public static IEnumerator RootCoroutine(CharacterState state, float duration)
    {
        float rootTime = Time.time;

        while (Time.time < rootTime + duration)
        {
            state.CanMove.ChangeBool(false);
            yield return null;
        }

        state.CanMove.ChangeBool(true);
    }
}
