/*
 * Adds editor-set bounds to a shared float. MatchSettings.IncrementDecrement clamps to them, but
 * assigning value directly does not.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Primitives/RangedFloat")]
public class RangedFloatSO : FloatSO
{
    [SerializeField] private float minValue;
    [SerializeField] private float maxValue;

    public float MinValue
    {
        get { return minValue; }
    }

    public float MaxValue
    {
        get { return maxValue; }
    }
}
