/*
 * Holds the category entries. FindCategoryByID returns the first entry whose asset has the given
 * ID, or null if none does.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/CategoryDB")]
public class CategoryDB : ScriptableObject
{
    [SerializeField] private Category[] categories;

    public Category[] Categories
    {
        get { return categories; }
    }

    public Category FindCategoryByID(CategoryID id)
    {
        for (int i = 0; i < categories.Length; i++)
        {
            if (categories[i].Enum.ID == id)
            {
                return categories[i];
            }
        }

        return null;
    }
}
