/*
 * Applies sprite sets to the character's renderers. Each part type maps to a BodyPartSprite entry,
 * and SetBodyPartSprite copies the matching SpriteData from SpriteDB onto that entry's renderers.
 * SetBodySprite does this for every part, using the indices in a PlayerSettings asset.
 */
using UnityEngine;

public class SpriteChanger : MonoBehaviour
{
    [SerializeField] private SpriteDB spriteDB;
    [SerializeField] private BodyPartSprite[] bodyParts;

    public SpriteDB SpriteDB
    {
        get { return spriteDB; }
    }

    public void SetBodyPartSprite(int setIndex, SpriteType spriteType)
    {
        SpriteData spriteData = spriteDB.FindSpriteData(setIndex, spriteType);
        BodyPartSprite bodyPart = FindBodyPartSprite(spriteType);

        // The current sprites stay unchanged when the index is out of range, the set has no sprite
        // for this part or the part has no entry.
        if (spriteData == null || bodyPart == null)
        {
            return;
        }
        
        // Renderer i takes sprite i, so the data needs at least as many sprites as the part has
        // renderers. Every renderer gets the same local position and rotation.
        for (int i = 0; i < bodyPart.SpriteRenderers.Length; i++)
        {
            bodyPart.SpriteRenderers[i].sprite = spriteData.sprite[i];
            bodyPart.SpriteRenderers[i].transform.localPosition = spriteData.spritePos;
            bodyPart.SpriteRenderers[i].transform.localEulerAngles = spriteData.spriteRot;
            bodyPart.Index = setIndex;
        }
    }

    /// <summary>
    /// Returns the first entry with the given part type, or null when there is none or the array is
    /// empty.
    /// </summary>
    public BodyPartSprite FindBodyPartSprite(SpriteType spriteType)
    {
        if (bodyParts == null || bodyParts.Length == 0)
        {
            return null;
        }
        
        for (int i = 0; i < bodyParts.Length; i++)
        {
            if (bodyParts[i].SpriteType == spriteType)
            {
                return bodyParts[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Arms and legs feed one index to both sides, matching how CharacterCustomizer stores them.
    /// </summary>
    public void SetBodySprite(PlayerSettings playerSettings)
    {
        SetBodyPartSprite(playerSettings.hatSetIndex, SpriteType.Hat);
        SetBodyPartSprite(playerSettings.hairSetIndex, SpriteType.Hair);
        SetBodyPartSprite(playerSettings.headSetIndex, SpriteType.Head);
        SetBodyPartSprite(playerSettings.eyesSetIndex, SpriteType.Eyes);
        SetBodyPartSprite(playerSettings.noseSetIndex, SpriteType.Nose);
        SetBodyPartSprite(playerSettings.mouthSetIndex, SpriteType.Mouth);
        SetBodyPartSprite(playerSettings.armsSetIndex, SpriteType.LHand);
        SetBodyPartSprite(playerSettings.armsSetIndex, SpriteType.RHand);
        SetBodyPartSprite(playerSettings.legsSetIndex, SpriteType.LLeg);
        SetBodyPartSprite(playerSettings.legsSetIndex, SpriteType.RLeg);
    }
}
