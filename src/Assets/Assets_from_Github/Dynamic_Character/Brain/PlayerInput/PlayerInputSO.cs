/*
 * Maps configured key names to character actions on each FakeUpdate call. Holding left or right
 * moves the character, but pressing duck in that frame rolls instead and ends the call. Holding
 * punch while pressing kick air-dashes and also ends the call. Otherwise each held key fires all
 * of its actions, so punch and kick each try their ground and air variants, and duck triggers both
 * Duck and Stomp.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Brains/PlayerInput")]
public class PlayerInputSO : BrainSO
{
    /// <summary>
    /// These strings are key names handed to Input.GetKey and Input.GetKeyDown.
    /// </summary>
    [SerializeField] string left;
    [SerializeField] string right;

    [SerializeField] string jump;
    [SerializeField] string duck;
    [SerializeField] string punch;
    [SerializeField] string kick;
    [SerializeField] string drop;

    public override void FakeUpdate(CharacterBrain brain, MovementV3 movement, Combat combat)
    {

        //Action execute by keystroke with corrison
        if (Input.GetKey(left))
        {
            // Returning here skips the remaining checks, so the frame that starts a roll does not
            // also jump, duck or stomp.
            if (Input.GetKeyDown(duck)) { movement.Roll(); return; }
            movement.MoveLR(-1);
        }

        if (Input.GetKey(right))
        {
            if (Input.GetKeyDown(duck)) { movement.Roll(); return; }
            movement.MoveLR(1);
        }

        if (Input.GetKeyDown(jump))
        {
            movement.Jump();
        }

        if (Input.GetKey(punch))
        {
            // Kick is only a fresh press here, so holding kick first and then punching runs the
            // plain punch and kick branches instead.
            if (Input.GetKeyDown(kick)){ combat.AirDash(); return; }

            combat.Punch();
            combat.AirPunch();
        }

        if (Input.GetKey(kick))
        {
            combat.Kick();
            combat.AirKick();
        }

        if (Input.GetKey(drop))
        {
            combat.DropWeapon();
        }
        if (Input.GetKey(duck))
        {
            combat.Duck();
            combat.Stomp();
        }


    }
}
