/*
 * Holds a character's action permissions as TimedBool flags and passes the current time to each of
 * them every frame, so any timed value they hold can expire. Other components read and set these
 * flags. They are created in Start, so reading them earlier gets null.
 */
using UnityEngine;

public class CharacterState : MonoBehaviour
{
    public TimedBool CanMove { get; private set; }
    public TimedBool CanJump { get; private set; }
    public TimedBool CanAirJump { get; private set; }
    public TimedBool CanDuck { get; private set; }
    public TimedBool CanAttack { get; private set; }
    public TimedBool CanPunch { get; private set; }
    public TimedBool CanKick { get; private set; }
    public TimedBool CanRoll { get; private set; }
    public TimedBool CanAirAttack { get; private set; }
    public TimedBool CanStomp { get; private set; }
    public TimedBool CanAirPunch { get; private set; }
    public TimedBool CanAirKick { get; private set; }

    void Start()
    {
        CanMove = new TimedBool(true);
        CanJump = new TimedBool(true);
        CanAirJump = new TimedBool(true);
        CanDuck = new TimedBool(true);
        CanAttack = new TimedBool(true);
        CanPunch = new TimedBool(true);
        CanKick = new TimedBool(true);
        CanRoll = new TimedBool(true);
        // Air attack is the only flag that starts disallowed; the other eleven start true.
        CanAirAttack = new TimedBool(false);
        CanStomp = new TimedBool(true);
        CanAirPunch = new TimedBool(true);
        CanAirKick = new TimedBool(true);
    }

    void Update()
    {
        // Every flag has to be listed here; a flag added above but left out of this list would not
        // receive the time update.
        CanMove.FakeUpdate(Time.time);
        CanJump.FakeUpdate(Time.time);
        CanAirJump.FakeUpdate(Time.time);
        CanDuck.FakeUpdate(Time.time);
        CanAttack.FakeUpdate(Time.time);
        CanPunch.FakeUpdate(Time.time);
        CanKick.FakeUpdate(Time.time);
        CanRoll.FakeUpdate(Time.time);
        CanAirAttack.FakeUpdate(Time.time);
        CanStomp.FakeUpdate(Time.time);
        CanAirPunch.FakeUpdate(Time.time);
        CanAirKick.FakeUpdate(Time.time);
    }
}
