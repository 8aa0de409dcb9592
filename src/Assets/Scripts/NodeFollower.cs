/*
 * Follows a path that arrives through PathRequestManager, whose callback SetPath replaces the list
 * and restarts from its first node. FollowPath does nothing on its own and must be called every
 * frame by another component. Cell lookups go through the GridSO grid, and arrival tests use its
 * nodeMargin as the radius.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeFollower : MonoBehaviour
{
    [SerializeField] private GridSO grid;
    private int nextIndex;
    private List<NodeV4> path = new List<NodeV4>();
    private MovementV3 movement;
    private Rigidbody2D rb2D;
    private BoxCollider2D feetColl;


    

    private void Start()
    {
        movement = GetComponent<MovementV3>();
        rb2D = GetComponent<Rigidbody2D>();
        feetColl = transform.root.GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// The list passed in is stored by reference, not copied, so the list that StopFollowing or a
    /// finished path clears is the caller's own.
    /// </summary>
    private void SetPath(List<NodeV4> path)
    {
        this.path = path;
        nextIndex = 0;
    }

    public void RequestPath(Transform target){
        PathRequestManager.RequestPath(new PathRequest(transform.position, target.position, SetPath));
    }

    public void FollowPath()
    {
        if (path.Count > 0)
        {

            if (nextIndex >= path.Count)
            {
                path.Clear();
                nextIndex = 0;
                return;
            }

            int xMove = Mathf.Clamp(path[nextIndex].GridX - grid.WorldPointToNode(transform.position).GridX, -1, 1);
            int yMove = Mathf.Clamp(grid.WorldPointToNode(transform.position).GridY - path[nextIndex].GridY, -1, 1);

            // When the body is within nodeMargin of the final node, the index is reset and the
            // list is kept.
            if (Vector2.Distance(transform.position, path[path.Count - 1].WorldPos) < grid.nodeMargin)
            {
                nextIndex = 0;
                return;
            }

            // Whenever the next node is lower and the body stands on an edge cell, the ledge
            // direction replaces xMove, whatever the horizontal difference is.
            if (path[nextIndex].GridY < grid.WorldPointToNode(transform.position).GridY)
            {
                if(grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeL)
                {
                    xMove = -1;
                }
                else if(grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeR)
                {
                    xMove = 1;
                }
            }

            movement.MoveLR(xMove);
            if (yMove < 0 && rb2D.velocity.y <= 0)
            {
                movement.Jump();
            }

            // It moves to the next node when the body shares its cell or is within nodeMargin of
            // its center.
            if (grid.WorldPointToNode(transform.position) == path[nextIndex] || Vector2.Distance(transform.position, path[nextIndex].WorldPos) < grid.nodeMargin)
            {
                nextIndex++;
            }
        }
    }

    public void StopFollowing(){
        path.Clear();
    }
}
