/*
 * One part's sprites, plus the local position and Euler rotation applied to each of its renderers.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteData
{
    public SpriteType spriteType;
    public Sprite[] sprite;
    public Vector3 spritePos;
    public Vector3 spriteRot;
}
