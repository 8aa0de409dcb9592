/*
 * A named group of part sprites. setID serves lookups by ID, and SetName is shown in the
 * customizer label.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteSet
{
    public SpriteSetID setID;
    [SerializeField] private string setName;
    [SerializeField] private SpriteData[] bodySprites;

    public string SetName
    {
        get { return setName; }
    }

    public SpriteData[] BodySprites
    {
       get{ return bodySprites; }
    }
}
