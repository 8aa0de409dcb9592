/*
 * Samples the root Rigidbody2D each frame into read-only speed, velocity and direction values, and
 * asks a ground-check asset whether the root collider is grounded.
 */
using UnityEngine;

public class Speed : MonoBehaviour
{
    [SerializeField] float baseSpeed = 25f;
    Rigidbody2D rb2D;
    Collider2D coldr;
    [SerializeField] GroundCheckSO groundCheck;

    public bool Grounded
    {
        get;
        private set;
    } = false;
    public float BaseSpeed
    {
        get;
        private set;
    }
    public float MoveSpeed
    {
        get;
        private set;
    }
    public float CurrentSpeed
    {
        get;
        private set;
    }
    public float MaxSpeed
    {
        get;
        private set;
    }
    public Vector2 Velocity
    {
        get;
        private set;
    }
    public Vector2 Direction
    {
        get;
        private set;
    }

    private void Start()
    {
        rb2D = transform.root.GetComponent<Rigidbody2D>();
        coldr = transform.root.GetComponent<Collider2D>();

        BaseSpeed = baseSpeed;
    }

    void Update()
    {
        // Recomputed every frame from the serialized field, so with the default 25 MaxSpeed is 5
        // and MoveSpeed 25.
        BaseSpeed = baseSpeed;
        MaxSpeed = BaseSpeed / 5f; //FOR DASH
        MoveSpeed = BaseSpeed;

        Velocity = rb2D.velocity;
        CurrentSpeed = Velocity.magnitude;
        Direction = Velocity.normalized;

        Grounded = groundCheck.IsGrounded(coldr);
    }

    #region Modifiers
    public void AddToSpeed(float value)
    {
        // Changes the serialized field rather than BaseSpeed, so readers see the new value only
        // after the next Update.
        baseSpeed += value;
    }
    #endregion
}
