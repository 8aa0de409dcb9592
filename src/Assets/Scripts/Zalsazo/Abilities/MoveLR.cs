/*
 * Left and right movement: Cast(int direction) adds horizontal force to the Rigidbody2D, and the
 * parameterless Cast override does nothing.
 */
using UnityEngine;

public class MoveLR : Ability<MoveSO>
{
    [SerializeField]
    private MoveSO moveData;

    private Rigidbody2D rb2D;
    public override MoveSO AbilityData { get { return moveData; } }

    protected override void Start()
    {
        base.Start();
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        
    }

    public void Cast(int direction)
    {
        // direction * Velocity.x is the speed toward the requested side, so a push is refused only
        // once that speed exceeds MaxSpeed.
        if (moveData == null || !state.CanMove.Value || direction * speed.Velocity.x > speed.MaxSpeed
            || Time.time < CastTime + moveData.CoolDown || energy.CurrentEnergy < moveData.EnergyCost)
        {
            return;
        }

        CastTime = Time.time;

        state.CanDuck.ChangeBool(false, 0.1f, CastTime);

        // For example, MoveSpeed 5 and a deltaTime of 0.02 give 1 * 5 * 70 * 0.02 = 7 force units
        // to the right.
        rb2D.AddForce(new Vector2(direction * speed.MoveSpeed * 70 * Time.deltaTime, 0));
    }
    public override void Cast() { }
}
