/*
 * Runs an A* search over GridV2 cells every frame from seeker to target. Each step is also charged
 * the destination cell's jumpCost times vertCost, so routes higher above solid ground cost more.
 * Results go to grid.path. SmoothPath reduces a path to the cells that follow each change of
 * direction, and AstarCellFollower steers toward those. Start caches the GridV2 on the same
 * GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathfinderV2 : MonoBehaviour
{
    [SerializeField] private int horCost = 10;
    [SerializeField] private int diagCost = 14;
    [SerializeField] public Transform seeker, target;
    /// <summary>
    /// Weight per unit of jumpCost; left at 0 the search reduces to plain octile A*.
    /// </summary>
    [SerializeField] private int vertCost;
    GridV2 grid;
    void Start()
    {
        grid = GetComponent<GridV2>();
    }

    void Update()
    {
        FindPath(seeker.position, target.position);
    }

    public void FindPath(Vector2 startPos, Vector2 endPos)
    {
        NodeV2 startNode = grid.WorldPointToNode(startPos);
        NodeV2 targetNode = grid.WorldPointToNode(endPos);

        List<NodeV2> openList = new List<NodeV2>();
        HashSet<NodeV2> closedList = new HashSet<NodeV2>();
        openList.Add(startNode);

        while (openList.Count > 0)
        {
            NodeV2 currentNode = openList[0];
            for (int i = 1; i < openList.Count; i++)
            {
                // Same selection rule as a binary heap would give, done by scanning: lowest f
                // first, lower h on ties.
                if (openList[i].GetFCost() < currentNode.GetFCost() ||  openList[i].GetFCost() == currentNode.GetFCost() && openList[i].hCost < currentNode.hCost)
                {
                    currentNode = openList[i];
                }
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            if (currentNode == targetNode)
            {
                BackTrack(startNode, targetNode);
                return;
            }

            foreach (NodeV2 neighbour in grid.FindNeighbours(currentNode))
            {
                if (closedList.Contains(neighbour) || neighbour.type == NodeV2.NodeType.Wall)
                    continue;
                
                // Platform cells can be entered from their own row or from below, never from a
                // higher row.
                if (neighbour.type == NodeV2.NodeType.Platform && currentNode.GridY > neighbour.GridY)
                    continue;

                // E.g. vertCost 5 and a straight step up into a cell two rows above a platform
                // (jumpCost 1): the step adds 10 + 1 × 5 = 15 to the current gCost.
                int neighbourCost = currentNode.gCost + GetDistanceNode(currentNode, neighbour) + neighbour.jumpCost * vertCost;

                if (neighbourCost < neighbour.gCost || !openList.Contains(neighbour))
                {
                    neighbour.gCost = neighbourCost;
                    // The heuristic ignores jumpCost, so it is plain octile distance to the
                    // target.
                    neighbour.hCost = GetDistanceNode(neighbour, targetNode);
                    neighbour.parent = currentNode;

                    if (!openList.Contains(neighbour))
                        openList.Add(neighbour);
                }
            }
        }
    }

    private void BackTrack(NodeV2 startNode, NodeV2 endNode)
    {
        List<NodeV2> path = new List<NodeV2>();
        NodeV2 currentNode = endNode;

        // Stops at the start without adding it; start equal to target gives an empty path.
        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }

        path.Reverse();

        grid.path = path;
    }

    // get the final path
    public List<NodeV2> SmoothPath(List<NodeV2> path)
    {
        List<NodeV2> newPath = new List<NodeV2>();

        Vector2 dir = Vector2.zero;

        // Keeps path[i] whenever the step from path[i-1] to path[i] differs from the previous
        // step. dir starts at zero, so the first step counts as a change, and path[0] is never
        // kept. E.g. (0,0),(1,0),(2,0),(2,1) gives steps (-1,0),(-1,0),(0,-1) and keeps (1,0) and
        // (2,1). The final cell is kept only when the last step changes direction, and fewer than
        // two cells return an empty list.
        for (int i = 1; i < path.Count; i++)
        {
            Vector2 newDir = new Vector2(path[i-1].GridX - path[i].GridX, path[i-1].GridY - path[i].GridY);
            if (newDir != dir)
            {
                newPath.Add(path[i]);
            }
            
            dir = newDir;
        }

        return newPath;
    }

    /// <summary>
    /// Octile distance with horCost for straight steps, e.g. dx 2, dy 2: 14 × 2 + 0 = 28.
    /// </summary>
    public int GetDistanceNode(NodeV2 nodeA, NodeV2 nodeB)
    {
        int distX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int distY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

       return diagCost * Mathf.Min(distX, distY) + horCost * Mathf.Abs(distY - distX);
    }
}
