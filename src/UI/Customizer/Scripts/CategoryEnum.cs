/*
 * Wraps a CategoryID in an asset so UI events can pass it to SetUICategory.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/CategoryEnum")]
public class CategoryEnum : ScriptableObject
{
    [SerializeField] private CategoryID id;

    public CategoryID ID
    {
        get { return id;}
    }
}
