using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;


[CreateAssetMenuAttribute(menuName = "MyScriptableObjects/Pathfinder/PFnode")]
public class PathfinderNodeSO : ScriptableObject
{
    /// <summary>
    /// A diagonal step costs about 1.414 times a straight one (14 against 10).
    /// </summary>
    [SerializeField] int horCost = 10;
    [SerializeField] int diagCost = 14;
    [SerializeField] int vertCost = 1; //If this cost is too, pahtfinding will tryo to take the shortest path (projected path)

    [SerializeField] GridSO grid;
    [SerializeField] bool simplify;
    public GridSO Grid => grid;             //Return ther reference to the statis grid  (THIS IS GETTER)

    private void Start()
    {

    }

    /// <summary>
    /// Runs synchronously. The callback fires only when a path is found; with a wall at either end,
    /// or with no path, nothing is called.
    /// </summary>
    public void FindPath(PathRequest request, System.Action<PathResult> callback)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();

        // Points outside the grid map to the centre node, so a path may start or end there.
        NodeV4 startNode = Grid.WorldPointToNode(request.startPos);
        NodeV4 endNode = Grid.WorldPointToNode(request.endPos);

        if (startNode.type == NodeV4.NodeType.Wall || endNode.type == NodeV4.NodeType.Wall)
        {
            //Character is in a unplayable area and guided from there
            return;
        }

        // Capacity equals the node count, so every node can be in the heap at once.
        Heap<NodeV4> openSet = new Heap<NodeV4>(grid.GridSize);     //Node that is to be checked for between checked and unchecked
        HashSet<NodeV4> closedSet = new HashSet<NodeV4>();        //Set only checked nodes
        openSet.AddItem(startNode);

        while (openSet.ItemCount > 0)      //do not check for != because remove and add operation are separate
        {
            NodeV4 node = openSet.RemoveRoot();        //Mark node as checked (from non-checked)  (O(n))
            closedSet.Add(node);

            //Find the target
            if (node == endNode)
            {
                sw.Stop();
                UnityEngine.Debug.Log(sw.ElapsedMilliseconds + " ms");
                break;        //exit the loop if found target to speed up algo, not neccassary but good
            }

            //expand the frir to mre node

            foreach (NodeV4 neb in grid.FindNeighbours(node))
            {
                if (closedSet.Contains(neb)) continue;   //This starts the shcek on closed set
                if (neb.type == NodeV4.NodeType.Wall) continue;
                if (neb.type == NodeV4.NodeType.Platform && node.GridY > neb.GridY) continue; //unable to go through platform from bottom
                // Step cost is the grid distance plus jumpCost times vertCost. With the defaults,
                // a diagonal into a node with jumpCost 1 costs 14 + 1 = 15.
                int newCost = node.gCost + GetDistanceNode(node, neb) + (neb.jumpCost * vertCost); //G cost of to checked neighbour node
                // Costs and parents are stored on the shared grid nodes and are not cleared
                // between searches. A node not yet in this open set is always overwritten, which
                // replaces any stale values.
                if (newCost < neb.gCost || !openSet.Contains(neb))     // if the checked neb is shorter or if the neb in unexplord set
                {
                    neb.gCost = newCost;       //then replace the cost values with this new lower cost
                    neb.hCost = GetDistanceNode(neb, endNode);
                    neb.parent = node;      //update neighbour node parent to know how to go to the end node


                    if (!openSet.Contains(neb))
                    {
                        openSet.AddItem(neb);
                    }
                    else
                    {
                        openSet.UpdateItem(neb);
                    }
                }
            }
        }

        if (!closedSet.Contains(endNode)) return;       //Goal not reached: no path
        // request.callback travels inside the result so the receiver can call it.
        callback(new PathResult(BackTrack(startNode, endNode), request.callback));

    }
    private List<NodeV4> BackTrack(NodeV4 startNode, NodeV4 endNode) //if starting point = end node then in the vey start trackNode(the node being negated) != endnode
                                                                             //and the so back tracking adds only the last node which is right.
                                                                             // if start and end node is not the same that first, simplified node check.
    {

        // The start node is never added. When start and end are the same node, the path is empty.
        List<NodeV4> path = new List<NodeV4>();
        NodeV4 trackNode = endNode;
        while (trackNode != startNode)
        {
            path.Add(trackNode);
            trackNode = trackNode.parent;
        }

        // Simplifying runs before the reversal, so SimplifyPath's path[0] is the end node.
        if(simplify) path = SimplifyPath(path);

        path.Reverse();
        return path;
    }

    /// <summary>
    /// Keeps the first node, each node where the step direction changes, and the last. Five nodes
    /// in a line keep indices 0, 1 and 4, because the first step always differs from the zero
    /// starting direction.
    /// </summary>
    public List<NodeV4> SimplifyPath(List<NodeV4> path)
    {
        List<NodeV4> simplified = new List<NodeV4>();
        Vector2 directionOld = Vector2.zero;
        if (path.Count > 0)
        {
            simplified.Add(path[0]);     //the end node
        }
        for(int i=1; i < path.Count; i++)
        {
            Vector2 directionnew = new Vector2(path[i-1].GridX - path[i].GridX, path[i-1].GridY - path[i].GridY);
            if (directionnew != directionOld || i == path.Count - 1) 
            { 
                simplified.Add(path[i]); 
            }    
            directionOld = directionnew;
        }
        return simplified;
    }

    public int GetDistanceNode(NodeV4 nodeA, NodeV4 nodeB)  //returns a number based on standard move cost
    {
        int diffX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int diffY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

        // Diagonal steps cover the shared part and straight steps cover the rest. For example, dx
        // 3 and dy 1 give 14 + 20 = 34.
        return diagCost * Mathf.Min(diffX, diffY) + horCost * Mathf.Abs(diffY - diffX); //(no vertical cost)
    }

}
