using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BrainTests
{
    private static DummySO Dummy(int senseLayer)
    {
        return Build.Asset<DummySO>("actionDelay", 0.1f, "follower", Build.Asset<NodeFollowerSO>("grid", Scene.Grid),
            "sense", Build.Asset<SenseSO>("radius", 2.5f, "layerMask", (LayerMask)(1 << senseLayer)));
    }

    [Fact]
    public void DummyBrainClosesOnTheEnemyAndPunches()
    {
        Scene.Level();
        GameObject enemy = Scene.Fighter(new Vector2(-3f, 0.3f));
        GameObject dummy = Scene.Fighter(new Vector2(-7f, 0.3f), go => go.Add<CharacterBrain>("brainData", Dummy(FightScene.Items)));
        Host.Run(3f);

        Assert.True(dummy.transform.position.x > -4f);
        Assert.True(dummy.GetComponent<Punch>().CastTime > 0f);
        Assert.True(enemy.GetComponent<Health>().CurrentHP < 100f);
        Assert.Same(enemy.transform, dummy.GetComponent<CharacterBrain>().Remember<Collider2D>("enemy").transform.root);
    }

    [Fact]
    public void DummyBrainDodgesWhenItsSenseFeelsDanger()
    {
        Scene.Level();
        GameObject enemy = Scene.Fighter(new Vector2(-3f, 0.3f));
        GameObject dummy = Scene.Fighter(new Vector2(-5f, 0.3f), go => go.Add<CharacterBrain>("brainData", Dummy(FightScene.Characters)));
        Animator animator = dummy.GetComponent<Animator>();
        Host.Run(1.2f);

        Assert.True(dummy.GetComponent<CharacterBrain>().Remember<bool>("danger"));
        Assert.True(animator.GetBool("Duck") || animator.GetBool("Roll") || animator.GetBool("Jump"));
    }

    [Fact]
    public void RandumbBrainActsAtRandomAndGoesToPositions()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-5f, 0.3f), go => go.Add<CharacterBrain>("brainData", Build.Asset<RandumbSO>("actionDelay", 0.2f)));
        Host.Run(6f);
        Animator animator = fighter.GetComponent<Animator>();
        Assert.Contains(new[] { "Jump", "Roll", "Punch", "Kick", "AirDash", "AirPunch", "AirKick", "Stomp" }, animator.GetBool);

        GameObject walker = Scene.Fighter(new Vector2(5f, 0.3f));
        Host.Frame();
        AIActions.GoToPosition(walker.GetComponent<MovementV3>(), new Vector2(-5f, 0.3f));
        Host.Run(1f);
        Assert.True(walker.transform.position.x < 4f);
        Assert.Equal(-1f, walker.transform.localScale.x);

        // A new goal replaces the one still being walked to; a goal at another height ends once its x is reached.
        float x = walker.transform.position.x;
        AIActions.GoToPosition(walker.GetComponent<MovementV3>(), new Vector2(x + 2f, 3f));
        Host.Run(2f);
        Assert.True(walker.transform.position.x > x + 1.5f);
        walker.transform.position = new Vector2(x - 2f, 0.3f);
        Host.Run(1f);
        Assert.True(walker.transform.position.x < x - 1.5f);
    }

    [Fact]
    public void CharacterBrainMemorizesRemembersAndForgets()
    {
        Scene.Level();
        CharacterBrain brain = Scene.Fighter(new Vector2(-5f, 0.3f), go => go.Add<CharacterBrain>()).GetComponent<CharacterBrain>();
        Host.Frame();

        Assert.Equal(0f, brain.Remember<float>("lastTime"));
        brain.Memorize<float>("lastTime", 2.5f);
        Assert.Equal(2.5f, brain.Remember<float>("lastTime"));
        brain.Forget<float>("lastTime");
        Assert.Equal(0f, brain.Remember<float>("lastTime"));
    }

    [Fact]
    public void HardCodedBotGoesForAWeaponWhileUnarmedThenAttacksTheEnemy()
    {
        Scene.Level();
        GameObject enemy = Scene.Fighter(new Vector2(5f, 0.3f));
        GameObject bot = Scene.Fighter(new Vector2(-6f, 0.3f), go => go.Add<HardCoded>());
        Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(-3f, 0.2f), Quaternion.identity);
        Host.Run(3f);
        Assert.True(bot.GetComponent<Combat>().HasWeapon());

        bot.GetComponent<Combat>().DropWeapon();
        Object.Destroy(GameObject.FindGameObjectsWithTag("Weapon")[0]);
        Host.Run(5f);
        Assert.True(enemy.GetComponent<Health>().CurrentHP < 100f);
        Assert.True(bot.GetComponent<Punch>().CastTime > 0f || bot.GetComponent<Kick>().CastTime > 0f);
    }

    [Fact]
    public void HardCodedBotDucksWhenAnAttackerFacesItInRange()
    {
        Scene.Level();
        GameObject attacker = Scene.Fighter(new Vector2(-6f, 0.3f));
        GameObject bot = Scene.Fighter(new Vector2(-4.35f, 0.3f), go => go.Add<HardCoded>());
        Host.Frame();

        attacker.GetComponent<Combat>().SignalAttackStart();
        Host.Frame();
        Assert.True(bot.GetComponent<Sense>().InDanger);
        Assert.True(bot.GetComponent<Health>().IsInvulDuck.Value);
    }
}
