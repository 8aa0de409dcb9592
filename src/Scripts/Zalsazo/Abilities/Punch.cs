/*
 * Ground punch that mirrors Kick but skips the CanMove check. It locks kick, roll, attack and duck
 * for its cooldown and fires its animation.
 */
using UnityEngine;

public class Punch : Ability<SimpleAbilitySO>
{
    [SerializeField]
    private SimpleAbilitySO punchData;

    public override SimpleAbilitySO AbilityData { get { return punchData; } }

    public override void Cast()
    {
        if(punchData == null || !state.CanAttack.Value || !state.CanPunch.Value
            || Time.time < CastTime + punchData.CoolDown || energy.CurrentEnergy < punchData.EnergyCost || speed.Velocity.y > 0)
        {
            return;
        }

        CastTime = Time.time;

        state.CanKick.ChangeBool(false, punchData.CoolDown, CastTime);
        state.CanRoll.ChangeBool(false, punchData.CoolDown, CastTime);
        state.CanAttack.ChangeBool(false, punchData.CoolDown, CastTime);
        state.CanDuck.ChangeBool(false, punchData.CoolDown, CastTime);

        animator.SetTrigger(punchData.AnimTrigger);
        // Picks a value from 1 to NrOfClips inclusive, because the int overload's max is
        // exclusive.
        animator.SetInteger("Random", Random.Range(1, punchData.NrOfClips + 1));

    }
}
