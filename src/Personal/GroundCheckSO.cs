/*
 * Tests for ground with a box placed relative to the given collider, and draws that box on each
 * call. The box is centered rayOffset below the collider's center. It spans colliderLength times
 * the collider's width and rayDepth times its height. Only colliders on the ground layers count.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/GroundCheckSO")]
public class GroundCheckSO : ScriptableObject
{
    private bool grounded;
    public LayerMask ground;
    [Range(-1f, 2f)] public float rayDepth;
    [Range(-1f, 2f)] public float rayOffset;
    [Range(0, 2f)] public float colliderLength;

    public bool IsGrounded(Collider2D coldr)
    {
        Vector3 offset = new Vector3(0, rayOffset, 0);

        // A cast distance of zero makes this an overlap test at the start box. For a 1 by 2
        // collider with colliderLength 0.9, rayDepth 0.1 and rayOffset 1, the box is 0.9 by 0.2
        // and is centered on the collider's bottom edge.
        bool ishit = Physics2D.BoxCast(
            coldr.bounds.center - offset,
            new Vector2(coldr.bounds.size.x * colliderLength, coldr.bounds.size.y * rayDepth),
            0,
            Vector2.down,
            0,
            ground);

        // The color and the four rays below only draw the tested box as debug lines, green on a
        // hit and red on a miss: its left, right, bottom and top edges. They do not change the
        // returned result.
        Color color;

        if (ishit)
        {
            color = Color.green;
        }

        else
        {
            color = Color.red;
        }

        //square

        Debug.DrawRay(
            coldr.bounds.center + new Vector3(-coldr.bounds.extents.x * colliderLength,
                -coldr.bounds.extents.y * rayDepth - offset.y, 0),
            (Vector2.up * coldr.bounds.size.y * rayDepth), color);
        Debug.DrawRay(
            coldr.bounds.center + new Vector3(coldr.bounds.extents.x * colliderLength,
                -coldr.bounds.extents.y * rayDepth - offset.y, 0),
            (Vector2.up * coldr.bounds.size.y * rayDepth), color);

        Debug.DrawRay(
            coldr.bounds.center + new Vector3(-coldr.bounds.extents.x * colliderLength,
                -coldr.bounds.extents.y * rayDepth - offset.y, 0),
            (Vector2.right * (coldr.bounds.size.x * colliderLength)), color);

        Debug.DrawRay(
            coldr.bounds.center + new Vector3(-coldr.bounds.extents.x * colliderLength,
                coldr.bounds.extents.y * rayDepth - offset.y, 0),
            (Vector2.right * (coldr.bounds.size.x * colliderLength)), color);

        return ishit;
    }
}
