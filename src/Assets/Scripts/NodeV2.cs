/*
 * Represents a cell for GridV2 and PathfinderV2, like Node but with left and right edges as single
 * EdgeL and EdgeR types. Search costs and parent live on the cell, so each search mutates the
 * shared grid.
 */
using UnityEngine;

public class NodeV2
{
    public enum NodeType
    {
        None,
        Platform,
        Wall,
        JumpP,
        StandP,
        EdgeL,
        EdgeR
    }

    public Vector3 WorldPos { get;  private set; }
    public int GridX { get;  private set; }
    public int GridY { get;  private set; }

    public NodeType type;

    public int gCost;
    public int hCost;

    /// <summary>
    /// Starts at 1 because GridV2.FindJumpCost adds the cost of the cell below onto this value.
    /// </summary>
    public int jumpCost = 1;

    public NodeV2 parent;

    public NodeV2(Vector2 worldPos, int gridX, int gridY)
    {
        WorldPos = worldPos;
        GridX = gridX;
        GridY = gridY;
    }

    public int GetFCost()
    {
        return gCost + hCost;
    }
}
