/*
 * Holds a typed connection (move, jump or fall) between two Node cells, with properties set only
 * by the constructor.
 */
using UnityEngine;

public class Link
{
    public LinkType Type { get; private set; }
    public Node NodeA { get; private set; }
    public Node NodeB { get; private set; }

    public Link (LinkType type, Node nodeA, Node nodeB)
    {
        NodeA = nodeA;
        NodeB = nodeB;
        Type = type;
    }

    public enum LinkType 
    {
        Move,
        Jump,
        Fall
    }
}
