/*
 * Each frame, this steers a body driven by MovementV3 along a simplified A* path stored on a
 * GridV2. It rebuilds the corner list from grid.path through PathfinderV2.SmoothPath. It moves on
 * to the next corner when the body reaches the current one, then turns the cell offset to that
 * corner into a horizontal input of -1, 0 or 1, plus a jump when the corner is higher. Start must
 * run before Update to cache the MovementV3 and Rigidbody2D components.
 */
using System.Collections.Generic;
using UnityEngine;

public class AstarCellFollower : MonoBehaviour
{
    [SerializeField] private GridV2 grid;
    [SerializeField] private PathfinderV2 pathfinder;
    [SerializeField] private Transform target;

    /// <summary>
    /// Index into the smoothed list of the corner being steered to; it survives across frames even
    /// though the list itself is rebuilt every frame.
    /// </summary>
    private int nextIndex;

    MovementV3 movement;
    Rigidbody2D rb2D;

    void Start()
    {
        movement = GetComponent<MovementV3>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Rebuilt every frame from grid.path; a grid path of fewer than two cells gives an empty
        // list, so nothing below runs.
        List<NodeV2> finalPath = pathfinder.SmoothPath(grid.path);

        Debug.Log(nextIndex + " " + finalPath.Count);
        // move the target to the next one
        if (nextIndex >= finalPath.Count)
            nextIndex = 0;


        if (finalPath.Count > 0)
        {
            // check whether the last one is reached
            if (grid.WorldPointToNode(transform.position) == finalPath[finalPath.Count - 1])
            {
                Debug.Log("reached point");
                return;
            }

            // Advance when the body's cell is the corner or it is within nodeMargin of the
            // corner's centre; Min pins the index on the last corner so finalPath[nextIndex] stays
            // in range.
            if (grid.WorldPointToNode(transform.position) == finalPath[nextIndex] 
                || Vector2.Distance(transform.position, finalPath[nextIndex].WorldPos) <= grid.nodeMargin)
            {
                nextIndex = Mathf.Min(nextIndex + 1, finalPath.Count - 1);
            }

            // Cell difference clamped to a unit step, e.g. corner at GridX 7 and body at 4 gives
            // 3, clamped to 1, so the body moves right.
            int xDir = Mathf.Clamp(finalPath[nextIndex].GridX - grid.WorldPointToNode(transform.position).GridX, -1, 1);
            int yDir = Mathf.Clamp(finalPath[nextIndex].GridY - grid.WorldPointToNode(transform.position).GridY, -1, 1);

            Debug.Log("target: " + finalPath[nextIndex].GridX);
            Debug.Log("target: " + finalPath[nextIndex].WorldPos);
            Debug.Log("seeker: " + grid.WorldPointToNode(transform.position).GridX);
            Debug.Log("seeker: " + grid.WorldPointToNode(transform.position).WorldPos);
            Debug.Log("xDir: " + xDir);
            // Corner in the same column but lower: when standing on an edge cell, push off that
            // edge, left for EdgeL and right for EdgeR.
            if (xDir == 0 && finalPath[nextIndex].GridY < grid.WorldPointToNode(transform.position).GridY)
            {   
                // Edge L
                if (grid.WorldPointToNode(transform.position).type == NodeV2.NodeType.EdgeL)
                {
                    movement.MoveLR(-1);
                }
                // Edge R
                else if (grid.WorldPointToNode(transform.position).type == NodeV2.NodeType.EdgeR)
                {
                    movement.MoveLR(1);
                }
            }

            // Sent after any edge push above, so in that case both calls reach MovementV3 in the
            // same frame.
            movement.MoveLR(xDir);
            
            // Jump only toward a higher row and only while not rising (vertical velocity at or
            // below zero), so a jump is not re-sent during the ascent.
            if (grid. WorldPointToNode(transform.position).GridY < finalPath[nextIndex].GridY && 
                rb2D.velocity.y <= 0f)
            {
                movement.Jump();  
            }
        }
    }
}
