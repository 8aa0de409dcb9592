/*
 * Pairs one or more renderers with the part type they show. SpriteChanger fills them and records
 * the applied set index in Index.
 */
using System;
using UnityEngine;

[Serializable]
public class BodyPartSprite
{
    [SerializeField] private SpriteRenderer[] spriteRenderers;
    [SerializeField] private SpriteType spriteType;

    public SpriteRenderer[] SpriteRenderers
    {
        get { return spriteRenderers; }
    }

    public SpriteType SpriteType
    {
        get { return spriteType; }
    }

    public int Index { get; set; }
}
