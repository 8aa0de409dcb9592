/*
 * Tests the utility AI. An agent holds a target selector and an action selector of ranked
 * decisions, and each decision scores its considerations from the agent, a blackboard and the game
 * data. The tests cover whole-agent behaviour over time, single considerations and their curves,
 * the scoring of several considerations together, and the older UtilityAgent with turn and
 * targeted-attack decisions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Every consideration built here uses a linear curve with exponent 1. Extra fields are set
    /// first, then slope and y offset.
    /// </summary>
    private static T Linear<T>(float slope = 1f, float yOffset = 0f, params object[] fields) where T : ScriptableObject
    {
        return Build.Asset<T>(fields).With("curveType", CurveType.Linear, "slope", slope, "exp", 1f, "yOffset", yOffset);
    }

    private static GameObject Agent(Vector2 position)
    {
        // Targets: picking an enemy at rank 1 against taking a weapon, a crate or the heal
        // power-up at rank 2. The agent's own weapon ammo uses slope -1 and offset 1, so its score
        // falls as that value rises.
        DecisionSelector2 targets = Build.Asset<DecisionSelector2>("decisions", new List<Decision2>
        {
            Build.Asset<PickEnemyDecision2>("rank", 1, "enemyConsiderations", new List<PlayerConsideration> { Linear<HealthConsideration2>() }),
            Build.Asset<TakeWeaponDecision2>("rank", 2, "selfConsiderations", new List<PlayerConsideration> { Linear<CurrentWeaponAmmoConsideration>(-1f, 1f) },
                "weaponConsiderations", new List<WeaponConsideration> { Linear<WeaponAmmoConsideration>() }),
            Build.Asset<TakeCrateDecision>("rank", 2, "weaponConsiderations", new List<WeaponConsideration> { Linear<WeaponTierConsideration>(1f, 0f, "maxRange", 3f) }),
            Build.Asset<TakePowerupDecision2>("rank", 2, "powerupName", "heal", "powerupConsiderations", new List<PowerupConsideration> { Linear<PowerupTierConsideration2>(1f, 0f, "maxTier", 3f) })
        });
        // Actions, all at rank 1: a targeted punch, a plain punch, and doing nothing, which scores
        // from a constant 0.5.
        DecisionSelector2 actions = Build.Asset<DecisionSelector2>("decisions", new List<Decision2>
        {
            Build.Asset<TargetedPunchDecision>("rank", 1, "enemyConsiderations", new List<PlayerConsideration> { Linear<PlayerInRangeConsideration>() }),
            Build.Asset<PunchDecision2>("rank", 1, "selfConsiderations", new List<PlayerConsideration> { Linear<CanAttackConsideration>() },
                "enemyConsiderations", new List<PlayerConsideration> { Linear<PlayerInRangeConsideration>() }),
            Build.Asset<DoNothingDecision2>("rank", 1, "monoConsiderations", new List<MonoConsideration> { Linear<ConstantConsideration2>(1f, 0f, "value", 0.5f) })
        });
        return Scene.Fighter(position, go => go.Add<UtilityAgent2>("gameData", Scene.Data, "targetSelector", targets, "actionSelector", actions));
    }

    [Fact]
    public void UtilityAgent2PicksTheEnemyFollowsItAndPunchesInRange()
    {
        Scene.Level();
        // The enemy is 4 units to the agent's right. Within 3 seconds the agent must pass x -5.5,
        // punch and hurt it.
        GameObject enemy = Scene.Fighter(new Vector2(-3f, 0.3f));
        GameObject agent = Agent(new Vector2(-7f, 0.3f));
        Host.Run(3f);

        Assert.True(agent.transform.position.x > -5.5f);
        Assert.True(agent.GetComponent<Punch>().CastTime > 0f);
        Assert.True(enemy.GetComponent<Health>().CurrentHP < 100f);
    }

    [Fact]
    public void UtilityAgent2TakesAWeaponWhenItScoresHigherThanTheEnemy()
    {
        Scene.Level();
        // The enemy is 12 units away at x 5 and a cannon 3 units away at x -4, and the agent must
        // hold a weapon within 2 seconds.
        Scene.Fighter(new Vector2(5f, 0.3f));
        GameObject agent = Agent(new Vector2(-7f, 0.3f));
        Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(-4f, 0.2f), Quaternion.identity);
        Host.Run(2f);

        Assert.True(agent.GetComponent<Combat>().HasWeapon());
    }

    [Fact]
    public void UtilityAgent2DucksWhenAnAttackerFacesItInRange()
    {
        Scene.Level();
        // The attacker is 1.65 units from the agent, the same spacing at which Sense reported
        // danger.
        GameObject attacker = Scene.Fighter(new Vector2(-6f, 0.3f));
        GameObject agent = Agent(new Vector2(-4.35f, 0.3f));
        Host.Frame();

        attacker.GetComponent<Combat>().SignalAttackStart();
        Host.Frame();
        // A signalled attack from a facing attacker in range should make the agent duck, shown by
        // duck invulnerability.
        Assert.True(agent.GetComponent<Health>().IsInvulDuck.Value);
    }

    [Fact]
    public void CrateAndPowerupDecisionsScoreTheBestItemAndFollowIt()
    {
        Scene.Level();
        GameObject agent = Agent(new Vector2(-7f, 0.3f));
        StatusEffectSO[] effects = FightScene.StatusEffects();
        // Globes with effects 0 and 2, and a crate holding a bear trap.
        GameObject weak = Object.Instantiate(FightScene.Globe(Scene.Data, effects[0]), new Vector2(-4f, 0.4f), Quaternion.identity);
        GameObject strong = Object.Instantiate(FightScene.Globe(Scene.Data, effects[2]), new Vector2(4f, 0.4f), Quaternion.identity);
        GameObject crate = Object.Instantiate(FightScene.Crate(Scene.Data, FightScene.BearTrap(Scene.Data)), new Vector2(6f, 0.4f), Quaternion.identity);
        Host.Frame();

        BlackBoard blackBoard = new BlackBoard();
        UtilityAgent2 utility = agent.GetComponent<UtilityAgent2>();
        // "globe" is the blackboard key the chosen power-up is written under, as the Read below
        // shows.
        TakePowerupDecision2 powerup = Build.Asset<TakePowerupDecision2>("rank", 2, "powerupName", "globe",
            "powerupConsiderations", new List<PowerupConsideration> { Linear<PowerupTierConsideration2>(1f, 0f, "maxTier", 3f) });
        // The score of 2 fits rank 2 times a consideration score of 1 for the globe with effect 2.
        Assert.Equal(2f, powerup.ScoreDecision(utility, blackBoard), 3);
        Assert.Same(strong.transform, blackBoard.Read<Transform>("globe"));
        powerup.Execute(utility, blackBoard);
        Assert.Same(strong.transform, blackBoard.Read<Transform>("targetToFollow"));

        // At rank 1 the crate's expected score is 4/9. Executing it makes the crate the follow
        // target in place of the globe.
        TakeCrateDecision take = Build.Asset<TakeCrateDecision>("rank", 1, "weaponConsiderations", new List<WeaponConsideration> { Linear<WeaponTierConsideration>(1f, 0f, "maxRange", 3f) });
        Assert.Equal(4f / 9f, take.ScoreDecision(utility, blackBoard), 3);
        take.Execute(utility, blackBoard);
        Assert.Same(crate.transform, blackBoard.Read<Transform>("targetToFollow"));
        Assert.NotSame(weak.transform, blackBoard.Read<Transform>("targetToFollow"));
    }

    [Fact]
    public void ConsiderationCurvesAndCompensation()
    {
        Scene.Level();
        UtilityAgent2 agent = Agent(new Vector2(-7f, 0.3f)).GetComponent<UtilityAgent2>();
        Host.Frame();
        BlackBoard blackBoard = new BlackBoard();
        PlayerInfo self = agent.Self;
        // 50 of the full 100 HP gives a health input of 0.5.
        self.Health.AddToHP(-50f);

        // Linear scores: 1 × 0.5 = 0.5, 0.5 × 0.5 = 0.25, and 4 × 0.5 = 2, which is clamped to 1.
        Assert.Equal(0.5f, Linear<HealthConsideration2>().ScoreConsideration(agent, blackBoard, self), 3);
        Assert.Equal(0.25f, Linear<HealthConsideration2>(0.5f).ScoreConsideration(agent, blackBoard, self), 3);
        Assert.Equal(1f, Linear<HealthConsideration2>(4f).ScoreConsideration(agent, blackBoard, self), 3);
        // Sine: 0.5 × sin(0.5) + 0.2 ≈ 0.44.
        Assert.Equal(0.5f * Mathf.Sin(0.5f) + 0.2f, Build.Asset<HealthConsideration2>().With("curveType", CurveType.Sine, "slope", 0.5f, "exp", 1f, "yOffset", 0.2f)
            .ScoreConsideration(agent, blackBoard, self), 3);
        // The input 0.5 equals the x offset, so the standard logistic's exponent is 0 and the
        // result 1/(1 + 1) = 0.5.
        float logistic = Build.Asset<HealthConsideration2>().With("curveType", CurveType.Logistic, "slope", 0.001f, "exp", 1f, "xOffset", 0.5f)
            .ScoreConsideration(agent, blackBoard, self);
        Assert.Equal(0.5f, logistic, 3);

        DoNothingDecision2 twoHalves = Build.Asset<DoNothingDecision2>("rank", 1, "monoConsiderations", new List<MonoConsideration>
            { Linear<ConstantConsideration2>(1f, 0f, "value", 0.5f), Linear<ConstantConsideration2>(1f, 0f, "value", 0.5f) });
        // Each of the two 0.5 scores is lifted to 0.625 before they are multiplied, giving
        // 0.390625, times rank 1.
        Assert.Equal(0.625f * 0.625f, twoHalves.ScoreDecision(agent, blackBoard), 4);
    }

    [Fact]
    public void DecisionSelector2ExecutesTheHighestScoringDecision()
    {
        Scene.Level();
        GameObject enemy = Scene.Fighter(new Vector2(5f, 0.3f));
        UtilityAgent2 agent = Agent(new Vector2(-7f, 0.3f)).GetComponent<UtilityAgent2>();
        Host.Frame();

        // At rank 0 PickEnemy scores 0, doing nothing (0.5) wins, and no follow target is written.
        // At rank 1 the full-health enemy scores 1 and becomes targetToFollow.
        foreach (int rank in new[] { 0, 1 })
        {
            BlackBoard blackBoard = new BlackBoard();
            Build.Asset<DecisionSelector2>("decisions", new List<Decision2>
            {
                Build.Asset<DoNothingDecision2>("rank", 1, "monoConsiderations", new List<MonoConsideration> { Linear<ConstantConsideration2>(1f, 0f, "value", 0.5f) }),
                Build.Asset<PickEnemyDecision2>("rank", rank, "enemyConsiderations", new List<PlayerConsideration> { Linear<HealthConsideration2>() })
            }).SelectDecision(agent, blackBoard);
            Assert.Equal(rank == 1 ? enemy.transform : null, blackBoard.Read<Transform>("targetToFollow"));
        }
    }

    [Fact]
    public void UtilityAgentTurnsWhenTurnDecisionWinsAndAttacksOnlyATarget()
    {
        Scene.Level();
        // The older selectors: turning at rank 1, and a targeted attack at rank 2.
        DecisionSelector targets = Build.Asset<DecisionSelector>("decisions", new List<Decision> { Build.Asset<TurnDecision>("rank", 1) });
        DecisionSelector actions = Build.Asset<DecisionSelector>("decisions", new List<Decision> { Build.Asset<TargetedAttackDecision>("rank", 2) });
        GameObject agent = Scene.Fighter(new Vector2(-5f, 0.3f), go => go.Add<UtilityAgent>("gameData", Scene.Data, "targetSelector", targets, "actionSelector", actions));
        // By 0.12 seconds the agent has turned to scale x -1 without punching, and by 0.22 it has
        // turned back.
        Host.Run(0.12f);
        Assert.Equal(-1f, agent.transform.localScale.x);
        Assert.Equal(0f, agent.GetComponent<Punch>().CastTime);
        Host.Run(0.1f);
        Assert.Equal(1f, agent.transform.localScale.x);

        BlackBoard blackBoard = new BlackBoard();
        TargetedAttackDecision attack = Build.Asset<TargetedAttackDecision>("rank", 2);
        // With no targetToFollow the attack scores 0. Once a target is written it scores its rank,
        // 2.
        Assert.Equal(0f, attack.ScoreDecision(agent.GetComponent<UtilityAgent>(), blackBoard));
        blackBoard.Write("targetToFollow", Scene.Fighter(new Vector2(-7f, 0.3f)).transform);
        Assert.Equal(2f, attack.ScoreDecision(agent.GetComponent<UtilityAgent>(), blackBoard));
        Host.Run(1f);
        attack.Execute(agent.GetComponent<UtilityAgent>(), blackBoard);
        Assert.True(agent.GetComponent<Animator>().GetBool("Punch"));
        Assert.True(blackBoard.Read<bool>("stopFollowing"));
    }
}
