/*
 * Represents a grid cell used by Grid and Pathfinder. It holds a fixed world centre and grid
 * indices, a mutable classification, and A* scratch values (gCost, hCost, parent) that each search
 * overwrites on the shared cell.
 */
using UnityEngine;

public class Node
{
    public enum NodeType
    {
        None,
        Platform,
        Wall,
        JumpP,
        StandP,
        EdgeLP,
        EdgeRP,
        EdgeLW,
        EdgeRW
    }

    public Vector3 WorldPos { get;  private set; }
    public int GridX { get;  private set; }
    public int GridY { get;  private set; }

    /// <summary>
    /// Starts as None, the enum's first value, until Grid classifies it.
    /// </summary>
    public NodeType type;

    public int gCost;
    public int hCost;
    public int jumpCost;

    public Node parent;

    public Node(Vector2 worldPos, int gridX, int gridY)
    {
        WorldPos = worldPos;
        GridX = gridX;
        GridY = gridY;
    }

    /// <summary>
    /// f = g + h; Pathfinder expands the open cell with the lowest value.
    /// </summary>
    public int GetFCost()
    {
        return gCost + hCost;
    }
}
