/*
 * Holds one float as an asset so several objects can share it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Primitives/Float")]
public class FloatSO : ScriptableObject
{
    public float value;
}
