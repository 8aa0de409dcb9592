/*
 * Holds every sprite set and finds the SpriteData for one part, either by the set's array position
 * or by its set ID.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(menuName = "MyScriptableObjects/Sprites/SpriteDB")]
public class SpriteDB : ScriptableObject
{
    [SerializeField] private SpriteSet[] spriteSets;

    public SpriteSet[] SpriteSets
    {
        get { return spriteSets; }
    }

    /// <summary>
    /// Returns null for an index outside the array. Otherwise it returns the first entry in that
    /// set with the given part type, or null if the set has none.
    /// </summary>
    public SpriteData FindSpriteData(int setIndex, SpriteType spriteType)
    {
        if (setIndex < 0 || setIndex >= spriteSets.Length || spriteSets == null)
        {
            return null;
        }

        for (int i = 0; i < spriteSets[setIndex].BodySprites.Length; i++)
        {
            if(spriteSets[setIndex].BodySprites[i].spriteType == spriteType)
            {
                return spriteSets[setIndex].BodySprites[i];
            }
        }

        return null;
    }


    public SpriteData FindSpriteData(CategoryEnum categoryEnum, int setIndex)
    {
        return null;
    }


    /// <summary>
    /// Looks up the set by ID, then the part within it. The search does not stop at a match, so
    /// when two sets share an ID the later one is used. Null comes back when no set matches, the
    /// set's part list is null or the set lacks the part.
    /// </summary>
    public SpriteData FindSpriteData(SpriteSetID setName, SpriteType spriteType)
    {
        bool found = false;
        int index = -1;

        for (int i = 0; i < SpriteSets.Length; i++)
        {
            if (SpriteSets[i].setID == setName)
            {
                found = true;
                index = i;
            }
        }

        if (!found || spriteSets[index].BodySprites == null)
        {
            return null;
        }

        for (int i = 0; i < spriteSets[index].BodySprites.Length; i++)
        {
            {
                if (spriteSets[index].BodySprites[i].spriteType == spriteType)
                {
                    return spriteSets[index].BodySprites[i];
                }
            }
        }

        return null;
    }
}
