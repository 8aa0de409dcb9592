/*
 * Pairs a category asset with the icon the customizer shows while that category is selected.
 */
using System;
using UnityEngine;

[Serializable]
public class Category
{
    [SerializeField] private CategoryEnum @enum;
    [SerializeField] private Sprite sprite;

    public CategoryEnum Enum
    {
        get { return @enum; }
    }

    public Sprite Sprite
    {
        get { return sprite; }
    }
}
