/*
 * Lists the selectable brains; PlayerSettings.brainIndex indexes this array.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/BrainDataDB")]
public class BrainDB : ScriptableObject
{
    [SerializeField] private BrainData[] brainDatas;

    public BrainData[] BrainDatas
    {
        get { return brainDatas; }
    }
}
