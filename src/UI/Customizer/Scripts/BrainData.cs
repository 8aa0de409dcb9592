/*
 * One selectable brain: the prefab to use and the name the customizer shows for it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/BrainData")]
public class BrainData : ScriptableObject
{
    [SerializeField] private GameObject prefab;
    [SerializeField] private string brainName;

    public GameObject Prefab
    {
        get { return prefab; }
    }

    public string BrainName
    {
        get { return brainName; }
    }
}
