/*
 * Tests for the menu side: moving between scenes, choosing an arena, customizing the character
 * model and changing match settings. Each test first resets shared state with FightScene.Reset,
 * registers scenes with Host where needed, builds the UI objects inactive with their fields set
 * and then calls the menu methods directly, checking texts, indices, settings and the active
 * scene.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SceneTransitionerMovesBetweenScenesQuitsBelowTheFirstAndEscapeGoesToScene2()
    {
        FightScene.Reset();
        SceneTransitioner transitioner = ScriptableObject.CreateInstance<SceneTransitioner>();
        // Four scenes are registered; each spawns an object named after its index that holds a
        // GoBackToMenuSript using the shared transitioner.
        for (int i = 0; i < 4; i++)
        {
            // The loop index is copied so that each scene callback keeps its own value.
            int index = i;
            Host.Scene(i, () => Build.Inactive("Scene " + index, Vector2.zero).Add<GoBackToMenuSript>("sceneTransitioner", transitioner).gameObject.SetActive(true));
        }

        transitioner.GoToScene(1);
        Host.Frame();
        transitioner.NextScene();
        Host.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        // Only the object of scene 2 remains, so loading a scene removes the previous one's
        // objects.
        Assert.Equal("Scene 2", GameObject.FindGameObjectsWithTag("Untagged").Single().name);
        transitioner.PreviousScene();
        Host.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        transitioner.GoToScene(3);
        Host.Frame();
        // Escape in scene 3 loads scene 2, not the scene before the current one in general.
        Host.Press("escape");
        Host.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        transitioner.GoToScene(0);
        Host.Frame();
        // Going back from scene 0 makes Host.Run return true, and the active scene stays 0.
        transitioner.PreviousScene();
        Assert.True(Host.Run(0.1f));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ArenaSelectorWrapsRoundShowsTheArenaAndLoadsItsScene()
    {
        FightScene.Reset();
        Host.Scene(5, () => { });
        Host.Scene(6, () => { });
        // Two arenas map to scene indices 5 and 6, each with its own name and sprite.
        ArenaSelector selector = Build.Asset<ArenaSelector>("arenas", new[] { 5, 6 }.Select(i => new Arena { sceneIndex = i, arenaName = "Arena " + i, sprite = new Sprite("Sprite " + i) }).ToList());
        GameObject background = Build.Inactive("Background", Vector2.zero);
        SpriteRenderer render = background.Add<SpriteRenderer>();
        TextMeshProUGUI text = background.Add<TextMeshProUGUI>();
        background.Add<ArenaBGScript>("arenaSelector", selector, "arenaText", text);
        background.SetActive(true);
        Host.Frame();
        // On activation the background already shows the first arena's name.
        Assert.Equal("Arena 5", text.text);

        int changes = 0;
        // The handler is attached after setup, so only the three calls below are counted.
        selector.OnArenaChange += index => changes++;
        selector.NextArena();
        Assert.Equal("Arena 6", text.text);
        Assert.Equal("Sprite 6", render.sprite.name);
        // Stepping past the last arena wraps to index 0, and stepping back from 0 wraps to index
        // 1.
        selector.NextArena();
        Assert.Equal(0, selector.CurrentIndex);
        selector.PrevArena();
        Assert.Equal(1, selector.CurrentIndex);
        Assert.Equal(3, changes);

        // Index 1 holds scene 6, which LoadArena makes active.
        selector.LoadArena();
        Host.Frame();
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Builds a model with one child sprite renderer per SpriteType, a category per CategoryID, the
    /// brains Player and HardCoded, and a customizer with two texts: the first shows the current
    /// item, the second the enabled state.
    /// </summary>
    private static (CharacterCustomizer, PlayerSettings, SpriteChanger, TextMeshProUGUI[]) Customizer()
    {
        FightScene.Reset();
        SpriteType[] types = (SpriteType[])Enum.GetValues(typeof(SpriteType));
        GameObject model = Build.Inactive("Model", Vector2.zero);
        SpriteChanger changer = model.Add<SpriteChanger>("spriteDB", FightScene.Sprites(),
            "bodyParts", types.Select(t => Build.Part(t, model.Child(t.ToString(), Vector2.zero).Add<SpriteRenderer>())).ToArray());
        model.SetActive(true);

        CategoryDB categories = Build.Asset<CategoryDB>("categories", ((CategoryID[])Enum.GetValues(typeof(CategoryID)))
            .Select(id => new Category().With("enum", Build.Asset<CategoryEnum>("id", id), "sprite", new Sprite(id.ToString()))).ToArray());
        BrainDB brains = Build.Asset<BrainDB>("brainDatas", new[] { Build.Asset<BrainData>("brainName", "Player"), Build.Asset<BrainData>("brainName", "HardCoded") });
        PlayerSettings settings = ScriptableObject.CreateInstance<PlayerSettings>();
        GameObject ui = Build.Inactive("Customizer", Vector2.zero);
        TextMeshProUGUI[] texts = { ui.Add<TextMeshProUGUI>(), ui.Add<TextMeshProUGUI>() };
        CharacterCustomizer customizer = ui.Add<CharacterCustomizer>("spriteChanger", changer, "categoryDB", categories, "brainDB", brains, "playerSettings", settings,
            "categoryTxt", texts[0], "switchTxt", texts[1], "categoryRenderer", ui.Add<SpriteRenderer>());
        ui.SetActive(true);
        Host.Frame();
        return (customizer, settings, changer, texts);
    }

    private static CategoryEnum Category(CategoryID id)
    {
        return Build.Asset<CategoryEnum>("id", id);
    }

    [Fact]
    public void CharacterCustomizerCyclesEachCategoryAndDressesTheModel()
    {
        (CharacterCustomizer customizer, PlayerSettings settings, SpriteChanger changer, TextMeshProUGUI[] texts) = Customizer();
        Assert.Equal("Player", texts[0].text);
        Assert.Equal("ON", texts[1].text);
        Assert.Equal("Head 0", changer.FindBodyPartSprite(SpriteType.Head).SpriteRenderers[0].sprite.name);

        // With two brains, cycling forward twice goes 0 to 1 and wraps back to 0.
        customizer.CycleItem(1);
        Assert.Equal(1, settings.brainIndex);
        Assert.Equal("HardCoded", texts[0].text);
        customizer.CycleItem(1);
        Assert.Equal(0, settings.brainIndex);

        customizer.SetUICategory(Category(CategoryID.Arms));
        // Cycling the arms back from set 0 wraps to set 1, which also moves the right hand to y =
        // 0.1, turns it by 10 degrees and sets the left hand to set 1.
        customizer.CycleItem(-1);
        Assert.Equal(1, settings.armsSetIndex);
        Assert.Equal("Set 1", texts[0].text);
        SpriteRenderer hand = changer.FindBodyPartSprite(SpriteType.RHand).SpriteRenderers[0];
        Assert.Equal("RHand 1", hand.sprite.name);
        Assert.Equal(0.1f, hand.transform.localPosition.y, 3);
        Assert.Equal(10f, hand.transform.localEulerAngles.z, 3);
        Assert.Equal(1, changer.FindBodyPartSprite(SpriteType.LHand).Index);

        customizer.SetUICategory(Category(CategoryID.Preset));
        // A preset sets every body part to set 1, which the sum check confirms for hat, legs and
        // mouth.
        customizer.CycleItem(1);
        Assert.Equal(1, settings.setIndex);
        Assert.Equal(1, settings.hatSetIndex + settings.legsSetIndex - settings.mouthSetIndex);
        Assert.All(Enum.GetValues(typeof(SpriteType)).Cast<SpriteType>(), t => Assert.Equal(1, changer.FindBodyPartSprite(t).Index));

        customizer.SetUICategory(Category(CategoryID.Hat));
        // The hat stood at 1 after the preset, so cycling forward wraps it to 0.
        customizer.CycleItem(1);
        Assert.Equal(0, settings.hatSetIndex);
        Assert.Equal("Hat 0", changer.FindBodyPartSprite(SpriteType.Hat).SpriteRenderers[0].sprite.name);

        // Random sets stay within the two sets available, and the model follows the stored eye
        // index.
        customizer.RandomizeModel();
        Assert.All(Enum.GetValues(typeof(SpriteType)).Cast<SpriteType>(), t => Assert.InRange(changer.FindBodyPartSprite(t).Index, 0, 1));
        Assert.Equal(settings.eyesSetIndex, changer.FindBodyPartSprite(SpriteType.Eyes).Index);

        // Toggling disables the player and shows OFF.
        customizer.EnableDisable();
        Assert.False(settings.Enabled);
        Assert.Equal("OFF", texts[1].text);
    }

    [Fact]
    public void SpriteDBAndCategoryDBFindTheirEntries()
    {
        SpriteDB sprites = FightScene.Sprites();
        Assert.Equal("Nose 1", sprites.FindSpriteData(1, SpriteType.Nose).sprite[0].name);
        // Set indices 2 and -1 fall outside the two sets and give null.
        Assert.Null(sprites.FindSpriteData(2, SpriteType.Nose));
        Assert.Null(sprites.FindSpriteData(-1, SpriteType.Nose));
        Assert.Equal("LLeg 1", sprites.FindSpriteData(SpriteSetID.Alternative, SpriteType.LLeg).sprite[0].name);
        Assert.Null(sprites.FindSpriteData(Category(CategoryID.Hat), 0));

        CategoryDB categories = Build.Asset<CategoryDB>("categories", new[] { new Category().With("enum", Category(CategoryID.Legs)) });
        Assert.Same(categories.Categories[0], categories.FindCategoryByID(CategoryID.Legs));
        Assert.Null(categories.FindCategoryByID(CategoryID.Hat));
    }

    [Fact]
    public void MatchSettingsChangesTheValuesWithinTheirRangeAndMatchCustomizerShowsThem()
    {
        FightScene.Reset();
        RangedFloatSO lives = Build.Ranged(3f, 1f, 5f);
        BoolSO crates = Build.Asset<BoolSO>("value", true);
        BoolSO powerups = Build.Asset<BoolSO>("value", false);
        MatchSettings settings = ScriptableObject.CreateInstance<MatchSettings>();
        GameObject panel = Build.Inactive("Panel", Vector2.zero);
        TextMeshProUGUI[] texts = Enumerable.Range(0, 5).Select(i => panel.Add<TextMeshProUGUI>()).ToArray();
        panel.Add<MatchCustomizer>("lives", lives, "hp", Build.Ranged(100f, 50f, 200f), "energy", Build.Ranged(80f, 50f, 200f), "enablePU", powerups, "enableCrates", crates,
            "livesGUI", texts[0], "hpGUI", texts[1], "energyGUI", texts[2], "powerupGUI", texts[3], "crateGUI", texts[4]);
        panel.SetActive(true);
        Host.Frame();
        // Powerups are off and show an empty text, crates are on and show X; the panel deactivates
        // itself after filling the texts.
        Assert.Equal(new[] { "3", "100", "80", "", "X" }, texts.Select(t => t.text));
        Assert.False(panel.activeSelf);

        settings.SetCurrentValue(lives);
        settings.SetCurrentTxt(texts[0]);
        // Changes are clamped to the range 1 to 5: 3 + 1 = 4, 4 + 5 = 9 becomes 5, and 5 - 10 = -5
        // becomes 1.
        settings.IncrementDecrement(1f);
        Assert.Equal(4f, lives.value);
        settings.IncrementDecrement(5f);
        Assert.Equal(5f, lives.value);
        settings.IncrementDecrement(-10f);
        Assert.Equal(1f, lives.value);

        // The toggle turns powerups on, and the check box text goes to the current text set above,
        // which is the lives text.
        settings.EnableDisable(powerups);
        Assert.True(powerups.value);
        settings.UpdateCheckBox(powerups);
        Assert.Equal("X", texts[0].text);
        // The same toggle, given the inactive panel, activates it.
        settings.EnableDisable(panel);
        Assert.True(panel.activeSelf);
    }
}
