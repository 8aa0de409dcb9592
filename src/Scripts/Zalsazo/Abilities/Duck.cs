/*
 * Short invulnerable duck while grounded. Update copies IsInvulDuck into the Animator's Duck bool
 * each frame.
 */
using UnityEngine;

public class Duck : Ability<DuckSO>
{
    [SerializeField]
    private DuckSO duckData;

    public override DuckSO AbilityData { get { return duckData; } }

    private Health health;

    protected override void Start()
    {
        base.Start();
        health = GetComponent<Health>();
    }

    private void Update()
    {
        animator.SetBool("Duck", health.IsInvulDuck.Value);
    }

    public override void Cast()
    {
        // Only positive energy is needed, not EnergyCost, because the cost below is scaled by
        // frame time.
        if (duckData == null
            || energy.CurrentEnergy <= 0 || !speed.Grounded || !state.CanDuck.Value || Time.time < CastTime + duckData.CoolDown)
        {
            return;
        }

        CastTime = Time.time;

        health.IsInvulDuck.ChangeBool(true, 0.1f, Time.time);
        state.CanAttack.ChangeBool(false, 0.25f, Time.time);
        state.CanMove.ChangeBool(false, 0.25f, Time.time);
        energy.StopRegen();
        // EnergyCost 20 with 0.016 s frames takes 0.32 per Cast; called every frame for one
        // second, that adds up to about 20.
        energy.AddToEnergy(-duckData.EnergyCost * Time.deltaTime);
    }
}
