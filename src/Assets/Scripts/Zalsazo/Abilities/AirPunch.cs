/*
 * Airborne punch that mirrors AirKick: it fires only while off the ground and not falling, spends
 * energy and triggers its animation.
 */
using UnityEngine;

public class AirPunch : Ability<AirAttackSO>
{
    [SerializeField]
    private AirAttackSO airPunchData;

    public override AirAttackSO AbilityData { get { return airPunchData; } }

    private void Update()
    {
        
    }

    public override void Cast()
    {
        if (airPunchData == null || !state.CanAttack.Value || !state.CanMove.Value || !state.CanAirPunch.Value || speed.Velocity.y < 0
            ||  speed.Grounded || energy.CurrentEnergy < airPunchData.EnergyCost || Time.time < CastTime + airPunchData.CoolDown)
        {
            return;
        }

        CastTime = Time.time;

        // AirKick is locked for the punch's cooldown and the ground attacks for 0.5 s, with
        // CastTime as the start of each lock.
        state.CanAirKick.ChangeBool(false, airPunchData.CoolDown, CastTime);
        state.CanPunch.ChangeBool(false, 0.5f, CastTime);
        state.CanKick.ChangeBool(false, 0.5f, CastTime);
        state.CanStomp.ChangeBool(false, 0.5f, CastTime);

        animator.SetTrigger("AirPunch");
        energy.AddToEnergy(-airPunchData.EnergyCost);
        energy.StopRegen();
    }
}
