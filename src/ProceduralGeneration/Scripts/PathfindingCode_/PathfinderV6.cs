/*
 * A* search over a GridSO that can run on its own thread and be told to stop. StartThread runs
 * FindPath on a new Thread. When the end node is reached, FindPath backtracks and hands a
 * PathResult, carrying the request's own callback, to the callback it was given. StopThread clears
 * the volatile running flag, which the search loop checks on each pass. No callback is made if
 * start or end is a Wall, if the end is never reached, or if the search is stopped before reaching
 * it.
 */
using System.Collections.Generic;
using System.Threading;
using System;
using UnityEngine;

public class PathfinderV6
{
    private GridSO grid;
    private bool simplify;

    public Thread Thread { get; private set; }
    public ThreadStatus Status { get; private set; }
    public GridSO Grid { get => grid; }

    public enum ThreadStatus
    {
        Running,
        Stopped
    }

    /// <summary>
    /// Nothing here sets this back to true. After StopThread, later searches on this instance end
    /// before expanding any node and make no callback.
    /// </summary>
    volatile private bool running = true;

    private int horCost = 10;
    private int diagCost = 14;
    private int vertCost = 1;

    public PathfinderV6(GridSO grid, bool simplify)
    {
        this.grid = grid;
        this.simplify = simplify;
    }

    public void FindPath(PathRequest request, Action<PathResult> callback)
    {
        NodeV4 startNode = this.Grid.WorldPointToNode(request.startPos);
        NodeV4 endNode = this.Grid.WorldPointToNode(request.endPos);
        // A Wall at either end returns at once without calling back.
        if (startNode.type == NodeV4.NodeType.Wall || endNode.type == NodeV4.NodeType.Wall)
        {
            return;
        }


        List<NodeV4> openSet = new List<NodeV4>();
        HashSet<NodeV4> closedSet = new HashSet<NodeV4>();

        openSet.Add(startNode);
        while (openSet.Count > 0 && running)
        {
            NodeV4 node = openSet[0];
            for (int i = 1; i < openSet.Count; i++)
            {
                // Picks the open node with the lowest f = g + h, with ties going to the lower h.
                if (openSet[i].GetFCost() < node.GetFCost() || openSet[i].GetFCost() == node.GetFCost() && openSet[i].hCost < node.hCost)
                {
                    node = openSet[i];
                }
            }

            openSet.Remove(node);
            closedSet.Add(node);

            if (node == endNode)
            {
                break;
            }
            foreach (NodeV4 neighbour in grid.FindNeighbours(node))
            {
                if (closedSet.Contains(neighbour))
                {
                    continue;
                }
                if (neighbour.type == NodeV4.NodeType.Wall)
                {
                    continue;
                }
                // A Platform neighbour is skipped when the current node has a higher GridY.
                if (neighbour.type == NodeV4.NodeType.Platform && node.GridY > neighbour.GridY)
                {
                    continue;
                }
                int newMovCostToNgh = node.gCost + GetDistanceNode(node, neighbour) + neighbour.jumpCost * vertCost;
                // Nodes not yet open are overwritten outright, which clears values left on them by
                // earlier searches on the same grid.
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
        // endNode is in the closed set only if the loop broke on it. An emptied open set or a stop
        // leaves it out.
        if (!closedSet.Contains(endNode))
        {
            return;
        }
        callback(new PathResult(BackTrack(startNode, endNode), request.callback));
    }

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
    /// Receives the list in end-to-start order and keeps its first entry, the end node. Example:
    /// (5,0),(4,0),(3,0),(3,1) gives (5,0),(4,0),(3,1). (4,0) is kept because the first step
    /// differs from the zero starting direction, and (3,1) because the direction changes and it is
    /// the last entry.
    /// </summary>
    public List<NodeV4> SimplifyPath(List<NodeV4> path)
    {
        List<NodeV4> path_simplified = new List<NodeV4>();
        Vector2 dir_old = Vector2.zero;
        if (path.Count > 0)
        {
            path_simplified.Add(path[0]);     //the end node
        }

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

    private int GetDistanceNode(NodeV4 nodeA, NodeV4 nodeB)
    {
        int distX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int distY = Mathf.Abs(nodeA.GridY - nodeB.GridY);
        return diagCost * Mathf.Min(distX, distY) + horCost * Mathf.Abs(distY - distX);
    }

    public void StartThread(PathRequest request, Action<PathResult> callback)
    {
        Thread = new Thread(() => {
            FindPath(request, callback);
            return;
        });
        Thread.Start();

        // Status is set after Thread.Start, so the search may already be under way or finished
        // when it reads Running.
        Status = ThreadStatus.Running;
    }

    /// <summary>
    /// Only asks the loop to stop; the thread is neither joined nor aborted. A search already past
    /// its loop can still call back.
    /// </summary>
    public void StopThread()
    {
        running = false;
        Status = ThreadStatus.Stopped;
    }
}
