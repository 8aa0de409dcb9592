/*
 * Grounded roll. Cast checks the movement locks, cooldown and energy, locks attacking, jumping and
 * ducking for 0.9 s, pays energy and pushes the Rigidbody2D with a single impulse.
 */
using UnityEngine;

public class Roll : Ability<RollSO>
{
    [SerializeField]
    private RollSO rollData;

    private Rigidbody2D rb2D;
    private Coroutine delayCoroutine;

    public override RollSO AbilityData { get { return rollData; } }

    protected override void Start()
    {
        base.Start();
        rb2D = GetComponent<Rigidbody2D>();
    }


    private void Update()
    {
        
    }

    public override void Cast()
    {
        if(rollData == null || !state.CanMove.Value || !state.CanRoll.Value || Time.time < CastTime + rollData.CoolDown
           || energy.CurrentEnergy < rollData.EnergyCost || !speed.Grounded || delayCoroutine != null)
        {
            return;
        }

        CastTime = Time.time;

        state.CanAttack.ChangeBool(false, 0.9f, CastTime);
        state.CanJump.ChangeBool(false, 0.9f, CastTime);
        state.CanDuck.ChangeBool(false, 0.9f, CastTime);
        
        energy.AddToEnergy(-rollData.EnergyCost);
        energy.StopRegen();
        animator.SetTrigger("Roll");

        // The impulse is localScale.x times RollForce along x, so a scale of -1 with RollForce 8
        // gives a push of -8, to the left.
        rb2D.AddForce(new Vector2(transform.localScale.x * rollData.RollForce, 0), ForceMode2D.Impulse);
    }
}
