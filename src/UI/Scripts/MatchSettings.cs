/*
 * Serves as a target for UI events that edit shared match values. SetCurrentValue chooses which
 * ranged float the plus and minus buttons change, and SetCurrentTxt chooses the label. Both must
 * be called before the other methods, in that order, because SetCurrentTxt reads the chosen float.
 * The selection is held in unserialized fields, so it is not saved with the asset.
 */
using UnityEngine;
using TMPro;

[CreateAssetMenu(menuName = "MyScriptableObjects/MatchSettings")]
public class MatchSettings : ScriptableObject
{
    private RangedFloatSO currentFloat;

    private TextMeshProUGUI currentTxt;

    public void EnableDisable(BoolSO fakeBool)
    {
        fakeBool.value = !fakeBool.value;
    }

    public void EnableDisable(GameObject go)
    {
        go.SetActive(!go.activeSelf);
    }

    public void SetCurrentValue(RangedFloatSO currentFloat)
    {
        this.currentFloat = currentFloat;
    }

    public void SetCurrentTxt(TextMeshProUGUI currentTxt)
    {
        this.currentTxt = currentTxt;
        currentTxt.text = System.Convert.ToString(currentFloat.value);
    }

    /// <summary>
    /// Clamps to the asset's bounds: with value 3 and max 5, a step of 4 gives 5; with value 2 and
    /// min 1, a step of -3 gives 1. The label is not redrawn here.
    /// </summary>
    public void IncrementDecrement(float value)
    {
        if (value >= 0)
        {
            if (currentFloat.value + value > currentFloat.MaxValue)
            {
                currentFloat.value = currentFloat.MaxValue;
                return;
            }
            currentFloat.value += value;
            return;
        }
        
        if (currentFloat.value + value < currentFloat.MinValue)
        {
            currentFloat.value = currentFloat.MinValue;
            return;
        }
        currentFloat.value += value;
    }
    
    /// <summary>
    /// Writes to the label picked by the last SetCurrentTxt call.
    /// </summary>
    public void UpdateCheckBox(BoolSO boolSO)
    {
        if (boolSO.value)
        {
            currentTxt.text = "X";
        }
        else
        {
            currentTxt.text = "";
        }
    }
}
