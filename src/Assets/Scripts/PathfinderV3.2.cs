using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public class PathfinderV3 : MonoBehaviour
{
    [SerializeField] public Transform seeker;
    [SerializeField] public Transform target;
    [SerializeField] private int horCost = 10;
    [SerializeField] private int diagCost = 14;
    [SerializeField] private int vertCost;
    private GridV3 grid;
    [SerializeField] private bool simplify;

    void Start()
    {
        grid = GetComponent<GridV3>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.P))
        {
            FindPath(seeker.position, target.position);
        }
    }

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

                if (neighbour.type == NodeV3.NodeType.Platform && currentNode.GridY > neighbour.GridY)
                {
                    continue;
                }
                
                int newMovementCostToNeighbour = currentNode.gCost + GetDistanceNode(currentNode, neighbour) + neighbour.jumpCost * vertCost;

                if (newMovementCostToNeighbour < neighbour.gCost + neighbour.jumpCost * vertCost || !openList.Contains(neighbour))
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

        path.Reverse();   
        grid.path = path;
    }

    public List<NodeV3> SmoothPath(List<NodeV3> path)
    {
        List<NodeV3> newPath = new List<NodeV3>();
        Vector2 pastDirection = Vector2.zero;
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

    public int GetDistanceNode(NodeV3 nodeA, NodeV3 nodeB)
    {
        int dstX = Mathf.Abs(nodeA.GridX - nodeB.GridX);
        int dstY = Mathf.Abs(nodeA.GridY - nodeB.GridY);

        return diagCost * Mathf.Min(dstX, dstY) + horCost * Mathf.Abs(dstY - dstX);
    }
}
