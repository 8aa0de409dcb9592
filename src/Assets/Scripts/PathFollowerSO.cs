/*
 * An empty abstract ScriptableObject base with no members.
 */
using UnityEngine;

public abstract class PathFollowerSO : ScriptableObject
{
    
}
