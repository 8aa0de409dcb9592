/*
 * Turns keyboard input, named by a KeyDataSO, into MovementV3 and Combat calls each frame, and
 * does nothing once health is zero or below.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private KeyDataSO data;
    private Combat combat;
    private MovementV3 movement;
    private Health health;

    void Start()
    {
        combat = GetComponent<Combat>();
        movement = GetComponent<MovementV3>();
        health = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        if (health.CurrentHP <= 0)
        {
            return;
        }

        // Pressing duck while holding a direction rolls and stops the rest of this frame's input,
        // so jumping and attacks are skipped.
        if (Input.GetKey(data.Left))
        {
            if (Input.GetKeyDown(data.Duck))
            {
                movement.Roll();
                return;
            }
            movement.MoveLR(-1);
        }

        if (Input.GetKey(data.Right))
        {
            if (Input.GetKeyDown(data.Duck))
            {
                movement.Roll();
                return;
            }
            movement.MoveLR(1);
        }

        if (Input.GetKeyDown(data.Jump))
        {
            movement.Jump();
        }

        // Pressing kick while punch is held air-dashes and returns. Otherwise, holding punch calls
        // both Punch and AirPunch every frame.
        if (Input.GetKey(data.Punch)) 
        {
            if (Input.GetKeyDown(data.Kick))
            {
                combat.AirDash();
                return;
            }
            combat.Punch();
            combat.AirPunch();
        }

        if (Input.GetKey(data.Kick)) 
        {
            combat.Kick();
            combat.AirKick();
        }

        if (Input.GetKey(data.Drop)) 
        {
            combat.DropWeapon();
        }

        // Holding duck calls both Duck and Stomp every frame.
        if (Input.GetKey(data.Duck))
        {
            combat.Duck();
            combat.Stomp();
        }
    }
}
