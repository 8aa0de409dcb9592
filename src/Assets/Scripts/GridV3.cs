/*
 * This builds a NodeV3 cell grid whose bottom-left corner is the orgin transform rather than this
 * transform's centre. It classifies cells like GridV2, except that open cells above non-solid
 * cells become Air, and it derives edges from Air neighbours. The cell array and path are public.
 * PathfinderV3 scans the array for StartPoint cells and writes path, and AstarCellFollowerV3
 * consumes path and clears it. WorldPointToNode floors offsets from the same origin that SliceGrid
 * lays cells out from.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridV3 : MonoBehaviour
{
    [SerializeField] private Vector2 gridWorldSize;
    [SerializeField] private LayerMask obstacleMask = 512;

    public NodeV3[,] grid;

    [SerializeField] public float nodeDiameter;
    [SerializeField] public float nodeMargin;
    /// <summary>
    /// Bottom-left corner of cell (0,0); SliceGrid and WorldPointToNode both measure from it, so
    /// moving it shifts every cell.
    /// </summary>
    [SerializeField] private Transform orgin;

    private int gridRow;
    private int gridColl;

    [SerializeField] private Transform playerTransform;
    [SerializeField] private bool displayGrid;

    /// <summary>
    /// Written by both PathfinderV3 methods; AstarCellFollowerV3 may clear this same list object.
    /// </summary>
    public List<NodeV3> path = new List<NodeV3>();

    private void Awake() 
    {
        // Rounded to whole cells, so the laid-out area can differ slightly from gridWorldSize.
        gridRow = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridColl = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);

        SliceGrid();
        ClassifyNodes();
        FindJumpCost();
    }

    #region Initialize Grid and Links

    // Initialize NodeV3s
    void SliceGrid()
    {
        grid = new NodeV3[gridRow, gridColl];

        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // E.g. origin (0,0) and diameter 0.5 put cell (2,1) at (1.25, 0.75).
                Vector2 worldPos = (Vector2)orgin.position + new Vector2(i * nodeDiameter + nodeDiameter / 2, j * nodeDiameter + nodeDiameter / 2);
                grid[i, j] = new NodeV3(worldPos, i, j);
            }
        }
    }

    #region NodeType classification
    // NodeV3 type classification
    
    private void ClassifyNodes() 
    {
        // start with all NodeV3s as None, 
        // if there is an obstacle (Platform or Wall) on the NodeV3, 
        // check the tag of the obstacle and assign it accordingly
        // else if the NodeV3 below is Wall or Platform, 
        // assign the NodeV3 as StandArea or JumpArea respectively
        // else mark the NodeV3 as Air

        for (int j = 0; j < gridColl; j++)
        {
            for (int i = 0; i < gridRow; i++)
            {
                // A collider tagged neither Platform nor Wall falls through to the last else and
                // becomes None.
                Collider2D checkNode = Physics2D.OverlapCircle(grid[i, j].WorldPos, nodeDiameter / 2, obstacleMask);

                if (checkNode && checkNode.CompareTag("Platform"))
                {
                    grid[i, j].type = NodeV3.NodeType.Platform;
                }
                else if (checkNode && checkNode.CompareTag("Wall"))
                {
                    grid[i, j].type = NodeV3.NodeType.Wall;
                }
                else if (!checkNode && j-1 >= 0)
                {
                    if (grid[i, j-1].type == NodeV3.NodeType.Platform)
                    {
                        grid[i, j].type = NodeV3.NodeType.JumpP;
                    }
                    else if (grid[i, j-1].type == NodeV3.NodeType.Wall)
                    {
                        grid[i, j].type = NodeV3.NodeType.StandP;
                    }
                    else
                    {
                        grid[i, j].type = NodeV3.NodeType.Air;
                    }
                }
                else
                {
                    grid[i, j].type = NodeV3.NodeType.None;
                }
            }
        }

        // Loop names are swapped in this pass: i is the row (y) and j the column (x), so grid[j,
        // i] is the cell tested.
        for (int i = 0; i < gridColl; i++)
        {
            for (int j = 0; j < gridRow; j++)
            {

                // Only Air neighbours create edges, so a standable cell next to a wall or a row-0
                // None cell is not an edge. With Air on both sides, the cell becomes EdgeL and
                // then fails the JumpP/StandP test for EdgeR.
                if (j - 1 >= 0 && grid[j - 1, i].type == NodeV3.NodeType.Air)
                {
                    if (grid[j, i].type == NodeV3.NodeType.JumpP || grid[j, i].type == NodeV3.NodeType.StandP)
                    {
                        grid[j, i].type = NodeV3.NodeType.EdgeL;
                    }
                }
                if (j + 1 < gridRow && grid[j + 1, i].type == NodeV3.NodeType.Air)
                {
                    if (grid[j, i].type == NodeV3.NodeType.JumpP || grid[j, i].type == NodeV3.NodeType.StandP)
                    {
                        grid[j, i].type = NodeV3.NodeType.EdgeR;
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Same column-wise accumulation as GridV2: 0 directly on a solid cell, 1 in row 0, otherwise
    /// the initial 1 plus the value below.
    /// </summary>
    private void FindJumpCost()
    {
        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
               if (j-1 < 0)
               {
                    grid[i, j].jumpCost = 1;
                    continue;
               }

               if (grid[i, j-1].type == NodeV3.NodeType.Wall || grid[i, j-1].type == NodeV3.NodeType.Platform)
               {
                    grid[i, j].jumpCost = 0;
               }
               else
               {
                    grid[i, j].jumpCost += grid[i, j-1].jumpCost;
               }
            }
        }
    }

    #region FindLinks between JumpP, EdgeL, and EdgeR
    // Get NodeV3 neighbours
    public List<NodeV3> FindNeighbours(NodeV3 node)
    {
        // Up to eight surrounding cells, diagonals included, filtered through WithinBoundaries.
        List<NodeV3> neighbours = new List<NodeV3>();

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (i == 0 && j == 0)
                    continue;
                
                int checkX = node.GridX + i;
                int checkY = node.GridY + j;

                // Make sure neighbour is within boundaries
                if (WithinBoundaries(checkX, checkY))
                {
                    neighbours.Add(grid[checkX, checkY]);
                }
            }
        }

        return neighbours;
    }

    /// <summary>
    /// Bounds test on cell indices; PathfinderV3 also calls it before some of its direct grid.grid
    /// lookups.
    /// </summary>
    public bool WithinBoundaries(int x, int y)
    {
        return x >= 0 && x < gridRow && y >= 0 && y < gridColl;
    }
    #endregion

    #endregion

    #region A* implementation utilities
    // Project the given world coordinates to grid coordinates
    public NodeV3 WorldPointToNode(Vector2 worldPos)
    {
        // Floors the offset from orgin in cells, e.g. origin (0,0) and diameter 0.5: x = 1.3 gives
        // 2.6, which becomes cell 2, spanning 1.0 to 1.5.
        int x = Mathf.FloorToInt((worldPos - (Vector2)orgin.position).x / nodeDiameter);
        int y = Mathf.FloorToInt((worldPos - (Vector2)orgin.position).y / nodeDiameter);

        // clamp to the grid bounds
        x = Mathf.Clamp(x, 0, gridRow - 1);
        y = Mathf.Clamp(y, 0, gridColl - 1);

        return grid[x, y];
    }

    #endregion

    private void OnDrawGizmos()
    {
        if (!displayGrid)
            return;
        // The outline is centred on this transform while cells are laid out from orgin, so the two
        // coincide only when orgin sits at the outline's bottom-left corner.
        Gizmos.DrawWireCube(transform.position, new Vector2(gridWorldSize.x, gridWorldSize.y));

        if (grid != null)
        {
            NodeV3 playerNode = WorldPointToNode(playerTransform.position);
            foreach (NodeV3 nodeCheck in grid)
            {
                Gizmos.color = Color.white;
                // The player's cell wins; otherwise the colour comes from the type, with Air and
                // None left white and Path sharing JumpP's green.
                if (nodeCheck == playerNode)
                    Gizmos.color = Color.black;

                else if (nodeCheck.type == NodeV3.NodeType.Wall)
                    Gizmos.color = Color.red;
                else if (nodeCheck.type == NodeV3.NodeType.Platform)
                    Gizmos.color = Color.cyan;
                else if (nodeCheck.type == NodeV3.NodeType.JumpP)
                    Gizmos.color = Color.green;
                else if (nodeCheck.type == NodeV3.NodeType.StandP)
                    Gizmos.color = Color.yellow;  
                else if (nodeCheck.type == NodeV3.NodeType.EdgeL || nodeCheck.type == NodeV3.NodeType.EdgeR)
                    Gizmos.color = Color.magenta;
                else if (nodeCheck.type == NodeV3.NodeType.Path)
                    Gizmos.color = Color.green;
                else if (nodeCheck.type == NodeV3.NodeType.StartPoint)
                    Gizmos.color = Color.blue;

                // Full-diameter cubes with no gap; path membership is not drawn here, only the
                // Path type colour.
                Gizmos.DrawCube(nodeCheck.WorldPos, Vector2.one * nodeDiameter);
            }
        }
    }
}
