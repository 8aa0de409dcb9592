using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    [Fact]
    public void PlayerSpawnerSpawnsTheEnabledPlayersFromTheirBrainsAtSuccessiveSpawnPointsDressed()
    {
        FightScene.Reset();
        GameDataSO data = FightScene.Fight(FightScene.Keys());
        Host.Frame();

        PlayerInfo[] players = data.PlayerList.ToArray();
        Assert.Equal(2, players.Length);
        Assert.NotNull(players[0].GetComponent<Player>());
        Assert.NotNull(players[1].GetComponent<HardCoded>());
        Assert.Equal(-4f, players[0].transform.position.x, 2);
        Assert.Equal(4f, players[1].transform.position.x, 2);
        Assert.Equal("Head 0", Head(players[0]).sprite.name);
        Assert.Equal("Head 1", Head(players[1]).sprite.name);
        Assert.Equal(0.1f, Head(players[1]).transform.localPosition.y, 3);
    }

    private static SpriteRenderer Head(PlayerInfo player)
    {
        return player.GetComponent<SpriteChanger>().FindBodyPartSprite(SpriteType.Head).SpriteRenderers[0];
    }

    [Fact]
    public void KeyboardMovesTurnsJumpsAndAttacks()
    {
        Scene.Level();
        GameObject player = Scene.KeyboardFighter(new Vector2(-4f, 0.3f));
        Host.Run(0.5f);

        Scene.Hold("d", 0.5f);
        Assert.True(player.transform.position.x > -3.9f);
        Scene.Hold("a", 0.6f);
        Assert.Equal(-1f, player.transform.localScale.x);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x < 0f);

        Host.Run(1f);
        Scene.Hold("j", 0.1f);
        Assert.True(player.GetComponent<Punch>().CastTime > 0f);
        Assert.True(player.GetComponent<Combat>().IsAttacking);
        Host.Run(1f);
        Scene.Hold("k", 0.1f);
        Assert.True(player.GetComponent<Kick>().CastTime > 0f);
        Host.Run(1f);
        Host.Press("s");
        Host.Frame();
        Assert.True(player.GetComponent<Health>().IsInvulDuck.Value);
        Host.Release("s");

        Host.Run(1f);
        Scene.Hold("w", 0.1f);
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Scene.Hold("j", 0.05f);
        Assert.True(player.GetComponent<AirPunch>().CastTime > 0f);
    }

    [Fact]
    public void PlayerInputBrainDrivesTheFighterThroughCharacterBrain()
    {
        Scene.Level();
        PlayerInputSO input = Build.Asset<PlayerInputSO>("left", "a", "right", "d", "jump", "w", "duck", "s", "punch", "j", "kick", "k", "drop", "q");
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f), go => go.Add<CharacterBrain>("brainData", input));
        Host.Run(0.5f);

        Scene.Hold("a", 0.5f);
        Assert.Equal(-1f, fighter.transform.localScale.x);
        Assert.True(fighter.transform.position.x < -4.1f);
        Scene.Hold("w", 0.1f);
        Assert.True(fighter.GetComponent<Rigidbody2D>().velocity.y > 0f);
    }

    [Fact]
    public void GroundAbilitiesNeedTheGroundAndAirAbilitiesTheAir()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Combat combat = fighter.GetComponent<Combat>();
        MovementV3 movement = fighter.GetComponent<MovementV3>();
        Animator animator = fighter.GetComponent<Animator>();
        Host.Run(0.5f);

        combat.AirPunch();
        combat.AirKick();
        combat.AirDash();
        combat.Stomp();
        Assert.False(animator.GetBool("AirPunch") || animator.GetBool("AirKick") || animator.GetBool("AirDash") || animator.GetBool("Stomp"));

        movement.Jump();
        Host.Frame();
        combat.Punch();
        combat.Duck();
        movement.Roll();
        Assert.False(animator.GetBool("Punch") || animator.GetBool("Roll") || fighter.GetComponent<Health>().IsInvulDuck.Value);
        combat.AirPunch();
        Assert.True(animator.GetBool("AirPunch"));
    }

    [Fact]
    public void PunchBlocksOtherAttacksUntilItsCooldownEnds()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Combat combat = fighter.GetComponent<Combat>();
        CharacterState state = fighter.GetComponent<CharacterState>();
        Punch punch = fighter.GetComponent<Punch>();
        Host.Run(0.5f);

        combat.Punch();
        float castTime = punch.CastTime;
        Host.Frame();
        Assert.False(state.CanAttack.Value || state.CanKick.Value || state.CanRoll.Value || state.CanDuck.Value);
        combat.Punch();
        Assert.Equal(castTime, punch.CastTime);

        Host.Run(0.5f);
        Assert.True(state.CanAttack.Value && state.CanKick.Value);
        combat.Punch();
        Assert.True(punch.CastTime > castTime);
    }

    [Fact]
    public void JumpHasTwoChargesAndTheAirJumpCostsEnergy()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        MovementV3 movement = fighter.GetComponent<MovementV3>();
        Jump jump = fighter.GetComponent<Jump>();
        Energy energy = fighter.GetComponent<Energy>();
        Host.Run(0.5f);

        movement.Jump();
        Assert.Equal(1, jump.CurrentJumpCharges);
        Assert.Equal(100f, energy.CurrentEnergy);
        Host.Run(0.3f);
        movement.Jump();
        Assert.Equal(0, jump.CurrentJumpCharges);
        Assert.Equal(90f, energy.CurrentEnergy);
        Host.Run(0.3f);
        float castTime = jump.CastTime;
        movement.Jump();
        Assert.Equal(castTime, jump.CastTime);
    }

    [Fact]
    public void RollCostsEnergyAndLocksAttacksWhileStompLocksUntilLanding()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        CharacterState state = fighter.GetComponent<CharacterState>();
        Energy energy = fighter.GetComponent<Energy>();
        Host.Run(1f);

        fighter.GetComponent<MovementV3>().Roll();
        Host.Frame();
        Assert.Equal(90f, energy.CurrentEnergy);
        Assert.False(state.CanAttack.Value || state.CanJump.Value);
        Assert.True(fighter.GetComponent<Rigidbody2D>().velocity.x > 0f);

        Host.Run(1.5f);
        fighter.GetComponent<MovementV3>().Jump();
        Host.Run(0.2f);
        fighter.GetComponent<Combat>().Stomp();
        Host.Frame();
        Assert.False(state.CanMove.Value || state.CanAttack.Value);
        Host.Run(1f);
        Assert.True(fighter.GetComponent<Speed>().Grounded);
        Assert.True(state.CanMove.Value && state.CanAttack.Value);
    }

    [Fact]
    public void AnAttackSwingsTheLimbToHitAnotherCharactersHitBoxWithDamageAndKnockbackButTouchDoesNot()
    {
        Scene.Level();
        GameObject attacker = Scene.Fighter(new Vector2(0f, 0.3f));
        GameObject target = Scene.Fighter(new Vector2(1.4f, 0.3f));
        Combat combat = attacker.GetComponent<Combat>();
        Host.Run(0.5f);
        Assert.Equal(100f, target.GetComponent<Health>().CurrentHP);

        combat.Punch();
        Host.Run(0.1f);
        Assert.True(combat.IsAttacking);
        Assert.Equal(100f - combat.Damage, target.GetComponent<Health>().CurrentHP);
        Assert.Equal(100f, attacker.GetComponent<Health>().CurrentHP);
        Assert.True(target.GetComponent<Rigidbody2D>().velocity.x > 0f);
        Host.Run(AttackClips.Swing);
        Assert.False(combat.IsAttacking);
    }

    [Fact]
    public void ALimbFromBelowKnocksTheWeaponOffAndStunsButNotAnInvulnerableTarget()
    {
        Scene.Level();
        GameObject attacker = Scene.Fighter(new Vector2(-5f, 0.3f));
        GameObject target = Scene.Fighter(new Vector2(4f, 0.3f));
        GameObject cannon = Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(4f, 0.3f), Quaternion.identity);
        Host.Run(0.5f);
        Assert.True(target.GetComponent<Combat>().HasWeapon());

        target.GetComponent<Health>().IsInvulPowerUp.ChangeBool(true, 1f, Time.time);
        target.transform.position = new Vector2(-3.6f, 1.3f);
        attacker.GetComponent<Combat>().Punch();
        Host.Run(0.1f);
        Assert.Equal(100f, target.GetComponent<Health>().CurrentHP);
        Assert.True(target.GetComponent<Combat>().HasWeapon());

        Host.Run(0.5f);
        target.GetComponent<Health>().IsInvulPowerUp.ChangeBool(false, 0f, Time.time);
        target.transform.position = new Vector2(-3.6f, 1.3f);
        attacker.GetComponent<Combat>().Punch();
        Host.Run(0.1f);
        Assert.Equal(85f, target.GetComponent<Health>().CurrentHP);
        Assert.False(target.GetComponent<Combat>().HasWeapon());
        Assert.True(target.GetComponent<Animator>().GetBool("Stunned"));
        Assert.False(target.GetComponent<CharacterState>().CanMove.Value);
    }

    [Fact]
    public void AKnockOutRespawnsWithFullHealthAndALifeLessUntilNoLivesAreLeft()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Health health = fighter.GetComponent<Health>();
        Host.Frame();

        health.AddToHP(-500f);
        Assert.Equal(0f, health.CurrentHP);
        Assert.True(health.KO);
        Assert.True(fighter.GetComponent<Animator>().GetBool("KO"));
        health.AddToHP(50f);
        Host.Run(2.1f);
        Assert.False(health.KO);
        Assert.Equal(100f, health.CurrentHP);
        Assert.Equal(2, health.CurrentLives);
        Assert.Equal(0f, fighter.transform.position.x, 2);
        Assert.Equal(3.3f, fighter.transform.position.y, 1);

        bool gameOver = false;
        health.OnGOEvent += () => gameOver = true;
        health.AddToLives(-2);
        health.AddToHP(-100f);
        Assert.True(gameOver);
        Assert.False(fighter.GetComponent<KOManager>().enabled);
    }

    [Fact]
    public void EnergyRegeneratesAfterTheDelayAtTheRate()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Energy energy = fighter.GetComponent<Energy>();
        Host.Run(1f);

        fighter.GetComponent<MovementV3>().Roll();
        Assert.Equal(90f, energy.CurrentEnergy);
        Host.Run(3.9f);
        Assert.Equal(90f, energy.CurrentEnergy);
        Host.Run(0.2f);
        Assert.Equal(100f, energy.CurrentEnergy);
    }

    [Fact]
    public void HealthBarFollowsItsOwnerShowsHealthEnergyAndLivesAndGoesWithIt()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        HealthBar bar = GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<HealthBar>()).Single(b => b != null);
        Host.Run(1f);
        Assert.Null(bar.transform.parent);
        Assert.Equal(fighter.transform.position.x, bar.transform.position.x, 3);
        Assert.Equal(fighter.transform.position.y + 2.2f, bar.transform.position.y, 3);

        fighter.GetComponent<Health>().AddToHP(-50f);
        fighter.GetComponent<MovementV3>().Roll();
        Image health = (Image)Scene.Field(bar, "healthBar");
        Assert.Equal(0.5f, health.fillAmount, 3);
        Assert.Equal(Color.yellow.g, health.color.g, 3);
        Assert.Equal(0.9f, ((Image)Scene.Field(bar, "energyBar")).fillAmount, 3);

        fighter.GetComponent<Health>().AddToLives(-1);
        GameObject lives = (GameObject)Scene.Field(bar, "lives");
        Assert.True(lives.activeSelf);
        Assert.Equal("x2", ((Text)Scene.Field(bar, "livesText")).text);
        Host.Run(2.1f);
        Assert.False(lives.activeSelf);

        Object.Destroy(fighter);
        Host.Frame();
        Assert.True(bar == null);
    }
}
