/*
 * Runs an A* search over Grid cells every frame from seeker to target and stores the resulting
 * cell list in grid.path. Wall cells are never entered, and a Platform cell is entered only from
 * its own row or from below. Steps cost lineCost straight and diagCost diagonally. Start caches
 * the Grid on this same GameObject, so both components must share it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder : MonoBehaviour
{
    [SerializeField] private int lineCost = 10;
    [SerializeField] private int diagCost = 14;
    [SerializeField] private Transform seeker, target;
    [SerializeField] private int vertCost;
    Grid grid;
    void Start()
    {
        grid = GetComponent<Grid>();
    }

    void Update()
    {
        // Searches again every frame; gCost, hCost and parent on the shared cells are overwritten
        // each run.
        FindPath(seeker.position, target.position);
    }

    public void FindPath(Vector2 startPos, Vector2 endPos)
    {
        Node startNode = grid.WorldPointToNode(startPos);
        Node targetNode = grid.WorldPointToNode(endPos);

        List<Node> openList = new List<Node>();
        HashSet<Node> closedList = new HashSet<Node>();
        openList.Add(startNode);

        while (openList.Count > 0)
        {
            // A linear scan picks the lowest f, with ties going to the lower h, so each pick costs
            // time proportional to the open list's length.
            Node currentNode = openList[0];
            for (int i = 1; i < openList.Count; i++)
            {
                if (openList[i].GetFCost() < currentNode.GetFCost() ||  openList[i].GetFCost() == currentNode.GetFCost() && openList[i].hCost < currentNode.hCost)
                {
                    currentNode = openList[i];
                }
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            // When the open list empties without reaching this point, grid.path keeps its previous
            // value.
            if (currentNode == targetNode)
            {
                BackTrack(startNode, targetNode);
                return;
            }

            foreach (Node neighbour in grid.FindNeighbours(currentNode))
            {
                if (closedList.Contains(neighbour) || neighbour.type == Node.NodeType.Wall)
                    continue;
                
                // Skips a Platform cell when coming from a higher row, so platforms can be passed
                // through upward but not entered from above.
                if (neighbour.type == Node.NodeType.Platform && currentNode.GridY > neighbour.GridY)
                    continue;

                int neighbourCost = currentNode.gCost + GetDistanceNode(currentNode, neighbour);
                // A cell not yet in the open list always takes the new cost, overriding any stale
                // gCost from an earlier search.
                if (neighbourCost < neighbour.gCost || !openList.Contains(neighbour))
                {
                    neighbour.gCost = neighbourCost;
                    neighbour.hCost = GetDistanceNode(neighbour, targetNode);
                    neighbour.parent = currentNode;

                    if (!openList.Contains(neighbour))
                        openList.Add(neighbour);
                }
            }
        }
    }

    /// <summary>
    /// Follows parent links from the target back to the start, excluding the start itself, so start
    /// equal to target gives an empty path.
    /// </summary>
    private void BackTrack(Node startNode, Node endNode)
    {
        List<Node> path = new List<Node>();
        Node currentNode = endNode;

        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }

        // Reversed so the list runs from the cell after the start to the target.
        path.Reverse();

        grid.path = path;
    }

    /// <summary>
    /// Octile distance: diagonal steps cover the shorter axis and straight steps cover the rest,
    /// e.g. dx 3, dy 1: 14 × 1 + 10 × 2 = 34.
    /// </summary>
    public int GetDistanceNode(Node nodeA, Node nodeB)
    {
        int distX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int distY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

        return diagCost * Mathf.Min(distX, distY) + lineCost * Mathf.Abs(distY - distX);
    }
}
