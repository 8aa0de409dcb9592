/*
 * Holds one bool as an asset so several objects can share and toggle it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Primitives/Bool")]
public class BoolSO : ScriptableObject
{
    public bool value;
}
