/*
 * Tests the sensing code: the gene-driven bot's three strategies, the danger sense that reacts to
 * attackers and projectiles, and the vision components that list players, weapons and power-ups by
 * tag or through their colliders.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SenseTests
{
    [Fact]
    public void RandsmartPlaysTheStrategyItsGenesFavour()
    {
        foreach (int strategy in new[] { 0, 1, 2 })
        {
            // The level is rebuilt for each strategy, so fighters from one pass don't carry into
            // the next.
            Scene.Level();
            GameObject enemy = Scene.Fighter(new Vector2(-2.5f, 0.3f));
            // Exactly one gene is 1. As the assertions below check, strategy 0 attacks the enemy,
            // 1 keeps away from it and 2 takes the weapon.
            float[] genes = new float[3];
            genes[strategy] = 1f;
            GameObject bot = Scene.Fighter(new Vector2(-5.5f, 0.3f), go => go.Add<Randsmart>());
            bot.GetComponent<Randsmart>().SetBehavior(genes);
            if (strategy == 2)
            {
                // The cannon sits at x -7, 1.5 units to the bot's left, on the side away from the
                // enemy.
                Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(-7f, 0.2f), Quaternion.identity);
            }
            Host.Run(3f);

            if (strategy == 0)
            {
                Assert.True(enemy.GetComponent<Health>().CurrentHP < 100f);
                Assert.True(bot.GetComponent<Punch>().CastTime > 0f || bot.GetComponent<Kick>().CastTime > 0f);
            }
            else if (strategy == 1)
            {
                // Keeping away means ending left of the start at -5.5 but not past -8, with scale
                // x of 1 and the enemy unhurt.
                Assert.True(bot.transform.position.x < -5.6f && bot.transform.position.x > -8f);
                Assert.Equal(1f, bot.transform.localScale.x);
                Assert.Equal(100f, enemy.GetComponent<Health>().CurrentHP);
            }
            else
            {
                Assert.True(bot.GetComponent<Combat>().HasWeapon());
            }
        }
    }

    [Fact]
    public void SenseFeelsProjectilesAndAttackersFacingItInRange()
    {
        Scene.Level();
        GameObject attacker = Scene.Fighter(new Vector2(-6f, 0.3f));
        Sense sense = Scene.Fighter(new Vector2(-4.35f, 0.3f)).GetComponent<Sense>();
        Host.Frame();
        Assert.False(sense.InDanger);

        // Danger appears only once the attacker signals an attack. Turning the attacker clears it
        // on the next frame.
        attacker.GetComponent<Combat>().SignalAttackStart();
        Host.Frame();
        Assert.True(sense.InDanger);

        attacker.GetComponent<MovementV3>().Turn();
        Host.Frame();
        Assert.False(sense.InDanger);

        // The ball is built inactive with the Projectile tag on the items layer, so its trigger
        // collider is added before it activates. It is sensed although the attacker now faces
        // away.
        GameObject ball = Build.Inactive("Ball", new Vector2(-2f, 0.3f), "Projectile", FightScene.Items);
        ball.Add<CircleCollider2D>("radiusValue", 0.25f, "isTriggerValue", true);
        ball.SetActive(true);
        Host.Frame();
        Assert.True(sense.InDanger);
    }

    [Fact]
    public void VisionOCListsPlayersWeaponsAndPowerupsByTag()
    {
        Scene.Level();
        Scene.Fighter(new Vector2(-4f, 0.3f));
        Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(4f, 0.2f), Quaternion.identity);
        Object.Instantiate(FightScene.Globe(Scene.Data, FightScene.StatusEffects()), new Vector2(6f, 0.4f), Quaternion.identity);
        // Sight is built again after the cannon and globe exist, and each list must then hold
        // exactly one entry.
        FightScene.Sight();
        Host.Run(0.2f);

        Assert.Equal("HitBox", Assert.Single(VisionOC.GetPlayerList()).tag);
        Assert.Equal("Cannon(Clone)", Assert.Single(VisionOC.GetWeaponList()).name);
        Assert.Equal("Globe(Clone)", Assert.Single(VisionOC.GetPowerupList()).name);
    }

    [Fact]
    public void VisionTWatchesCharactersInItsRadiusThroughItsChildColliderAndRefreshes()
    {
        Scene.Level();
        // Radius 4 and a mask of the character layer only. The other fighter, 3 units away, is
        // watched. Moved to x 5, 11 units away, it leaves the list within one frame.
        GameObject watcher = Scene.Fighter(new Vector2(-6f, 0.3f), go => go.Add<VisionT>("visionRadius", 4f, "layerMask", (LayerMask)(1 << FightScene.Characters)));
        GameObject other = Scene.Fighter(new Vector2(-3f, 0.3f));
        VisionT vision = watcher.GetComponent<VisionT>();
        Host.Run(0.1f);
        Assert.Equal(new List<Object> { other.transform }, vision.WatchList);

        Host.Run(1.5f);
        Assert.Contains(other.transform, vision.WatchList);

        other.transform.position = new Vector2(5f, 0.3f);
        Host.Frame();
        Assert.Empty(vision.WatchList);
    }

    [Fact]
    public void VisionTOmniSortsWhatItsColliderTouchesAndRefreshes()
    {
        Scene.Level();
        GameObject eye = Build.Inactive("Omni", new Vector2(0f, 4f));
        // A 20-unit trigger at (0, 4) reaches both the fighter and the cannon. With a refresh rate
        // of 0.5, one second allows a refresh that drops the destroyed fighter while the cannon
        // stays.
        eye.Add<VisionTOmni>("vision", eye.Add<CircleCollider2D>("radiusValue", 20f, "isTriggerValue", true), "refreshRate", 0.5f);
        eye.SetActive(true);
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(4f, 0.2f), Quaternion.identity);
        Host.Run(0.1f);
        Assert.Single(VisionTOmni.GetPlayerList());
        Assert.Single(VisionTOmni.GetWeaponList());
        Assert.Empty(VisionTOmni.GetPowerUpList());

        Object.Destroy(fighter);
        Host.Run(1f);
        Assert.Empty(VisionTOmni.GetPlayerList());
        Assert.Single(VisionTOmni.GetWeaponList());
    }
}
