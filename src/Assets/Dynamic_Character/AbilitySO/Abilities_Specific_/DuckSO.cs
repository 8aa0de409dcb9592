/*
 * Duck ability. Cast turns on duck invulnerability and turns off the attack and move flags,
 * passing 0.1 and the current time to each ChangeBool call. It also stops energy regeneration and
 * drains energy. FakeUpdate mirrors the invulnerability flag into the Animator's "Duck" bool.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Ability/Combat/Duck")]
public class DuckSO : AbilitySO
{
    public void FakeUpdate(Animator animator, Health health)
    {
        animator.SetBool("Duck", health.IsInvulDuck.Value);
    }

    public void Cast(Energy energy, Health health, CharacterState state)
    {
        health.IsInvulDuck.ChangeBool(true, 0.1f, Time.time);
        state.CanAttack.ChangeBool(false, 0.1f, Time.time);
        state.CanMove.ChangeBool(false, 0.1f, Time.time);

        energy.StopRegen();
        // Scaled by deltaTime, so calling Cast every frame drains energyCost per second: a cost of
        // 20 at 60 fps takes about 0.33 per frame.
        energy.AddToEnergy(-energyCost * Time.deltaTime);
    }


}
