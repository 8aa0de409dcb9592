/*
 * Abstract base asset for pathfinders; it declares no members.
 */
using UnityEngine;

public abstract class PathfinderSO : ScriptableObject
{
}
