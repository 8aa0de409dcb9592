/*
 * A grid cell carrying its world center, grid coordinates, type, A* costs and parent link. It acts
 * as a heap item ordered so that the cheapest node is treated as the greatest.
 */
using UnityEngine;

public class NodeV4 : IHeapItem<NodeV4>
{
    public NodeType type;
    public int gCost;
    public int hCost;
    public Vector2 WorldPos{get; private set;}
    public int GridX{get; private set;}
    public int GridY{get; private set;}
    /// <summary>
    /// Starts at 1, which the grid's jump-cost pass adds onto.
    /// </summary>
    public int jumpCost = 1;
    public NodeV4 parent;

    public NodeV4(Vector2 worldPos, int gridX, int gridY)
    {
        WorldPos = worldPos;
        GridX = gridX;
        GridY = gridY;
    }

    public int GetFCost(){
        return gCost + hCost;
    }

    public int HeapIndex { get; set; }

    /// <summary>
    /// The result is negated, so a lower f cost, or a lower h cost on a tie, ranks higher. For
    /// example, f 30 against f 40 returns 1.
    /// </summary>
    public int CompareTo(NodeV4 other){
        int compare = GetFCost().CompareTo(other.GetFCost());
        if (compare == 0){
            compare = hCost.CompareTo(other.hCost);
        }
        return -compare;
    }
    
    public enum NodeType {
        None, Platform, Wall, JumpP, StandP, EdgeL, EdgeR
    }
}
