/*
 * Each frame, this walks a body driven by MovementV3 through grid.path of a GridV3, one node at a
 * time. It steers by the sign of the world-space offset to the current node and jumps when that
 * node lies above the body. Coming within half a cell of the final node resets the index. Stepping
 * past the end clears the list, which is the same object the grid holds in path.
 */
using System.Collections.Generic;
using UnityEngine;

public class AstarCellFollowerV3 : MonoBehaviour
{
    [SerializeField] private GridV3 grid;
    [SerializeField] private PathfinderV3 pathfinder;
    [SerializeField] private Transform target;

    private int nextIndex = 0;

    MovementV3 movement;
    Rigidbody2D rb2D;

    void Start()
    {
        movement = GetComponent<MovementV3>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
            List<NodeV3> finalPath = grid.path;

            Debug.Log(nextIndex + " " + finalPath.Count);
            // move the target to the next one

            if (finalPath.Count > 0)
            {
            if (nextIndex >= finalPath.Count)
            {
            // finalPath refers to grid.path itself, so this empties the grid's path as well.
            finalPath.Clear();
            nextIndex = 0;
            return;
            }

            // Mathf.Sign returns 1 for zero, so a body exactly level in x with the node still gets
            // +1.
            float xDir = Mathf.Sign(finalPath[nextIndex].WorldPos.x - transform.position.x);
            // Subtraction is reversed here: yDir is negative when the node is above the body,
            // which the jump test below relies on.
            float yDir = Mathf.Sign(transform.position.y - finalPath[nextIndex].WorldPos.y);
            // check distance to the last one, 
            if (Vector2.Distance(transform.position, finalPath[finalPath.Count - 1].WorldPos) <= grid.nodeDiameter / 2f)
            {
            Debug.Log("reached point");
            nextIndex = 0;
            return;
            }

            if (grid.WorldPointToNode(transform.position) == finalPath[nextIndex] ||
            Vector2.Distance(transform.position, finalPath[nextIndex].WorldPos) <= grid.nodeDiameter / 2)
            {
            Debug.Log("Next");
            // This can push nextIndex to Count; the check at the top handles that case on the next
            // frame.
            nextIndex++;
            }

            movement.MoveLR((int)xDir);

            // Only jumps while not already rising, so holding a higher target does not re-trigger
            // the jump mid-air.
            if (yDir < 0f &&
            rb2D.velocity.y <= 0f)
            {
                movement.Jump();
            }

        }
    }
}
