/*
 * Each frame it steers this body along the path list that the grid shares, one node at a time,
 * calling the movement component for horizontal steps and jumps. It compares the grid cell it
 * stands in with the next path node and clamps the difference to -1..1 on each axis. The local
 * list is the same object as grid.path, so clearing it here empties the grid's path too.
 */
using System.Collections.Generic;
using UnityEngine;

public class AstarCellFollowerV4 : MonoBehaviour
{
    [SerializeField] private GridV4 grid;
    [SerializeField] private PathfinderV4 pathfinder;
    [SerializeField] private Transform target;
    /// <summary>
    /// Position in the shared path of the node being approached; it is reset to 0 whenever the path
    /// runs out or the last node is reached.
    /// </summary>
    private int nextIndex;
    private MovementV3 movement;
    private Rigidbody2D rb2D;
    private Vector2 targetPos;

    private void Start()
    {
        movement = GetComponent<MovementV3>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        List<NodeV4> path = grid.path;
        Debug.Log(nextIndex + " " + path.Count);
        if (path.Count > 0)
        {

            // Past the last node: clear the shared list and start over, so nothing moves until the
            // list is filled again.
            if (nextIndex >= path.Count)
            {
                path.Clear();
                nextIndex = 0;
                return;
            }

            int xMove = Mathf.Clamp(path[nextIndex].GridX - grid.WorldPointToNode(transform.position).GridX, -1, 1);
            // The sign is reversed compared with xMove, so a node above gives a negative yMove,
            // and that starts a jump further down.
            int yMove = Mathf.Clamp(grid.WorldPointToNode(transform.position).GridY - path[nextIndex].GridY, -1, 1);

            // Within half a node diameter of the final node, the index goes back to 0 but the list
            // stays in place.
            if (Vector2.Distance(transform.position, path[path.Count - 1].WorldPos) < grid.nodeDiameter / 2)
            {
                Debug.Log("reached point");
                nextIndex = 0;
                return;
            }

            // If the next node is straight below and the body stands on a ledge cell, it steps off
            // toward the open side before the regular MoveLR call.
            if (xMove == 0 && path[nextIndex].GridY < grid.WorldPointToNode(transform.position).GridY)
            {
                if(grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeL)
                {
                    movement.MoveLR(-1);
                }
                else if(grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeR)
                {
                    movement.MoveLR(1);
                }
            }

            movement.MoveLR(xMove);

            // It jumps only while it is not already rising, so holding a jump over several frames
            // does not call Jump again mid-ascent.
            if (yMove < 0 && rb2D.velocity.y <= 0)
            {
                movement.Jump();
            }

            // It moves to the next node when the body shares that node's cell or is within half a
            // diameter of its center.
            if (grid.WorldPointToNode(transform.position) == path[nextIndex] || Vector2.Distance(transform.position, path[nextIndex].WorldPos) < grid.nodeDiameter / 2)
            {
                Debug.Log("Next");
                nextIndex++;
            }
        }
    }
}
