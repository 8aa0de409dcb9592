/*
 * Runs one A* search on a shared GridSO for a single request, meant to run on a worker thread.
 * PathRequestManagerV5 builds one per request and runs CallFindPath on a new thread. It polls the
 * volatile jobDone flag from its Update, then calls NotifyComplete, which passes pathFound to the
 * requester's callback. Search state lives on the grid's nodes (gCost, hCost, parent), so the
 * whole search holds the grid's lock.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;


public class PathfinderV5
{
    // volatile: race conditions.
    public volatile bool jobDone = false;
    private PathRequestManagerV5.PathfindingJobComplete jobDoneCallback;

    private List<NodeV4> pathFound;

    private GridSO grid;
    private Vector2 startPos;
    private Vector2 endPos;
    private bool simplify;

    /// <summary>
    /// A straight step costs 10 and a diagonal step 14, close to 10 times the square root of 2.
    /// Each entered node also adds its jumpCost times vertCost.
    /// </summary>
    private int horCost = 10;
    private int diagCost = 14;
    private int vertCost = 1;
    public PathfinderV5(GridSO grid, Vector2 startPos, Vector2 endPos, PathRequestManagerV5.PathfindingJobComplete jobDoneCallback)
    {
        this.grid = grid;
        this.startPos = startPos;
        this.endPos = endPos;
        this.jobDoneCallback = jobDoneCallback;
    }

    public void CallFindPath()
    {
        // The search writes gCost, hCost and parent on the shared grid's nodes: one search at a time.
        lock (grid)
        {
            pathFound = FindPath(startPos, endPos);
        }
        // Set only after the search returns, so the main thread finds pathFound complete once it
        // sees true.
        jobDone = true;
    }

    public void NotifyComplete()
    {
        if (jobDoneCallback != null)
        {
            jobDoneCallback(pathFound);
        }
    }

    /// <summary>
    /// Returns the nodes after the start, in walking order, or an empty list if the end is never
    /// reached.
    /// </summary>
    private List<NodeV4> FindPath(Vector2 startPos, Vector2 endPos)
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        List<NodeV4> path = new List<NodeV4>();

        NodeV4 startNode = WorldPointToNode(startPos);
        NodeV4 endNode = WorldPointToNode(endPos);

        List<NodeV4> openSet = new List<NodeV4>();
        HashSet<NodeV4> closedSet = new HashSet<NodeV4>();

        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            // A linear scan picks the open node with the lowest f = g + h. Ties go to the lower h,
            // which favours nodes nearer the end.
            NodeV4 node = openSet[0];
            for (int i = 1; i < openSet.Count; i++)
            {
                if (openSet[i].GetFCost() < node.GetFCost() || openSet[i].GetFCost() == node.GetFCost() && openSet[i].hCost < node.hCost)
                {
                    node = openSet[i];
                }
            }

            openSet.Remove(node);
            closedSet.Add(node);

            if (node == endNode)
            {
                stopwatch.Stop();
                UnityEngine.Debug.Log(stopwatch.ElapsedMilliseconds + " ms");
                path = BackTrack(startNode, node);
                break;
            }
            foreach (NodeV4 neighbour in FindNeighbours(node))
            {
                if (closedSet.Contains(neighbour))
                {
                    continue;
                }
                if (neighbour.type == NodeV4.NodeType.Wall)
                {
                    continue;
                }
                // A Platform node cannot be entered from a node with a higher GridY.
                if (neighbour.type == NodeV4.NodeType.Platform && node.GridY > neighbour.GridY)
                {
                    continue;
                }
                int newMovCostToNgh = node.gCost + GetDistanceNode(node, neighbour) + neighbour.jumpCost * vertCost;
                // Nodes not yet open are overwritten outright. This also discards gCost, hCost and
                // parent left on them by earlier searches on the same grid.
                if (newMovCostToNgh < neighbour.gCost || (!openSet.Contains(neighbour)))
                {
                    neighbour.gCost = newMovCostToNgh;
                    neighbour.hCost = GetDistanceNode(neighbour, endNode);
                    neighbour.parent = node;

                    if (!openSet.Contains(neighbour))
                    {
                        openSet.Add(neighbour);
                    }
                }
            }
        }
        return path;
    }

    /// <summary>
    /// Follows parent links from the end back to the start. The start node itself is left out, and
    /// Reverse puts the list in walking order.
    /// </summary>
    private List<NodeV4> BackTrack(NodeV4 startNode, NodeV4 endNode)
    {
        List<NodeV4> path = new List<NodeV4>();
        NodeV4 currentNode = endNode;

        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }

        if (simplify)
        {
            path = SimplifyPath(path);
        }

        path.Reverse();
        return path;
    }

    /// <summary>
    /// Receives the list in end-to-start order. It keeps nodes where the step direction changes,
    /// plus the last entry, but never adds the first entry. Example with cells
    /// (5,0),(4,0),(3,0),(3,1): step (1,0) differs from zero, so (4,0) is kept; (1,0) again is
    /// skipped; (0,-1) is a change, so (3,1) is kept.
    /// </summary>
    private List<NodeV4> SimplifyPath(List<NodeV4> path)
    {
        List<NodeV4> path_simplified = new List<NodeV4>();
        Vector2 dir_old = Vector2.zero;

        for (int i = 1; i < path.Count; i++)
        {
            Vector2 dir_new = new Vector2(path[i - 1].GridX - path[i].GridX, path[i - 1].GridY - path[i].GridY);
            if (dir_new != dir_old || i == path.Count - 1)
            {
                path_simplified.Add(path[i]);
            }
            dir_old = dir_new;
        }
        return path_simplified;
    }

    /// <summary>
    /// Octile distance: diagonal steps cover the shorter axis and straight steps the rest. Example:
    /// dx 3 and dy 1 give 14*1 + 10*2 = 34.
    /// </summary>
    private int GetDistanceNode(NodeV4 nodeA, NodeV4 nodeB)
    {
        int distX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int distY = Mathf.Abs(nodeA.GridY - nodeB.GridY);
        return diagCost * Mathf.Min(distX, distY) + horCost * Mathf.Abs(distY - distX);
    }

    /*
    * Data retrieval: Threadsafe locks, make sure you only use read only methods.
    * Only one instance co be read at any given time
    */
    private NodeV4 WorldPointToNode(Vector2 pos)
    {
        // C# locks are reentrant, so these calls go through while CallFindPath already holds the
        // same lock on this thread.
        lock (grid)
        {
            return grid.WorldPointToNode(pos);
        }
    }

    private List<NodeV4> FindNeighbours(NodeV4 node)
    {
        lock (grid)
        {
            return grid.FindNeighbours(node);
        }
    }
}
