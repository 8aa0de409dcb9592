/*
 * Builds a 2D array of nodes over a rectangle that starts at orgin, sorts each cell into a type by
 * physics overlaps, then counts the height above ground for each cell. The order in Awake matters:
 * ClassifyNodes reads the type of the cell below, and FindJumpCost reads the types that
 * ClassifyNodes sets. The pathfinder and the followers use FindNeighbours and WorldPointToNode,
 * and the public path list holds the latest path, which the gizmos draw.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridV4 : MonoBehaviour
{
    [SerializeField] private Vector2 gridWorldSize;
    private NodeV4[,] grid;
    [SerializeField] public float nodeDiameter;
    [SerializeField] public float nodeMargin;
    [SerializeField] private Transform orgin;
    private int gridRow;
    private int gridColl;
    public List<NodeV4> path = new List<NodeV4>();
    [SerializeField] private bool displayGrid;
    [SerializeField] private LayerMask obstacleMask = 512;

    void Awake()
    {
        // gridRow counts cells along x and gridColl along y, e.g. size (20,10) with diameter 0.5
        // gives 40 by 20.
        gridRow = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridColl = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);

        SliceGrid();
        ClassifyNodes();
        FindJumpCost();
    }

    public int MaxSize => gridRow * gridColl;

    void SliceGrid()
    {
        grid = new NodeV4[gridRow, gridColl];

        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // Cell centers sit half a diameter in from orgin, which is treated as the
                // bottom-left corner, e.g. i=2, d=0.5 gives an x offset of 1.25.
                Vector2 worldPos = (Vector2)orgin.position + new Vector2(i * nodeDiameter + nodeDiameter / 2, j * nodeDiameter + nodeDiameter / 2);
                grid[i, j] = new NodeV4(worldPos, i, j);
            }
        }
    }


    private void ClassifyNodes()
    {
        // The outer loop walks rows from the bottom up, so the cell below is already classified
        // when a cell is tested.
        for (int i = 0; i < gridColl; i++)
        {
            for (int j = 0; j < gridRow; j++)
            {
                Collider2D coll = Physics2D.OverlapCircle(grid[j, i].WorldPos, nodeDiameter / 2, obstacleMask);

                if (coll && coll.CompareTag("Platform"))
                {
                    grid[j, i].type = NodeV4.NodeType.Platform;
                }
                else if (coll && coll.CompareTag("Wall"))
                {
                    grid[j, i].type = NodeV4.NodeType.Wall;
                }
                else if (!coll && i - 1 >= 0)
                {
                    if (grid[j, i - 1].type == NodeV4.NodeType.Platform)
                    {
                        grid[j, i].type = NodeV4.NodeType.JumpP;
                    }
                    else if (grid[j, i - 1].type == NodeV4.NodeType.Wall)
                    {
                        grid[j, i].type = NodeV4.NodeType.StandP;
                    }
                }
                else
                {
                    grid[j, i].type = NodeV4.NodeType.None;
                }

                //Search for nodes on edge of walls/platform
            }
        }

        // The second pass marks standable cells whose side neighbour is None as edges. A cell with
        // None on both sides stays EdgeL, because the right-hand test accepts only JumpP or
        // StandP.
        for (int i = 0; i < gridColl; i++)
        {
            for (int j = 0; j < gridRow; j++)
            {
                if (j - 1 >= 0 && grid[j - 1, i].type == NodeV4.NodeType.None)
                {
                    if (grid[j, i].type == NodeV4.NodeType.JumpP || grid[j, i].type == NodeV4.NodeType.StandP)
                    {
                        grid[j, i].type = NodeV4.NodeType.EdgeL;
                    }
                }
                if (j + 1 < gridRow && grid[j + 1, i].type == NodeV4.NodeType.None)
                {
                    if (grid[j, i].type == NodeV4.NodeType.JumpP || grid[j, i].type == NodeV4.NodeType.StandP)
                    {
                        grid[j, i].type = NodeV4.NodeType.EdgeR;
                    }
                }
            }
        }
    }

    void FindJumpCost()
    {
        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // Cost counts the cells above solid ground. The bottom row gets 1, a cell resting
                // on a wall or platform gets 0, and any other cell adds the cost below it to its
                // initial 1. For example, ground at j=3 gives j=4 cost 0, j=5 cost 1 and j=6 cost
                // 2.
                if (j - 1 < 0)
                {
                    grid[i, j].jumpCost = 1;
                }
                else if (grid[i, j - 1].type == NodeV4.NodeType.Wall || grid[i, j - 1].type == NodeV4.NodeType.Platform)
                {
                    grid[i, j].jumpCost = 0;
                }
                else
                {
                    grid[i, j].jumpCost += grid[i, j - 1].jumpCost;
                }
            }

        }
    }

    public List<NodeV4> FindNeighbours(NodeV4 node)
    {
        List<NodeV4> neighbours = new List<NodeV4>();
        // It returns up to eight neighbours, diagonals included, and fewer at the grid borders.
        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (i == 0 && j == 0)
                {
                    continue;
                }

                int xCoord = node.GridX + i;
                int yCoord = node.GridY + j;

                if (xCoord >= 0 && xCoord < gridRow && yCoord >= 0 && yCoord < gridColl)
                {
                    neighbours.Add(grid[xCoord, yCoord]);
                }
            }
        }
        return neighbours;
    }

    public NodeV4 WorldPointToNode(Vector2 worldPos)
    {
        // The cell index is the floored offset over the diameter, e.g. offset (1.3, 0.2) with
        // d=0.5 gives (2,0).
        int x = Mathf.FloorToInt((worldPos - (Vector2)orgin.position).x / nodeDiameter);
        int y = Mathf.FloorToInt((worldPos - (Vector2)orgin.position).y / nodeDiameter);

        // Points outside the grid map to the center node, so callers always receive a node.
        if(x < 0 || x >= gridRow || y < 0 || y >= gridColl){
            return grid[gridRow/2, gridColl/2];
        }
        return grid[x, y];
    }

    void OnDrawGizmos()
    {
        if (!displayGrid)
        {
            return;
        }

        Gizmos.DrawWireCube(transform.position, new Vector2(gridWorldSize.x, gridWorldSize.y));
        if (grid != null)
        {
            foreach (NodeV4 node in grid)
            {
                Gizmos.color = Color.white;
                 if (node.type == NodeV4.NodeType.Wall)
                {
                    Gizmos.color = Color.red;
                }
                else if (node.type == NodeV4.NodeType.Platform)
                {
                    Gizmos.color = Color.cyan;
                }
                else if (node.type == NodeV4.NodeType.JumpP)
                {
                    Gizmos.color = Color.green;
                }
                else if (node.type == NodeV4.NodeType.StandP)
                {
                    Gizmos.color = Color.yellow;
                }
                else if (node.type == NodeV4.NodeType.EdgeL || node.type == NodeV4.NodeType.EdgeR)
                {
                    Gizmos.color = Color.magenta;
                }

                // Path nodes are drawn blue, which overrides their type color.
                if (path != null && path.Contains(node))
                {
                    Gizmos.color = Color.blue;
                }
                Gizmos.DrawCube(node.WorldPos, Vector2.one * (nodeDiameter - nodeMargin));
            }
        }
    }
}
