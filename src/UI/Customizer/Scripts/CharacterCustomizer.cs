/*
 * Drives the character editor screen, where one category is selected at a time. Cycling changes
 * that category's index in a shared PlayerSettings asset, applies the matching sprites through
 * SpriteChanger and shows the chosen set or brain name. Every body part indexes the same
 * SpriteDB.SpriteSets array, so one set supplies an option for each part. The brain category
 * indexes BrainDB instead. Because the indices live on the PlayerSettings asset, other objects
 * holding that asset read the same choices.
 */
using TMPro;
using UnityEngine;

public class CharacterCustomizer : MonoBehaviour
{
    [SerializeField] private SpriteChanger spriteChanger;
    [SerializeField] private CategoryDB categoryDB;
    [SerializeField] private BrainDB brainDB;
    [SerializeField] private PlayerSettings playerSettings;
    [SerializeField] private TextMeshProUGUI categoryTxt;
    [SerializeField] private TextMeshProUGUI switchTxt;
    [SerializeField] private SpriteRenderer categoryRenderer;
    /// <summary>
    /// Which category CycleItem changes; only Start and SetUICategory assign it.
    /// </summary>
    private CategoryID currentCategory;
    
    /// <summary>
    /// Opens on the brain category and redraws the whole model from the saved indices, so the
    /// preview matches the settings. Then it shows the on/off label.
    /// </summary>
    void Start()
    {
        currentCategory = CategoryID.Brain;
        UpdateCategoryUI(currentCategory);
        spriteChanger.SetBodySprite(playerSettings);
        SetSwitchTxt(playerSettings.Enabled);
    }

    public void SetUICategory(CategoryEnum @enum)
    {
        currentCategory = @enum.ID;
        UpdateCategoryUI(currentCategory);
    }

