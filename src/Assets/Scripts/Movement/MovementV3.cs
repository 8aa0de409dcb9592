/*
 * Feeds the body animator from the Speed component's readings each frame and routes move, jump and
 * roll requests to the MoveLR, Jump and Roll components on the same object. Facing is kept as a
 * sign in direction, mirrored by flipping localScale.x, and turns requested through MoveLR are
 * throttled by a TimedBool that Update polls with the game time.
 */
using UnityEngine;

public class MovementV3 : MonoBehaviour
{
    Rigidbody2D rb2D;
    Speed speed;
    Animator animator;
    int direction = 1;

    MoveLR moveLR;
    Jump jump;
    Roll roll;
    TimedBool canTurn;

    private void Awake()
    {
        rb2D = transform.root.GetComponent<Rigidbody2D>();
        speed = GetComponent<Speed>();
        animator = GetComponent<Animator>();
        moveLR = GetComponent<MoveLR>();
        jump = GetComponent<Jump>();
        roll = GetComponent<Roll>();
        canTurn = new TimedBool(true);
    }

    void Update()
    {
        //Body Animations
        animator.SetFloat("Speed", speed.CurrentSpeed);
        animator.SetFloat("VelocityX", speed.Velocity.x);
        animator.SetFloat("VelocityY", speed.Velocity.y);
        animator.SetBool("Grounded", speed.Grounded);

        canTurn.FakeUpdate(Time.time);
    }
    #region Moving
    public void MoveL()
    {
        moveLR.Cast(-1);
    }
    public void MoveR()
    {
        moveLR.Cast(1);
    }

    public void MoveLR(int dir)
    {
        //Turn around with delay
        if(dir != direction && canTurn.Value)
        {
            Turn();
            // Blocks further turns for 0.2 s, so a turn at t=3.0 allows the next one only once
            // Update polls at 3.2 or later.
            canTurn.ChangeBool(false, 0.2f, Time.time);
        }
        moveLR.Cast(dir);
    }

    public void Jump()
    {
        jump.Cast();
    }
    public void Roll()
    {
        roll.Cast();
    }
    #endregion

    public void Turn()
    {
        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z); 
        // Flipped together with the scale so MoveLR's comparison of dir against direction matches
        // the way the character faces.
        direction = -direction;
    }

    private void Push()
    {
        rb2D.AddForce(new Vector2(transform.localScale.x * speed.BaseSpeed / 2.5f, 0), ForceMode2D.Impulse);
    }
}
