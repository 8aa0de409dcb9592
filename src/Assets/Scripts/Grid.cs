/*
 * This builds a 2D grid of Node cells centred on this transform and classifies each one from
 * physics overlaps. A cell is solid when it holds a collider tagged Platform or Wall, standable
 * when it is an empty cell above one, and an edge when it is a standable cell beside a None cell.
 * Awake sizes the grid, slices it and then classifies it, in that order, because classification
 * reads each cell's position and the cell below it. Pathfinder uses FindNeighbours and
 * WorldPointToNode and writes the public path list, which OnDrawGizmos draws in blue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// World width and height covered by the grid, centred on this transform's position.
    /// </summary>
    [SerializeField] private Vector2 gridWorldSize;
    [SerializeField] private LayerMask obstacleMask = 512;

    /// <summary>
    /// Indexed [x, y]: the first index runs along world x, the second along world y.
    /// </summary>
    private Node[,] grid;

    [SerializeField] private float nodeDiameter;

    /// <summary>
    /// gridRow counts cells along x (first index) and gridColl counts cells along y (second index).
    /// </summary>
    private int gridRow;
    private int gridColl;

    [SerializeField] private Transform playerTransform;
    [SerializeField] private bool displayGrid;

    /// <summary>
    /// Filled by Pathfinder.BackTrack, from the cell after the start up to the target.
    /// </summary>
    public List<Node> path = new List<Node>();

    private void Awake() 
    {
        // Counts round to the nearest whole cell, e.g. width 10 with diameter 0.3 gives 33.33,
        // which becomes 33, so the cells need not span gridWorldSize exactly.
        gridRow = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
        gridColl = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);

        SliceGrid();
        ClassifyNodes();
    }

    #region Initialize Grid and Links

    // Initialize Nodes
    private void SliceGrid() 
    {
        grid = new Node[gridRow, gridColl];
        // Bottom-left corner of the covered area.
        Vector2 gridOrigin = new Vector2(transform.position.x - gridWorldSize.x / 2, 
                                               transform.position.y - gridWorldSize.y / 2);

        // iterate over the entire grid to place nodes
        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // center coordinate of the node
                Vector2 nodePos = gridOrigin + new Vector2(i * nodeDiameter + nodeDiameter / 2, 0)
                                             + new Vector2(0, j * nodeDiameter + nodeDiameter / 2);

                grid[i, j] = new Node(nodePos, i, j);
            }
        }
    }

    #region NodeType classification
    // node type classification
    
    private void ClassifyNodes() 
    {
        // start with all nodes as None, 
        // if there is an obstacle (Platform or Wall) on the node, 
        // check the tag of the obstacle and assign it accordingly
        // else if the node below is Wall or Platform, 
        // assign the node as StandArea or JumpArea respectively
        // else keep the node as None

        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // Probes a circle the size of the cell on obstacleMask; the result is null for an
                // empty cell.
                Collider2D checkNode = Physics2D.OverlapCircle(grid[i, j].WorldPos, nodeDiameter / 2, obstacleMask);

                // The tag picks the solid type; a collider with any other tag falls through to the
                // final else and becomes None.
                if (checkNode && checkNode.CompareTag("Platform"))
                {
                    grid[i, j].type = Node.NodeType.Platform;
                }
                else if (checkNode && checkNode.CompareTag("Wall"))
                {
                    grid[i, j].type = Node.NodeType.Wall;
                }
                else if (!checkNode && j-1 >= 0)
                {
                    if (grid[i, j-1].type == Node.NodeType.Platform)
                    {
                        grid[i, j].type = Node.NodeType.JumpP;
                    }
                    else if (grid[i, j-1].type == Node.NodeType.Wall)
                    {
                        grid[i, j].type = Node.NodeType.StandP;
                    }
                }
                else
                {
                    grid[i, j].type = Node.NodeType.None;
                }
            }
        }

        // Check S1, S2
        // check left, check right
        for (int i = 0; i < gridRow; i++)
        {
            for (int j = 0; j < gridColl; j++)
            {
                // Runs in place, left to right. Because of the else-if, a standable cell with None
                // on both sides becomes a left edge only, and a cell in column 0 can only become a
                // right edge. Edge types are not None, so cells changed earlier in this pass do
                // not affect their neighbours' tests.
                if (i-1 >= 0 && grid[i-1, j].type == Node.NodeType.None)
                {
                    if (grid[i, j].type == Node.NodeType.JumpP)
                        grid[i, j].type = Node.NodeType.EdgeLP;
                    else if (grid[i, j].type == Node.NodeType.StandP)
                        grid[i, j].type = Node.NodeType.EdgeLW;
                }
                else if (i+1 < gridRow && grid[i+1, j].type == Node.NodeType.None)
                {
                    if (grid[i, j].type == Node.NodeType.JumpP)
                        grid[i, j].type = Node.NodeType.EdgeRP;   
                    else if (grid[i, j].type == Node.NodeType.StandP)
                        grid[i, j].type = Node.NodeType.EdgeRW;
                }
            }
        }
    }
    #endregion

    #region FindLinks between JumpP, EdgeLP, and EdgeRP
    // Get Node neighbours
    public List<Node> FindNeighbours(Node node)
    {
        // Collects up to eight surrounding cells, diagonals included, skipping any outside the
        // grid, so a corner cell yields three.
        List<Node> neighbours = new List<Node>();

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
    private void FindLinks()
    {
        foreach (var nodeCheck in grid)
        {
            foreach (var nodeNeighbour in FindNeighbours(nodeCheck))
            {
                if (nodeCheck.GridY == nodeNeighbour.GridY)
                {
                    if (nodeCheck.type != Node.NodeType.None && nodeCheck.type != Node.NodeType.Wall && nodeCheck.type != Node.NodeType.Platform 
                        && nodeNeighbour.type != Node.NodeType.None && nodeNeighbour.type != Node.NodeType.Wall)
                    {
                        switch (nodeNeighbour.type)
                        {
                            case Node.NodeType.EdgeLP : 
                                break;

                            case Node.NodeType.EdgeRP :
                                break;

                            default : 
                                break;
                        }
                    }
                }

                if (nodeCheck.GridX == nodeNeighbour.GridX)
                {
                    if (nodeCheck.type != Node.NodeType.EdgeLW && nodeCheck.type != Node.NodeType.EdgeRW && nodeCheck.type != Node.NodeType.Wall 
                            && nodeNeighbour.type != Node.NodeType.EdgeLW && nodeNeighbour.type != Node.NodeType.EdgeRW && nodeNeighbour.type != Node.NodeType.Wall)
                    {
                        switch (nodeNeighbour.type)
                        {
                            // climb (fall) down
                            case Node.NodeType.EdgeLP : 
                                break;

                            // climb (fall) down
                            case Node.NodeType.EdgeRP :
                                break;

                            // climb (jump) up
                            case Node.NodeType.StandP : 
                                break;

                            default : 
                                break;
                        }
                    }
                }
            }
        }
    }
    #endregion

    #endregion

    #region A* implementation utilities
    // Project the given world coordinates to grid coordinates
    public Node WorldPointToNode(Vector2 worldPos)
    {
        // Fraction of the way across the covered area: 0 at the left or bottom border and 1 at the
        // right or top border.
        float percentX = (worldPos.x - transform.position.x + gridWorldSize.x / 2) / gridWorldSize.x;
        float percentY = (worldPos.y - transform.position.y + gridWorldSize.y / 2) / gridWorldSize.y;

        // clamp to the grid bounds
        percentX = Mathf.Clamp01(percentX);
        // Clamping maps any point outside the area to the nearest border cell instead of an
        // out-of-range index.
        percentY = Mathf.Clamp01(percentY);

        // Scales by count minus one and rounds, e.g. 10 columns over width 10 centred at 0: x =
        // 0.5 gives 0.55, and 9 × 0.55 = 4.95 rounds to 5, the cell centred at 0.5.
        int x = Mathf.RoundToInt((gridRow - 1) * percentX);
        int y = Mathf.RoundToInt((gridColl - 1) * percentY);

        return grid[x, y];
    }

    #endregion

    /// <summary>
    /// Editor drawing. It returns unless displayGrid is set, and it draws cells only once Awake has
    /// built the array.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (!displayGrid)
            return;
        Gizmos.DrawWireCube(transform.position, new Vector2(gridWorldSize.x, gridWorldSize.y));

        if (grid != null)
        {
            // Needs playerTransform assigned whenever the grid exists and drawing is enabled.
            Node playerNode = WorldPointToNode(playerTransform.position);
            foreach (Node nodeCheck in grid)
            {
                Gizmos.color = Color.white;
                // The player's cell takes priority over its type colour; a cell on the path is
                // then overdrawn blue regardless.
                if (nodeCheck == playerNode)
                    Gizmos.color = Color.black;
                else if (nodeCheck.type == Node.NodeType.Wall)
                    Gizmos.color = Color.red;
                else if (nodeCheck.type == Node.NodeType.Platform)
                    Gizmos.color = Color.cyan;
                else if (nodeCheck.type == Node.NodeType.JumpP)
                    Gizmos.color = Color.green;
                else if (nodeCheck.type == Node.NodeType.StandP)
                    Gizmos.color = Color.yellow;  
                else if (nodeCheck.type == Node.NodeType.EdgeLP || nodeCheck.type == Node.NodeType.EdgeRP ||
                         nodeCheck.type == Node.NodeType.EdgeLW || nodeCheck.type == Node.NodeType.EdgeRW)
                    Gizmos.color = Color.magenta;

                if (path != null && path.Contains(nodeCheck))
                {
                   Gizmos.color = Color.blue;
                }
                // Each cube is 0.05 smaller than a cell, leaving a visible gap between neighbours.
                Gizmos.DrawCube(nodeCheck.WorldPos, Vector2.one * (nodeDiameter - 0.05f));
            }
        }
    }
}