    /// <summary>
    /// Shows the category icon and the name of the option currently chosen in it. categoryDB needs
    /// an entry for every CategoryID passed here, since the icon is read straight from the lookup
    /// result.
    /// </summary>
    private void UpdateCategoryUI(CategoryID categoryID)
    {
        Category cate = categoryDB.FindCategoryByID(categoryID);
        categoryRenderer.sprite = cate.Sprite;

        // Preset shows the name of the preset set last stored in setIndex. Brain shows a brain
        // name rather than a sprite set name.
        switch (categoryID)
        {
            case CategoryID.Hat:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.hatSetIndex].SetName;
                break;
            case CategoryID.Hair:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.hairSetIndex].SetName;
                break;
            case CategoryID.Head:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.headSetIndex].SetName;
                break;
            case CategoryID.Eyes:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.eyesSetIndex].SetName;
                break;
            case CategoryID.Nose:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.noseSetIndex].SetName;
                break;
            case CategoryID.Mouth:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.mouthSetIndex].SetName;
                break;
            case CategoryID.Arms:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.armsSetIndex].SetName;
                break;
            case CategoryID.Legs:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.legsSetIndex].SetName;
                break;
            case CategoryID.Preset:
                categoryTxt.text =
                    spriteChanger.SpriteDB.SpriteSets[playerSettings.setIndex].SetName;
                break;
            case CategoryID.Brain:
                categoryTxt.text = brainDB.BrainDatas[playerSettings.brainIndex].BrainName;
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Moves the selected category's index by step, wrapping at the ends, then applies and labels
    /// the new choice.
    /// </summary>
    public void CycleItem(int step)
    {
        SpriteSet[] spriteSets = spriteChanger.SpriteDB.SpriteSets;
        switch (currentCategory)
        {
            case CategoryID.Hat:
                CycleLogic(ref playerSettings.hatSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Hat, playerSettings.hatSetIndex);
                break;
            case CategoryID.Hair:
                CycleLogic(ref playerSettings.hairSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Hair, playerSettings.hairSetIndex);
                break;
            case CategoryID.Head:
                CycleLogic(ref playerSettings.headSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Head, playerSettings.headSetIndex);
                break;
            case CategoryID.Eyes:
                CycleLogic(ref playerSettings.eyesSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Eyes, playerSettings.eyesSetIndex);
                break;
            case CategoryID.Nose:
                CycleLogic(ref playerSettings.noseSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Nose, playerSettings.noseSetIndex);
                break;
            case CategoryID.Mouth:
                CycleLogic(ref playerSettings.mouthSetIndex, step, spriteSets);
                UpdateModel(SpriteType.Mouth, playerSettings.mouthSetIndex);
                break;
            // Arms and legs each keep one index and apply it to both the left and the right part.
            case CategoryID.Arms:
                CycleLogic(ref playerSettings.armsSetIndex, step, spriteSets);
                UpdateModel(SpriteType.LHand, playerSettings.armsSetIndex);
                UpdateModel(SpriteType.RHand, playerSettings.armsSetIndex);
                break;
            case CategoryID.Legs:
                CycleLogic(ref playerSettings.legsSetIndex, step, spriteSets);
                UpdateModel(SpriteType.LLeg, playerSettings.legsSetIndex);
                UpdateModel(SpriteType.RLeg, playerSettings.legsSetIndex);
                break;
            // Preset applies one set to every part at once.
            case CategoryID.Preset:
                CycleLogic(ref playerSettings.setIndex, step, spriteSets);
                UpdateModel(playerSettings.setIndex);
                break;
            // Brain wraps over BrainDatas, whose length may differ from the sprite sets, and
            // changes no sprite.
            case CategoryID.Brain:
                CycleLogic(ref playerSettings.brainIndex, step, brainDB.BrainDatas);
                categoryTxt.text = brainDB.BrainDatas[playerSettings.brainIndex].BrainName;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Wraps by clamping, not by modulo: any overshoot past the end lands on 0 and any result below
    /// 0 lands on the last index. With 5 entries, 4 + 1 gives 0, 0 - 1 gives 4, and 0 + 7 also
    /// gives 0. With an empty array, a positive step gives 0 and a negative step gives -1.
    /// </summary>
    private void CycleLogic<T>(ref int setIndex, int step, T[] array)
    {
        setIndex += step;
        if (setIndex >= array.Length)
        {
            setIndex = 0;
            return;
        }

        if (setIndex < 0)
        {
            setIndex = array.Length - 1;
            return;
        }
    }
    
    /// <summary>
    /// Applies one part from the given set and makes the label show that set's name, so the label
    /// follows the last part updated.
    /// </summary>
    private void UpdateModel(SpriteType spriteType, int setIndex)
    {
        spriteChanger.SetBodyPartSprite(setIndex,spriteType);
        SpriteSet spriteSet = spriteChanger.SpriteDB.SpriteSets[setIndex];
        categoryTxt.text = spriteSet.SetName;
    }

    /// <summary>
    /// Puts every part on the preset set and copies the index into each per-part field, so cycling
    /// a single part afterwards starts from the preset. Arms and legs each get two sprite updates
    /// but one stored index.
    /// </summary>
    private void UpdateModel(int setIndex)
    {
        UpdateModel(SpriteType.Hat, playerSettings.setIndex);
        playerSettings.hatSetIndex = setIndex;
        UpdateModel(SpriteType.Hair, playerSettings.setIndex);
        playerSettings.hairSetIndex = setIndex;
        UpdateModel(SpriteType.Head, playerSettings.setIndex);
        playerSettings.headSetIndex = setIndex;
        UpdateModel(SpriteType.Eyes, playerSettings.setIndex);
        playerSettings.eyesSetIndex = setIndex;
        UpdateModel(SpriteType.Nose, playerSettings.setIndex);
        playerSettings.noseSetIndex = setIndex;
        UpdateModel(SpriteType.Mouth, playerSettings.setIndex);
        playerSettings.mouthSetIndex = setIndex;
        UpdateModel(SpriteType.LHand, playerSettings.setIndex);
        UpdateModel(SpriteType.RHand, playerSettings.setIndex);
        playerSettings.armsSetIndex = setIndex;
        UpdateModel(SpriteType.LLeg, playerSettings.setIndex);
        UpdateModel(SpriteType.RLeg, playerSettings.setIndex);
        playerSettings.legsSetIndex = setIndex;
    }

    /// <summary>
    /// Draws an independent random set for each part, so parts can come from different sets. The
    /// brain and preset indices are left as they are.
    /// </summary>
    public void RandomizeModel()
    {
        SpriteSet[] spriteSets = spriteChanger.SpriteDB.SpriteSets;
        
        // Integer Random.Range excludes its upper bound, so each draw is a valid set index.
        playerSettings.hatSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Hat,playerSettings.hatSetIndex);
        playerSettings.hairSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Hair,playerSettings.hairSetIndex);
        playerSettings.headSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Head,playerSettings.headSetIndex);
        playerSettings.eyesSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Eyes,playerSettings.eyesSetIndex);
        playerSettings.noseSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Nose,playerSettings.noseSetIndex);
        playerSettings.mouthSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.Mouth,playerSettings.mouthSetIndex);
        playerSettings.armsSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.LHand,playerSettings.armsSetIndex);
        UpdateModel(SpriteType.RHand,playerSettings.armsSetIndex);
        playerSettings.legsSetIndex = Random.Range(0, spriteSets.Length);
        UpdateModel(SpriteType.LLeg,playerSettings.legsSetIndex);
        UpdateModel(SpriteType.RLeg,playerSettings.legsSetIndex);
    }

    /// <summary>
    /// Toggles whether this player is enabled on the shared settings asset and refreshes the ON/OFF
    /// label.
    /// </summary>
    public void EnableDisable()
    {
        playerSettings.Enabled = !playerSettings.Enabled;
        SetSwitchTxt(playerSettings.Enabled);
    }

    /// <summary>
    /// The label text is decided by playerSettings.Enabled.
    /// </summary>
    private void SetSwitchTxt(bool state)
    {
        if (playerSettings.Enabled)
        {
            switchTxt.text = "ON";
        }
        else
        {
            switchTxt.text = "OFF";
        }
    }
}
