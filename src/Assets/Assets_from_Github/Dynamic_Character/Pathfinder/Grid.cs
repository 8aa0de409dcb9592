/*
 * Builds a grid of nodes for the pathfinder and answers neighbour and position lookups on it.
 * Setup must run before any lookup. It sizes the grid from gridWorldSize and nodeDiameter, creates
 * a node at each cell centre offset from orgin, and classifies every cell from physics overlaps on
 * the obstacle mask. Last, it adds up a jump cost up each column. FindNeighbours and
 * WorldPointToNode read the array that Setup fills, and OnDrawGizmos colours the nodes by type
 * when displayGrid is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A very outdated grid
/// Has adjustment and config option
/// </summary>

[CreateAssetMenu(menuName = "MyScriptableObjects/Pathfinder/Grid")]
public class GridSO : ScriptableObject
{
    /// <summary>
    /// The default mask is layer 9 alone, so colliders on any other layer are not seen as
    /// obstacles.
    /// </summary>
    [SerializeField] LayerMask obstacleMask = 1 << 9;
    /// <summary>
    /// Only the centre of the debug wire cube; the grid itself starts at orgin.
    /// </summary>
    [SerializeField] Vector2 wireFrame;
    [SerializeField] Vector2 gridWorldSize;
    /// <summary>
    /// Indexed [x, y] with y counting up from the bottom row; null until Setup runs.
    /// </summary>
    NodeV4[,] grid;
    [SerializeField] public float nodeDiameter;
    [SerializeField] public float nodeMargin;

    [SerializeField] Vector2 orgin;
    /// <summary>
    /// gridRow counts cells along x and gridColl counts cells along y.
    /// </summary>
    int gridRow, gridColl;

    [SerializeField] bool displayGrid;
    public int GridSize { get; private set; }

    public void Setup()
    {
        // Rounded to whole cells, so a 10 by 5 area with diameter 0.5 gives 20 by 10 cells and a
        // GridSize of 200.
        gridRow = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridColl = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
        GridSize = gridRow * gridColl;
        // Order matters: classification reads the nodes SliceGrid creates, and FindJumpCost reads
        // the types that classification assigns.
        SliceGrid();
        ClassifyNodes();
        FindJumpCost();
    }

    private void SliceGrid()
    {
        grid = new NodeV4[gridRow, gridColl];
        for (int x = 0; x < gridRow; x++)
        {
            for (int y = 0; y < gridColl; y++)
            {
                // Cell centre: with orgin (0,0) and diameter 0.5, cell (2,1) sits at (1.25, 0.75).
                Vector2 worldPos = orgin + new Vector2(x * nodeDiameter + nodeDiameter / 2, y * nodeDiameter + nodeDiameter / 2);
                grid[x, y] = new NodeV4(worldPos, x, y);
            }
        }
    }
    private void ClassifyNodes()
    {
        // Rows go bottom-up because an empty cell takes its type from the cell below, which must
        // already be classified.
        for (int y = 0; y < gridColl; y++)
        {
            for (int x = 0; x < gridRow; x++)
            {
                //Identify Wall, Platform
                Collider2D hit = Physics2D.OverlapBox(grid[x, y].WorldPos, Vector2.one * nodeDiameter / 2, 0f, obstacleMask);
                // A hit tagged neither Platform nor Wall falls through to the final else and
                // becomes None, as does any empty cell in row 0.
                if (hit && hit.CompareTag("Platform")) { grid[x, y].type = NodeV4.NodeType.Platform; }
                else if (hit && hit.CompareTag("Wall")) { grid[x, y].type = NodeV4.NodeType.Wall; }
                else if (!hit && (y - 1) >= 0)
                {
                    // An empty cell above a Platform becomes JumpP and one above a Wall becomes
                    // StandP. Above anything else, its type is left unchanged.
                    if (grid[x, y - 1].type == NodeV4.NodeType.Platform) { grid[x, y].type = NodeV4.NodeType.JumpP; }
                    else if (grid[x, y - 1].type == NodeV4.NodeType.Wall) { grid[x, y].type = NodeV4.NodeType.StandP; }
                }
                else { grid[x, y].type = NodeV4.NodeType.None; }

            }
        }
        //Identify Edges
        for (int y = 0; y < gridColl; y++)
        {
            for (int x = 0; x < gridRow; x++)
            {
                // A walkable cell with a None cell to its left marks both as EdgeL, so the empty
                // cell beyond a ledge end joins the edge.
                if ((x - 1) >= 0 && grid[x - 1, y].type == NodeV4.NodeType.None) //None must be the first value of node type
                {
                    if (grid[x, y].type == NodeV4.NodeType.JumpP || grid[x, y].type == NodeV4.NodeType.StandP || grid[x, y].type == NodeV4.NodeType.EdgeL)
                    {
                        grid[x - 1, y].type = NodeV4.NodeType.EdgeL;
                        grid[x, y].type = NodeV4.NodeType.EdgeL;
                    }
                }
                // EdgeL passes this test too. A single walkable cell at x=5 between empty cells
                // first makes cells 4 and 5 EdgeL, then makes cells 5 and 6 EdgeR.
                if ((x + 1) < gridRow && grid[x + 1, y].type == NodeV4.NodeType.None)
                {
                    if (grid[x, y].type == NodeV4.NodeType.JumpP || grid[x, y].type == NodeV4.NodeType.StandP || grid[x, y].type == NodeV4.NodeType.EdgeL)
                    {
                        grid[x + 1, y].type = NodeV4.NodeType.EdgeR;
                        grid[x, y].type = NodeV4.NodeType.EdgeR;
                    }
                }
            }
        }
    }

    private void FindJumpCost()
    {
        // Each column is walked bottom-up so a cell can add the cost already computed for the cell
        // below.
        for (int x = 0; x < gridRow; x++)
        {
            for (int y = 0; y < gridColl; y++)
            {
                // The bottom row gets 1, and a cell resting on Wall or Platform resets to 0. Any
                // other cell adds the cost below to the value it already holds.
                if (y - 1 < 0) grid[x,y].jumpCost = 1; 
                else if( grid[x,y-1].type == NodeV4.NodeType.Wall || grid[x,y-1].type == NodeV4.NodeType.Platform) 
                    { grid[x, y].jumpCost = 0; }
                else grid[x,y].jumpCost += grid[x,y-1].jumpCost;
            }
        }
    }

    public List<NodeV4> FindNeighbours(NodeV4 node)
    {
        List<NodeV4> nieghbours = new List<NodeV4>();
        // Covers all eight surrounding cells clipped at the border, so a corner node gets three
        // neighbours and a border node five.
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 && y == 0) continue;
                else
                {
                    int checkX = node.GridX + x;
                    int checkY = node.GridY + y;
                    if (checkX >= 0 && checkX < gridRow && checkY >= 0 && checkY < gridColl)
                    {
                        nieghbours.Add(grid[checkX, checkY]);
                    }
                }
            }
        }
        return nieghbours;
    }
    public NodeV4 WorldPointToNode(Vector2 worldPos)
    {
        // Flooring picks the cell containing the point: with orgin (0,0) and diameter 0.5, point
        // (1.3, 0.2) maps to cell (2, 0).
        int gridX = Mathf.FloorToInt((worldPos - orgin).x / nodeDiameter);
        int gridY = Mathf.FloorToInt((worldPos - orgin).y / nodeDiameter);

        if (gridX < 0 || gridX >= gridRow || gridY < 0 || gridY >= gridColl)
        {
            // Points outside the grid map to the centre cell, so callers always get a node back.
            return grid[gridRow / 2, gridColl / 2];
        }

        return grid[gridX, gridY];
    }

    public void OnDrawGizmos()
    {
        // Gizmos for the grid are drawn only while displayGrid is enabled.
        if (!displayGrid) return;
        //draw a wireframe
        Gizmos.DrawWireCube(wireFrame, new Vector2(gridWorldSize.x, gridWorldSize.y));

        // Before Setup has filled the grid, only the wire frame is drawn.
        if (grid != null)
        {
            foreach (NodeV4 node in grid)
            {
                Gizmos.color = new Color(1, 1, 1, .25f);  //white
                if (node.type == NodeV4.NodeType.Wall)
                {
                    Gizmos.color = new Color(1, 0, 0, .25f);  //Red
                }
                else if (node.type == NodeV4.NodeType.Platform)
                {
                    Gizmos.color = new Color(0, 1, 1, .25f); //cyan
                }
                else if (node.type == NodeV4.NodeType.JumpP)
                {
                    Gizmos.color = new Color(0, 0, 1, .25f); //blue
                }
                else if (node.type == NodeV4.NodeType.StandP)
                {
                    Gizmos.color = new Color(1, 0.92f, 0.016f, .25f); //yellow
                }
                else if (node.type == NodeV4.NodeType.EdgeL || node.type == NodeV4.NodeType.EdgeR )
                {
                    Gizmos.color = new Color(1, 0, 1f, .25f); //magenta
                }

                // Shrinking each cube by nodeMargin leaves gaps that show the cell borders.
                Gizmos.DrawCube(node.WorldPos, Vector2.one * (nodeDiameter - nodeMargin));
            }
        }
    }

}
