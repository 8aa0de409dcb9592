/*
 * Ground kick. Cast checks locks, cooldown, energy and that the body is not rising, then locks
 * punch, roll, attack and duck for the kick's cooldown and fires its animation.
 */
using UnityEngine;

public class Kick : Ability<SimpleAbilitySO>
{
    [SerializeField] 
    private SimpleAbilitySO kickData;

    public override SimpleAbilitySO AbilityData { get { return kickData; } }

    public override void Cast()
    {
        if (kickData == null || !state.CanAttack.Value || !state.CanMove.Value || !state.CanKick.Value || Time.time < CastTime + kickData.CoolDown
            || energy.CurrentEnergy < kickData.EnergyCost || speed.Velocity.y > 0)
        {
            return;
        }

        CastTime = Time.time;

        state.CanPunch.ChangeBool(false, kickData.CoolDown, CastTime);
        state.CanRoll.ChangeBool(false, kickData.CoolDown, CastTime);
        state.CanAttack.ChangeBool(false, kickData.CoolDown, CastTime);
        state.CanDuck.ChangeBool(false, kickData.CoolDown, CastTime);

        animator.SetTrigger(kickData.AnimTrigger);
        // The int overload of Random.Range excludes the max, so NrOfClips 3 yields 1, 2 or 3 to
        // pick a clip.
        animator.SetInteger("Random", Random.Range(1, kickData.NrOfClips + 1));
    }
}
