/*
 * Airborne kick that fires only while off the ground and not falling, spends energy, triggers its
 * animation and locks the other attacks.
 */
using UnityEngine;

public class AirKick : Ability<AirAttackSO>
{
    [SerializeField]
    private AirAttackSO airKickData;

    public override AirAttackSO AbilityData { get { return airKickData; } }

    private void Update()
    {
        
    }

    public override void Cast()
    {
        if(airKickData == null || !state.CanAttack.Value || !state.CanMove.Value || !state.CanAirKick.Value || speed.Velocity.y < 0
            || speed.Grounded || energy.CurrentEnergy < airKickData.EnergyCost || Time.time < CastTime + airKickData.CoolDown)
        {
            return;
        }

        CastTime = Time.time;

        // AirPunch is locked for the kick's own cooldown and the ground attacks for 0.5 s, and
        // each call is given CastTime as its start.
        state.CanAirPunch.ChangeBool(false, airKickData.CoolDown, CastTime);
        state.CanPunch.ChangeBool(false, 0.5f, CastTime);
        state.CanKick.ChangeBool(false, 0.5f, CastTime);
        state.CanStomp.ChangeBool(false, 0.5f, CastTime);

        animator.SetTrigger("AirKick");
        energy.AddToEnergy(-airKickData.EnergyCost);
        energy.StopRegen();
    }
}
