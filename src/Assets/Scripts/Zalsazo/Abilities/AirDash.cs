/*
 * Performs an airborne horizontal dash. Cast checks locks, cooldown, energy, charges and that the
 * character is off the ground, then starts a coroutine that moves the Rigidbody2D every physics
 * step for DashDuration seconds. Charges refill to MaxDashCharges on every grounded frame in
 * Update.
 */
using System.Collections;
using UnityEngine;

public class AirDash : Ability<AirDashSO>
{
    [SerializeField]
    private AirDashSO airDashData;

    /// <summary>
    /// Non-null while a dash runs, so Cast refuses a second dash until the coroutine sets it back
    /// to null.
    /// </summary>
    private Coroutine airDashCoroutine = null;

    Rigidbody2D rb2D;

    public override AirDashSO AbilityData { get { return airDashData; } }
    /// <summary>
    /// Starts at 0, so no dash is possible until the first grounded Update fills it.
    /// </summary>
    public int CurrentCharges { get; private set; }

    protected override void Start()
    {
        base.Start();
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        if (speed.Grounded)
        {
            CurrentCharges = airDashData.MaxDashCharges;
        }
    }

    public override void Cast()
    {
        if (airDashData == null || !state.CanAttack.Value || !state.CanMove.Value || Time.time < CastTime + airDashData.CoolDown
            || energy.CurrentEnergy < airDashData.EnergyCost || CurrentCharges <= 0 || speed.Grounded || airDashCoroutine != null)
        {
            return;
        }

        CastTime = Time.time;

        state.CanJump.ChangeBool(false);
        state.CanAirAttack.ChangeBool(false);
        animator.SetTrigger("AirDash");
        airDashCoroutine = StartCoroutine(AirDashCoroutine());
    }

    private IEnumerator AirDashCoroutine()
    {
        // StartCoroutine runs the body up to the first yield at once, so the charge and energy are
        // spent inside the Cast call.
        CurrentCharges--;

        energy.AddToEnergy(-airDashData.EnergyCost);
        energy.StopRegen();

        while (Time.time < CastTime + airDashData.DashDuration)
        {
            // Each step moves BaseSpeed * DashForce / 100 along x, scaled by localScale.x; for
            // example, 10 * 50 / 100 = 5 units per step, negative when the scale is -1.
            rb2D.MovePosition(transform.position + new Vector3(speed.BaseSpeed * airDashData.DashForce / 100 * transform.localScale.x, 0));
            yield return new WaitForFixedUpdate();
        }

        state.CanJump.ChangeBool(true);
        state.CanAirAttack.ChangeBool(true);
        airDashCoroutine = null;
    }
}
