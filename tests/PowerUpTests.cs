/*
 * Tests the power-up globes and each status effect. A globe placed in the level registers in the
 * game data, gives its effect to the fighter that reaches it and then leaves the list. Effects are
 * also applied straight to a fighter, with their timing checked over simulated time.
 */
using UnityEngine;
using Xunit;

public class PowerUpTests
{
    [Fact]
    public void AGlobeRegistersAndGivesItsRandomEffectToWhoeverTouchesIt()
    {
        Scene.Level();
        StatusEffectSO[] effects = FightScene.StatusEffects();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        GlobeScript globe = Object.Instantiate(FightScene.Globe(Scene.Data, effects[1]), new Vector2(4f, 0.4f), Quaternion.identity).GetComponent<GlobeScript>();
        // Drops the fighter to 50 HP so the heal can be seen. The expected values fit a 30-point
        // heal capped at 100: 50 → 80 here and 85 → 100 later.
        fighter.GetComponent<Health>().AddToHP(-50f);
        Host.Frame();
        Assert.Same(effects[1], globe.RandomItem);
        Assert.Contains(globe, Scene.Data.PowerupList);

        fighter.transform.position = new Vector2(4f, 0.3f);
        Host.Frame();
        Assert.Equal(80f, fighter.GetComponent<Health>().CurrentHP);
        Assert.Empty(Scene.Data.PowerupList);
        Assert.True(globe.PickedUp);

        // This globe is made with the whole effect array, so its chosen effect is only checked to
        // be one of them.
        GlobeScript random = Object.Instantiate(FightScene.Globe(Scene.Data, effects), new Vector2(-4f, 0.4f), Quaternion.identity).GetComponent<GlobeScript>();
        Host.Frame();
        Assert.Contains(random.RandomItem, effects);
    }

    [Fact]
    public void EachStatusEffectActsOnTheCharacter()
    {
        Scene.Level();
        StatusEffectSO[] effects = FightScene.StatusEffects();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Health health = fighter.GetComponent<Health>();
        CharacterState state = fighter.GetComponent<CharacterState>();
        Host.Frame();

        // The expected values fit damage over time: 5 at once (100 → 95), then 10 more within 2.1
        // seconds.
        effects[0].ApplyEffect(fighter.transform);
        Assert.Equal(95f, health.CurrentHP);
        Host.Run(2.1f);
        Assert.Equal(85f, health.CurrentHP);
        effects[1].ApplyEffect(fighter.transform);
        Assert.Equal(100f, health.CurrentHP);
        effects[3].ApplyEffect(fighter.transform);
        Assert.Equal(4, health.CurrentLives);

        effects[4].ApplyEffect(fighter.transform);
        Host.Run(1.9f);
        Assert.False(state.CanMove.Value);
        Host.Run(0.2f);
        Assert.True(state.CanMove.Value);

        effects[5].ApplyEffect(fighter.transform);
        Host.Frame();
        // 37.5 is 1.5 times the base speed of 25, which is expected back after about 3 seconds.
        Assert.Equal(37.5f, fighter.GetComponent<Speed>().BaseSpeed);
        Host.Run(3.1f);
        Assert.Equal(25f, fighter.GetComponent<Speed>().BaseSpeed);

        effects[7].ApplyEffect(fighter.transform);
        Host.Run(1.4f);
        Assert.False(state.CanAttack.Value);
        Host.Run(0.2f);
        Assert.True(state.CanAttack.Value);

        // Upward speed is given first. This effect's hold on movement must last past 0.5 seconds
        // and end within 1.5.
        fighter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 5f);
        effects[6].ApplyEffect(fighter.transform);
        Host.Run(0.5f);
        Assert.False(state.CanMove.Value);
        Host.Run(1f);
        Assert.True(state.CanMove.Value);

        // After this effect, a 30-point hit leaves HP at 100 and the stuns from effects 4 and 7 do
        // not hold. Its invulnerability must be over within 3 seconds.
        effects[2].ApplyEffect(fighter.transform);
        health.AddToHP(-30f);
        effects[4].ApplyEffect(fighter.transform);
        effects[7].ApplyEffect(fighter.transform);
        Host.Frame();
        Assert.Equal(100f, health.CurrentHP);
        Assert.True(state.CanMove.Value && state.CanAttack.Value);
        Host.Run(3f);
        Assert.False(health.IsInvulPowerUp.Value);
    }
}
