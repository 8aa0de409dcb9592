/*
 * Steers a character along a grid path by turning differences between grid cells into MovementV3
 * calls. Every timer seconds Update asks PathRequestManagerV5 for a new path from the root's
 * position to the target. SetPath receives that path later, once the manager sees the job done.
 * Each frame FollowPath reads the current path and nextIndex, which SetPath replaces and resets.
 * Start must have run before FollowPath so that gridData and the cached components are set.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeFollowerV5 : MonoBehaviour
{
    /// <summary>
    /// Index into path of the node being walked toward. SetPath, arrival at the last node and
    /// running past the end all set it back to 0.
    /// </summary>
    private int nextIndex = 0;
    private List<NodeV4> path = new List<NodeV4>();
    private MovementV3 movement;
    private Rigidbody2D rb2D;
    [SerializeField] private Transform target;
    private Vector2 targetPos;
    private Vector2 seekerPos;

    [SerializeField] private float timer;
    private float lastTime;

    private GridSO gridData;

    private System.Threading.Thread thread;


    void Start()
    {
        movement = GetComponent<MovementV3>();
        rb2D = GetComponent<Rigidbody2D>();
        gridData = PathRequestManagerV5.GetInstance().GridData;
    }


    void Update()
    {
        if (Time.time >= lastTime + timer)
        {
            lastTime = Time.time;
            RequestPath();
        }
        FollowPath();
    }

    public void SetPath(List<NodeV4> path)
    {
        this.path = path;
        nextIndex = 0;
    }

    private void RequestPath()
    {
        // The root's instance ID is the job key, so a new request from the same character takes
        // the place of its earlier one in the manager.
        PathRequestManagerV5.GetInstance().RequestPath(transform.root.position, target.position, SetPath, gameObject.transform.root.gameObject.GetInstanceID());
    }

    private void FollowPath()
    {
        if (this.path.Count > 0)
        {
            // Past the last node, the path is dropped so nothing is followed until SetPath
            // supplies a new one.
            if (nextIndex >= path.Count)
            {
                this.path.Clear();
                nextIndex = 0;
                return;
            }

            // Steps come from grid-cell differences clamped to -1, 0 or 1, not from world
            // distances. Example: next GridX 7 and current 4 give hor 1; next GridY 5 and current
            // 3 give vert 3-5 = -2, clamped to -1.
            int hor = Mathf.Clamp(path[nextIndex].GridX - gridData.WorldPointToNode(transform.position).GridX, -1, 1);
            int vert = Mathf.Clamp(gridData.WorldPointToNode(transform.position).GridY - path[nextIndex].GridY, -1, 1);

            // Being within half a node of the last node counts as arrival. nextIndex goes back to
            // 0, but the path is kept until a new one arrives.
            if (Vector2.Distance(transform.position, path[path.Count - 1].WorldPos) < gridData.nodeDiameter / 2)
            {
                Debug.Log("reached point");
                nextIndex = 0;
                return;
            }
            else if (hor == 0 && path[nextIndex].GridY < gridData.WorldPointToNode(transform.position).GridY)
            {
                // When the next node is in the same column but has a lower GridY, standing on an
                // edge node gives a push off that edge. MoveLR(hor) is still called afterwards.
                if (gridData.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeL)
                {
                    movement.MoveLR(-1);
                }
                else if (gridData.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeR)
                {
                    movement.MoveLR(1);
                }

            }
            movement.MoveLR(hor);

            // A jump happens only when the next node's GridY is higher and the body is not moving
            // upward.
            if (vert < 0 && rb2D.velocity.y <= 0)
            {
                movement.Jump();
            }

            // Advance once the current cell is the next node or the body is within half a node of
            // that node's centre.
            if (gridData.WorldPointToNode(transform.position) == path[nextIndex] || Vector2.Distance(transform.position, path[nextIndex].WorldPos) < (gridData.nodeDiameter / 2))
            {
                Debug.Log("Next");
                nextIndex++;
            }


        }
    }
}
