using System.Collections;
using UnityEngine;

[CreateAssetMenu(menuName ="MyScriptableObjects/StatusEffects/Root")]
public class RootSO : StatusEffectSO
{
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
        state.StopCoroutine(RootCoroutine(state, duration));
        state.StartCoroutine(RootCoroutine(state, duration));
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
