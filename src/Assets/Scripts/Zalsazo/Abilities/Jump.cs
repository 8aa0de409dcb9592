/*
 * Handles ground and mid-air jumps with a charge counter. Cast picks FirstJump when the charges
 * are full and AirJump otherwise; both set the Rigidbody2D velocity directly and spend one charge,
 * and Update refills the charges on landing.
 */
using UnityEngine;

public class Jump : Ability<JumpSO>
{
    [SerializeField]
    private JumpSO jumpData;

    public override JumpSO AbilityData { get { return jumpData; } }
    public int CurrentJumpCharges { get; private set; }

    private Rigidbody2D rb2D;

    protected override void Start()
    {
        base.Start();
        rb2D = GetComponent<Rigidbody2D>();
        CurrentJumpCharges = jumpData.MaxJumpCharges;
    }

    private void Update()
    {
        // Grounded alone does not refill: vertical velocity must also be about zero, so a grounded
        // frame in which the body already moves upward leaves the charges spent.
        if(speed.Grounded && Mathf.Approximately(rb2D.velocity.y, 0) && jumpData != null)
        {
            CurrentJumpCharges = jumpData.MaxJumpCharges;
        }
    }

    public override void Cast()
    {
        if (jumpData == null ||!state.CanMove.Value || !state.CanJump.Value || CurrentJumpCharges <= 0
            || Time.time < CastTime + jumpData.CoolDown || energy.CurrentEnergy < jumpData.EnergyCost)
        {
            return;
        }

        // With MaxJumpCharges 2, the first Cast lands here (2 to 1) and a later mid-air Cast goes
        // to AirJump (1 to 0). Leaving a ledge without jumping keeps the charges full, so the
        // first mid-air Cast still counts as FirstJump.
        if(CurrentJumpCharges == jumpData.MaxJumpCharges)
        {
            FirstJump();
            return;
        }
        else if (energy.CurrentEnergy >= jumpData.DoubleJumpEC && state.CanAirJump.Value)
        {
            AirJump();
        }
    }

    private void FirstJump()
    {
        CastTime = Time.time;
        state.CanAirAttack.ChangeBool(true, 0.4f, CastTime);

        animator.SetBool("FirstJump", true);
        animator.SetTrigger("Jump");

        energy.AddToEnergy(-jumpData.EnergyCost);
        
        rb2D.velocity = new Vector2(speed.CurrentSpeed * speed.Direction.x, jumpData.JumpForce);
        
        CurrentJumpCharges--;
    }

    private void AirJump()
    {
        CastTime = Time.time;
        state.CanAirAttack.ChangeBool(true, 0.4f, CastTime);

        animator.SetBool("FirstJump", false);
        animator.SetTrigger("Jump");

        // An air jump costs DoubleJumpEC and pauses regen, while FirstJump pays only EnergyCost.
        energy.AddToEnergy(-jumpData.DoubleJumpEC);
        energy.StopRegen();

        rb2D.velocity = new Vector2(speed.CurrentSpeed * speed.Direction.x, jumpData.JumpForce);

        CurrentJumpCharges--;
    }
}
