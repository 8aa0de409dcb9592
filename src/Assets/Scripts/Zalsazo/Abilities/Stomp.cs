/*
 * Slams the airborne character straight down. Cast locks attacking and moving, pays energy and
 * starts a coroutine that forces downward velocity every physics step until Grounded, then lifts
 * the locks. Update refills charges on the ground, and the stored handle blocks overlapping
 * stomps.
 */
using System.Collections;
using UnityEngine;

public class Stomp : Ability<StompSO>
{
    [SerializeField]
    private StompSO stompData;

    private Coroutine stompCoroutine = null;

    private Rigidbody2D rb2D;

    public override StompSO AbilityData { get { return stompData; } }
    /// <summary>
    /// Starts at 0, so no stomp is possible until the first grounded Update fills it.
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
            CurrentCharges = stompData.MaxStompCharges;
        }
    }

    public override void Cast()
    {
        if(stompData == null || speed.Grounded || CurrentCharges <= 0 || !state.CanAttack.Value || !state.CanMove.Value || !state.CanStomp.Value
            || energy.CurrentEnergy < stompData.EnergyCost || stompCoroutine != null || Time.time < CastTime + stompData.CoolDown)
        {
            return;
        }

        CastTime = Time.time;

        state.CanAttack.ChangeBool(false);
        state.CanMove.ChangeBool(false);

        energy.AddToEnergy(-stompData.EnergyCost);
        energy.StopRegen();

        animator.SetTrigger("Stomp");
        stompCoroutine = StartCoroutine(StompCoroutine());
    }

    private IEnumerator StompCoroutine()
    {
        CurrentCharges--;
        while (!speed.Grounded)
        {
            // Horizontal velocity is set to zero every step, so the drop is purely vertical at
            // StompForce.
            rb2D.velocity = new Vector2(0, -stompData.StompForce);
            yield return new WaitForFixedUpdate();
        }

        state.CanAttack.ChangeBool(true);
        state.CanMove.ChangeBool(true);
        stompCoroutine = null;
    }
}
