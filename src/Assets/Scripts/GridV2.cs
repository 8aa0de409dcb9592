/*
 * This builds the same centred cell grid as Grid, with NodeV2 cells and two differences. Any
 * standable cell beside a None cell becomes EdgeL or EdgeR, whatever surface it stands on. Each
 * cell also gets a jumpCost that grows with its height above the nearest solid cell below it, and
 * PathfinderV2 adds that cost to each step. Awake must slice, classify and compute jump costs in
 * that order, since each stage reads the one before. PathfinderV2 writes path; AstarCellFollower
 * reads path, nodeMargin and WorldPointToNode.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridV2 : MonoBehaviour
{
    [SerializeField] private Vector2 gridWorldSize;
    [SerializeField] private LayerMask obstacleMask = 512;

    private NodeV2[,] grid;

    [SerializeField] public float nodeDiameter;
    /// <summary>
    /// Used both as the gap between drawn cubes and by AstarCellFollower as the distance at which a
    /// corner counts as reached.
    /// </summary>
    [SerializeField] public float nodeMargin;

    private int gridRow;
    private int gridColl;

    [SerializeField] private Transform playerTransform;
    [SerializeField] private bool displayGrid;

    public List<NodeV2> path = new List<NodeV2>();

    private void Awake() 
    {
        gridRow = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridColl = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);

        SliceGrid();
        ClassifyNodes();
        FindJumpCost();
    }

    #region Initialize Grid and Links

    // Initialize NodeV2s
    private void SliceGrid() 
    {
        grid = new NodeV2[gridRow, gridColl];
        Vector2 gridOrigin = new Vector2(transform.position.x - gridWorldSize.x / 2, 
                                               transform.position.y - gridWorldSize.y / 2);

        // iterate over the entire grid to place nodes
        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // center coordinate of the NodeV2
                Vector2 nodePos = gridOrigin + new Vector2(i * nodeDiameter + nodeDiameter / 2, j * nodeDiameter + nodeDiameter / 2);
                grid[i, j] = new NodeV2(nodePos, i, j);
            }
        }
    }

    #region NodeType classification
    // NodeV2 type classification
    
    private void ClassifyNodes() 
    {
        // start with all NodeV2s as None, 
        // if there is an obstacle (Platform or Wall) on the NodeV2, 
        // check the tag of the obstacle and assign it accordingly
        // else if the NodeV2 below is Wall or Platform, 
        // assign the NodeV2 as StandArea or JumpArea respectively
        // else keep the NodeV2 as None

        for (int j = 0; j < gridColl; j++)
        {
            for (int i = 0; i < gridRow; i++)
            {
                // A null result means no collider on obstacleMask overlaps the cell.
                Collider2D checkNode = Physics2D.OverlapCircle(grid[i, j].WorldPos, nodeDiameter / 2, obstacleMask);

                if (checkNode && checkNode.CompareTag("Platform"))
                {
                    grid[i, j].type = NodeV2.NodeType.Platform;
                }
                else if (checkNode && checkNode.CompareTag("Wall"))
                {
                    grid[i, j].type = NodeV2.NodeType.Wall;
                }
                else if (!checkNode && j-1 >= 0)
                {
                    if (grid[i, j-1].type == NodeV2.NodeType.Platform)
                    {
                        grid[i, j].type = NodeV2.NodeType.JumpP;
                    }
                    else if (grid[i, j-1].type == NodeV2.NodeType.Wall)
                    {
                        grid[i, j].type = NodeV2.NodeType.StandP;
                    }
                }
                else
                {
                    grid[i, j].type = NodeV2.NodeType.None;
                }
            }
        }

        // Check S1, S2
        // check left, check right
        for (int j = 0; j < gridColl; j++)
        {
            for (int i = 0; i < gridRow; i++)
            {
                // FOR EDGECASES ONLY, ASSIGNED LEFT OR RIGHT EDGE ONLY
                // When not at the edge columns, assign type Edge Left when Left is None
                if (i-1 >= 0 && grid[i-1, j].type == NodeV2.NodeType.None)
                {
                    if (grid[i, j].type == NodeV2.NodeType.JumpP || grid[i, j].type == NodeV2.NodeType.StandP)
                        grid[i, j].type = NodeV2.NodeType.EdgeL;
                }
                // assign type Edge Right when Right is None
                if (i+1 < gridRow && grid[i+1, j].type == NodeV2.NodeType.None)
                {
                    if (grid[i, j].type == NodeV2.NodeType.JumpP || grid[i, j].type == NodeV2.NodeType.StandP)
                        grid[i, j].type = NodeV2.NodeType.EdgeR;   
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Columns are the outer loop and rows climb, so each cell adds the final value of the cell
    /// below. Row 0 is set to 1, and a cell resting on Wall or Platform gets 0. Any other cell adds
    /// the value below onto its initial 1, e.g. solid at row 2 gives row 3 = 0, row 4 = 1 and row 5
    /// = 2. Because += builds on that initial value, a second run would add again.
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

               if (grid[i, j-1].type == NodeV2.NodeType.Wall || grid[i, j-1].type == NodeV2.NodeType.Platform)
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
    // Get NodeV2 neighbours
    public List<NodeV2> FindNeighbours(NodeV2 node)
    {
        // Up to eight surrounding cells, diagonals included, clipped to the grid bounds.
        List<NodeV2> neighbours = new List<NodeV2>();

        for (int i = -1; i <= 1; i++)
        {
            for (int j = -1; j <= 1; j++)
            {
                if (i == 0 && j == 0)
                    continue;
                
                int checkX = node.GridX + i;
                int checkY = node.GridY + j;

                // Make sure neighbour is within boundaries
                if (checkX >= 0 && checkX < gridRow && checkY >= 0 && checkY < gridColl)
                {
                    neighbours.Add(grid[checkX, checkY]);
                }
            }
        }

        return neighbours;
    }
    #endregion

    #endregion

    #region A* implementation utilities
    // Project the given world coordinates to grid coordinates
    public NodeV2 WorldPointToNode(Vector2 worldPos)
    {
        // Position as a 0-to-1 fraction across the area centred on this transform, clamped below
        // so outside points map to border cells.
        float percentX = (worldPos.x - transform.position.x + gridWorldSize.x / 2) / gridWorldSize.x;
        float percentY = (worldPos.y - transform.position.y + gridWorldSize.y / 2) / gridWorldSize.y;

        // clamp to the grid bounds
        percentX = Mathf.Clamp01(percentX);
        percentY = Mathf.Clamp01(percentY);

        // Rounds after scaling by count minus one, e.g. 10 columns over width 10 centred at 0: x =
        // 0.5 gives 4.95, which rounds to cell 5.
        int x = Mathf.RoundToInt((gridRow - 1) * percentX);
        int y = Mathf.RoundToInt((gridColl - 1) * percentY);

        return grid[x, y];
    }

    #endregion

    private void OnDrawGizmos()
    {
        if (!displayGrid)
            return;
        Gizmos.DrawWireCube(transform.position, new Vector2(gridWorldSize.x, gridWorldSize.y));

        if (grid != null)
        {
            // Requires playerTransform assigned once the grid exists.
            NodeV2 playerNode = WorldPointToNode(playerTransform.position);
            foreach (NodeV2 nodeCheck in grid)
            {
                Gizmos.color = Color.white;
                if (nodeCheck == playerNode)
                    Gizmos.color = Color.black;
                else if (nodeCheck.type == NodeV2.NodeType.Wall)
                    Gizmos.color = Color.red;
                else if (nodeCheck.type == NodeV2.NodeType.Platform)
                    Gizmos.color = Color.cyan;
                else if (nodeCheck.type == NodeV2.NodeType.JumpP)
                    Gizmos.color = Color.green;
                else if (nodeCheck.type == NodeV2.NodeType.StandP)
                    Gizmos.color = Color.yellow;  
                else if (nodeCheck.type == NodeV2.NodeType.EdgeL || nodeCheck.type == NodeV2.NodeType.EdgeR)
                    Gizmos.color = Color.magenta;

                if (path != null && path.Contains(nodeCheck))
                {
                   Gizmos.color = Color.blue;
                }
                // nodeMargin shrinks each cube, so a larger margin leaves wider gaps between
                // cells.
                Gizmos.DrawCube(nodeCheck.WorldPos, Vector2.one * (nodeDiameter - nodeMargin));
            }
        }
    }
}
