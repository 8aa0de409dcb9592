/*
 * Runs two path builders over a GridV3, and both write grid.path. At Start, a scan from each
 * StartPoint cell climbs its column and walks sideways through Air rows toward the seeker's cell,
 * comparing each candidate's length with the current path. While P is held, Update reruns an A*
 * search from seeker to target, reduced to turning cells when simplify is set. Start caches the
 * GridV3 on the same GameObject, and both searches leave costs, parents and possibly types changed
 * on the shared cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PathfinderV3 : MonoBehaviour
{
    [SerializeField] private int horCost = 10;
    [SerializeField] private int diagCost = 14;
    [SerializeField] public Transform seeker;
    [SerializeField] public Transform target;
    [SerializeField] private int vertCost;
    /// <summary>
    /// When set, BackTrack runs SmoothPath on the target-first list before reversing it.
    /// </summary>
    [SerializeField] private bool simplify;

    GridV3 grid;
    void Start()
    {
        grid = GetComponent<GridV3>();
        // Runs the StartPoint scan once with the seeker's cell as the reference; GridV3 has built
        // and classified its cells in Awake, which Unity runs before any Start.
        FindPath(grid.WorldPointToNode(seeker.position));
    }

    void Update()
    {
        // GetKey is true on every frame the key is held, so the A* search repeats each frame while
        // P is down.
        if (Input.GetKey(KeyCode.P))
        {
            FindPath(seeker.position, target.position);
        }
    }

    #region MovingAlongStartPoint
    /// <summary>
    /// Starts timing when the component is created; the StartPoint scan stops it and logs the total
    /// when it produces more than one node.
    /// </summary>
    Stopwatch stopwatch = Stopwatch.StartNew();


    #endregion

    #region MovingAlongEdgePoints
    // Determine the minimum general path from the start node
    public void FindPath(NodeV3 start)
    {
        // The reference cell that candidates are measured against and that ends a climb when
        // reached.
        NodeV3 currentNode = start;
        List<NodeV3> path = new List<NodeV3>();
        // addd the startnode as the first, then we backtrace it later
        path.Add(currentNode);

        // Only StartPoint cells seed a candidate; every other cell is skipped.
        foreach (var node in grid.grid)
        {
            if (node.type != NodeV3.NodeType.StartPoint)
                continue;

            List<NodeV3> pathCheck = new List<NodeV3>();
            NodeV3 currentNodeCheck = node;
            NodeV3 lineNode = node;
            // Climbs one row per pass in the seed's column until a break; the Air branch can also
            // walk sideways on the current row.
            while (true)
            {
                // stop when we reach a node that is not air (to exclude wall paths)
                if (currentNodeCheck.type != NodeV3.NodeType.Air)
                {
                    // get the last Air Node and move backwards

                    // Move back to StandP

                    for (int i = 1, count = pathCheck.Count; i < count; i++)
                    {
                        // Acts only when the cell reached is JumpP with a row above it, running
                        // pathCheck.Count - 1 times. i == 1 takes the cell directly above. Even i
                        // takes the row above, shifted i - 1 columns, and odd i takes the same
                        // row, shifted i columns, leftward when the cell is at or right of the
                        // start's column. Offsets restart from currentNodeCheck each time, e.g.
                        // cell x 5 with start x 3: i 2 gives (4, y + 1) and i 3 gives (2, y).
                        NodeV3 currentPathNode = currentNodeCheck;

                        if (grid.WithinBoundaries(currentPathNode.GridX, currentPathNode.GridY+1))
                        {
                            if (currentNodeCheck.type == NodeV3.NodeType.JumpP)
                            {
                                // if there is Just 1 air node only, switch to jumpP
                                if (i == 1)
                                {
                                    currentPathNode = grid.grid[currentPathNode.GridX, currentPathNode.GridY+1];
                                }
                                else
                                {
                                    if (i % 2 == 0)
                                        currentPathNode = grid.grid[currentPathNode.GridX + ((currentNodeCheck.GridX >= start.GridX)? -1: 1) * (i-1), currentPathNode.GridY+1];
                                    else
                                        currentPathNode = grid.grid[currentPathNode.GridX + ((currentNodeCheck.GridX >= start.GridX)? -1: 1) * (i), currentPathNode.GridY];
                                }
                                 pathCheck.Add(currentPathNode);
                            }
                        }
                    }
                    // Any non-Air cell ends this seed's climb after the step-back above.
                    break;
                }
                else
                {
                    // Reaching the reference cell ends the climb with what has been collected.
                    if (currentNodeCheck == start)
                        break;
                    // skip if jump area is not reachable
                    int offsetR = 1;
                    int offsetL = 1;
                    // Probes outward on the current row, offsetR cells right and offsetL cells
                    // left, takes the side nearer the start (left on a tie) and adds that cell. It
                    // stops after adding a non-Air cell. Choosing one side resets the other's
                    // offset to 1, e.g. cell x 4 and start x 8 on the row: x 5 beats x 3, then x 6
                    // beats x 3, and so on.
                    while (currentNodeCheck.type == NodeV3.NodeType.Air)
                    {
                        int nodeRX = currentNodeCheck.GridX + offsetR;
                        int nodeLX = currentNodeCheck.GridX - offsetL;
                        // Both probes must be in the grid, so near either side border the walk
                        // ends even when the nearer side is still open.
                        if (!grid.WithinBoundaries(nodeRX, currentNodeCheck.GridY) || !grid.WithinBoundaries(nodeLX, currentNodeCheck.GridY))
                        {
                            break;
                        }

                        // get the smaller distance between the target and the either side
                        int statementR = (Vector2.Distance(grid.grid[nodeRX, currentNodeCheck.GridY].WorldPos, start.WorldPos) <
                                        Vector2.Distance(grid.grid[nodeLX, currentNodeCheck.GridY].WorldPos, start.WorldPos)) ? 1 : 0;

                        if (statementR > 0)
                        {
                            if (grid.grid[nodeRX, currentNodeCheck.GridY].type != NodeV3.NodeType.Air)
                            {
                                pathCheck.Add(grid.grid[nodeRX, currentNodeCheck.GridY]);
                                break;
                            }
                            else
                                pathCheck.Add(grid.grid[nodeRX, currentNodeCheck.GridY]);
                            
                            offsetR++;
                            offsetL = 1;
                        }
                        else
                        {
                            if (grid.grid[nodeLX, currentNodeCheck.GridY].type != NodeV3.NodeType.Air)
                            {
                                pathCheck.Add(grid.grid[nodeLX, currentNodeCheck.GridY]);
                                break;
                            }
                            else
                                pathCheck.Add(grid.grid[nodeLX, currentNodeCheck.GridY]);

                            offsetL++;
                            offsetR = 1;
                        }
                    }

                    // Ends the climb at the top row, which also keeps the step up below in range.
                    if (!grid.WithinBoundaries(currentNodeCheck.GridX, currentNodeCheck.GridY + 1))
                    {
                        break;
                    }
                    // move up as soon as repeating horizontal path is detected
                    if (lineNode == currentNodeCheck)
                    {
                        pathCheck.Add(grid.grid[lineNode.GridX, lineNode.GridY + 1]);
                    }
                    else
                    {
                        lineNode = currentNodeCheck;
                    }

                }
                // Steps up one row in the seed's column; the non-Air branch always breaks first,
                // so only the bounds-checked Air branch gets here.
                currentNodeCheck = grid.grid[currentNodeCheck.GridX, currentNodeCheck.GridY+1];
            }

            // Only a strictly shorter candidate replaces the current path; ties keep the earlier
            // one.
            if (pathCheck.Count < path.Count)
            {
                path = pathCheck;
            }

            pathCheck.Clear();
        }
        
        // With more than one node, the last node is retyped to Air and the field stopwatch's time
        // since creation is logged.
        if (path.Count > 1)
        {
            // convert the last node of the path to Air
            path[path.Count-1].type = NodeV3.NodeType.Air;
            

            stopwatch.Stop();
            Debug.Log("Elapsed Milliseconds: " + stopwatch.ElapsedMilliseconds.ToString());
        }

        grid.path = path;
    }
   #endregion

    /// <summary>
    /// Same A* scheme as PathfinderV2, timed with a local stopwatch that is reported only when the
    /// target is reached.
    /// </summary>
    public void FindPath(Vector2 startPos, Vector2 endPos)
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        NodeV3 startNode = grid.WorldPointToNode(startPos);
        NodeV3 endNode = grid.WorldPointToNode(endPos);
        
        List<NodeV3> openList = new List<NodeV3>();
        HashSet<NodeV3> closedList = new HashSet<NodeV3>();
        
        openList.Add(startNode);
        while (openList.Count > 0)
        {
            NodeV3 currentNode = openList[0];
            for (int i = 1; i < openList.Count; i++)
            {
                if (openList[i].GetFCost() < currentNode.GetFCost() || (openList[i].GetFCost() == currentNode.GetFCost() && openList[i].hCost < currentNode.hCost))
                {
                    currentNode = openList[i];
                }
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            // When the open list empties without reaching this point, grid.path is left unchanged.
            if (currentNode == endNode){
                stopwatch.Stop();
                print("V3 path found in: " + stopwatch.ElapsedMilliseconds + " ms");
                BackTrack(startNode, endNode);
                return;
            }
            
            foreach (NodeV3 neighbour in grid.FindNeighbours(currentNode))
            {    
                if (closedList.Contains(neighbour) || neighbour.type == NodeV3.NodeType.Wall)
                {
                    continue;
                }

                // Platform cells cannot be entered from a higher row.
                if (neighbour.type == NodeV3.NodeType.Platform && currentNode.GridY > neighbour.GridY)
                {
                    continue;
                }
                
                // Octile step cost plus the entered cell's jumpCost scaled by vertCost, which
                // favours routes close to solid ground.
                int newMovementCostToNeighbour = currentNode.gCost + GetDistanceNode(currentNode, neighbour) + neighbour.jumpCost * vertCost;

                // An unopened cell always takes the new cost, overriding stale values left on the
                // cell by earlier searches.
                if (newMovementCostToNeighbour < neighbour.gCost || !openList.Contains(neighbour))
                {
                    neighbour.gCost = newMovementCostToNeighbour;
                    neighbour.hCost = GetDistanceNode(neighbour, endNode);
                    neighbour.parent = currentNode;

                    if (!openList.Contains(neighbour)){

                        openList.Add(neighbour);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the list target-first, so SmoothPath sees the target at index 0 and keeps it; the
    /// start itself is never added.
    /// </summary>
    void BackTrack(NodeV3 startNode, NodeV3 endNode)
    {
        List<NodeV3> path = new List<NodeV3>();
        NodeV3 currentNode = endNode;

        while (currentNode != startNode)
        {   
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }

        if (simplify)
        {
            path = SmoothPath(path);
        }

        // Reversal puts the start side first, in the order AstarCellFollowerV3 walks.
        path.Reverse();   
        grid.path = path;
    }

    /// <summary>
    /// Keeps path[0], the last cell, and each cell whose incoming step differs from the previous
    /// one; an empty input gives an empty list. E.g. target-first (5,0),(4,0),(3,0),(3,1) has steps
    /// (1,0),(1,0),(0,-1), so it keeps (5,0), (4,0) as the first change from zero, and (3,1),
    /// dropping (3,0).
    /// </summary>
    public List<NodeV3> SmoothPath(List<NodeV3> path)
    {
        List<NodeV3> newPath = new List<NodeV3>();
        Vector2 pastDirection = Vector2.zero;
        if (path.Count > 0)
        {
            newPath.Add(path[0]);     //the end node
        }
        for (int i = 1; i < path.Count; i++)
        {
            Vector2 direction = new Vector2(path[i - 1].GridX - path[i].GridX, path[i - 1].GridY - path[i].GridY);
            if (direction != pastDirection || i == path.Count - 1)
            {
                newPath.Add(path[i]);
            }
            pastDirection = direction;
        }

        
        return newPath;
    }

    /// <summary>
    /// Octile distance, e.g. dx 4, dy 1: 14 × 1 + 10 × 3 = 44.
    /// </summary>
    public int GetDistanceNode(NodeV3 nodeA, NodeV3 nodeB)
    {
        int dstX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int dstY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

        return diagCost * Mathf.Min(dstX, dstY) + horCost * Mathf.Abs(dstY - dstX);
    }
}
