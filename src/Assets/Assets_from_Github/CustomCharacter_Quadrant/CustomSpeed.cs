/*
 * Sets an upward jump velocity on the Up arrow, using the speed that reaches jumpHeight under
 * gravity, so gravity must be entered as a negative number.
 */
using UnityEngine;

public class CustomSpeed : MonoBehaviour
{
    [SerializeField] private float jumpVel;
    [SerializeField] private float jumpHeight;
    [SerializeField] private float moveVel;
    int direction = 0;

    private Rigidbody2D rb2D;
    [SerializeField] float gravity;

    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Horizontal speed is zeroed. With gravity -9.81 and height 2 the jump speed is
            // sqrt(39.24), about 6.26.
            rb2D.velocity = new Vector2(0f,Mathf.Sqrt(  0-  2*gravity *jumpHeight));     //velY = sqrt(-2*gravity * h)
        }
    }
}
