/*
 * Moves a character along a grid path that arrives asynchronously and is kept in the character's
 * brain memory. RequestPath stores the node list under "path" when the request's callback fires.
 * FollowPath, called repeatedly, reads "path" and "nextIndex", steers toward the next node and
 * writes the index back. Until a path has arrived the list is null and FollowPath does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Pathfollower/NodeFollower")]
public class NodeFollowerSO : ScriptableObject
{
    [SerializeField] private GridSO grid;
    
    public void RequestPath(CharacterBrain brain, Vector2 target)
    {
        PathRequestManager.RequestPath(new PathRequest(brain.transform.position, target, path => { brain.Memorize<List<NodeV4>>("path", path); }));
    }
    
    public void FollowPath(CharacterBrain brain, MovementV3 movement, Transform transform, Rigidbody2D rb2D)
    {
        var path = brain.Remember<List<NodeV4>>("path");
        var nextIndex = brain.Remember<int>("nextIndex");

        if (path != null && path.Count > 0)
        {
            // An index past the end empties the stored list, so later calls do nothing until a new
            // path is requested.
            if (nextIndex >= path.Count)
            {
                path.Clear();
                nextIndex = 0;
                brain.Memorize<List<NodeV4>>("path", path);
                brain.Memorize<int>("nextIndex", nextIndex);
                return;
            }

            // The column difference is clamped to a direction: target column 7 seen from column 4
            // gives 3, which clamps to 1.
            int targetX = Mathf.Clamp(path[nextIndex].GridX - grid.WorldPointToNode(transform.position).GridX, -1, 1);
            // This is current row minus target row, so a negative value means the next node has a
            // larger GridY, and that triggers the jump below.
            int targetY =
                Mathf.Clamp(grid.WorldPointToNode(transform.position).GridY - path[nextIndex].GridY, -1, 1);

            // Coming within half a node of the last node counts as arrival; the index is reset but
            // the path is kept.
            if (Vector2.Distance(transform.position, path[path.Count-1].WorldPos) <  grid.nodeDiameter/2)
            {
                Debug.Log("reached point");
                nextIndex = 0;
                brain.Memorize<int>("nextIndex", nextIndex);
                return;
            }


            // When the next node lies in the same column and at a lower GridY, the character gets
            // an extra MoveLR of -1 on an EdgeL node or 1 on an EdgeR node. This runs before the
            // regular MoveLR call.
            if (targetX == 0 && path[nextIndex].GridY < grid.WorldPointToNode(transform.position).GridY)
            {
                if (grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeL)
                {
                    movement.MoveLR(-1);
                }
                else if (grid.WorldPointToNode(transform.position).type == NodeV4.NodeType.EdgeR)
                {
                    movement.MoveLR(1);
                }
            }


            movement.MoveLR(targetX);

            // Jumping waits until the character is not rising, so a jump is not re-triggered while
            // it is still going up.
            if(targetY<0 && rb2D.velocity.y <= 0)
                movement.Jump();

            // A node counts as reached when the character is in its cell or within half a node
            // diameter of its world position.
            if (grid.WorldPointToNode(transform.position) == path[nextIndex] || Vector2.Distance(transform.position,path[nextIndex].WorldPos) < grid.nodeDiameter/2)
            {
                nextIndex++;
            }
            brain.Memorize<int>("nextIndex", nextIndex);
        }
    }
}
