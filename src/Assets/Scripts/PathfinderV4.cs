/*
 * Runs A* on the sibling GridV4 every frame from seeker to target and writes the result into
 * grid.path, where the gizmos and followers read it. The open set is a plain list searched
 * linearly for the lowest f cost, with h breaking ties, and the closed set is a HashSet. A step
 * costs the octile distance plus the neighbour's jumpCost times vertCost. If the target cannot be
 * reached, grid.path keeps its previous contents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class PathfinderV4 : MonoBehaviour
{
    [SerializeField] public Transform seeker;
    [SerializeField] public Transform target;
    [SerializeField] private int horCost = 10;
    [SerializeField] private int diagCost = 14;
    [SerializeField] private int vertCost;
    private GridV4 grid;
    [SerializeField] private bool simplify;
    private Coroutine someCoroutine;

    void Start()
    {
        grid = GetComponent<GridV4>();
    }
    void Update()
    {
        // Because the search runs every Update, the path is rebuilt each frame.
        FindPath(seeker.position, target.position);


        if (Input.GetKeyDown(KeyCode.V))
        {
            if (someCoroutine != null)
            {
                StopCoroutine(someCoroutine);
            }
            someCoroutine = StartCoroutine(SomeCoroutine());
        }

        if (Input.GetKeyDown(KeyCode.B) && someCoroutine != null)
        {
            
            StopCoroutine(someCoroutine);
        }

    }

    public void FindPath(Vector2 startPos, Vector2 endPos)
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();

        NodeV4 startNode = grid.WorldPointToNode(startPos);
        NodeV4 endNode = grid.WorldPointToNode(endPos);
        
        // The list is sized in advance to every cell in the grid.
        List<NodeV4> openList = new List<NodeV4>(grid.MaxSize);
        HashSet<NodeV4> closedList = new HashSet<NodeV4>();
        
        openList.Add(startNode);
        while (openList.Count > 0)
        {
            // A linear scan picks the node with the lowest f cost, taking the lower h cost on
            // equal f, so each pick takes time proportional to the open set.
            NodeV4 currentNode = openList[0];
            for (int i = 1; i < openList.Count; i++)
            {
                if (openList[i].GetFCost() < currentNode.GetFCost() || (openList[i].GetFCost() == currentNode.GetFCost() && openList[i].hCost < currentNode.hCost))
                {
                    currentNode = openList[i];
                }
            }

            openList.Remove(currentNode);
            closedList.Add(currentNode);

            if (currentNode == endNode){
                stopwatch.Stop();
                print("V4 path found in: " + stopwatch.ElapsedMilliseconds + " ms");
                BackTrack(startNode, endNode);
                return;
            }
            
            foreach (NodeV4 neighbour in grid.FindNeighbours(currentNode))
            {    
                // Walls are never entered. Platform cells may be entered from below or from the
                // side, but not from a higher row.
                if (closedList.Contains(neighbour) || neighbour.type == NodeV4.NodeType.Wall)
                {
                    continue;
                }

                if (neighbour.type == NodeV4.NodeType.Platform && currentNode.GridY > neighbour.GridY)
                {
                    continue;
                }
                
                // For example, a diagonal step from g 20 to a node with jumpCost 2 and vertCost 5
                // costs 20+14+10=44. The default vertCost of 0 ignores height.
                int newMovementCostToNeighbour = currentNode.gCost + GetDistanceNode(currentNode, neighbour) + neighbour.jumpCost * vertCost;

                // Nodes keep gCost from earlier searches, so a node found for the first time is
                // always overwritten through the Contains test rather than compared against a
                // stale cost.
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

    void BackTrack(NodeV4 startNode, NodeV4 endNode)
    {
        List<NodeV4> path = new List<NodeV4>();
        NodeV4 currentNode = endNode;

        // It follows parent links from the end back to the start without adding the start itself,
        // so start equal to end gives an empty path.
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
        grid.path = path;
    }

    /// <summary>
    /// It takes the path end-first and keeps the first node, the last node, and each node where the
    /// step direction changes. For example, (5,0),(4,0),(3,0),(3,1) becomes (5,0),(4,0),(3,1).
    /// </summary>
    public List<NodeV4> SimplifyPath(List<NodeV4> path)
    {
        List<NodeV4> newPath = new List<NodeV4>();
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

    public int GetDistanceNode(NodeV4 nodeA, NodeV4 nodeB)
    {
        int dstX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int dstY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

        // Diagonal steps cover the shorter axis and straight steps cover the rest, e.g. dx 3, dy 1
        // gives 14*1+10*2=34.
        return diagCost * Mathf.Min(dstX, dstY) + horCost * Mathf.Abs(dstY - dstX);
    }

    IEnumerator SomeCoroutine()
    {
        while (true)
        {
            print("a");
            yield return null;
        }
    }
}
