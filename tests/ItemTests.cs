/*
 * Tests for the fighting-level objects: the safe-zone knockout, the one-way platform, weapon
 * crates and their spawner, dropping and picking up weapons with their charges, the cannon's shot
 * and the bear trap. Each test builds a level with fighters, runs simulated time through Host and
 * checks health, combat state, animator flags and the shared weapon and crate lists. Destroyed
 * Unity objects are detected by comparing with null, which Unity's equality reports as true once
 * an object is destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    [Fact]
    public void LeavingTheSafeZoneKnocksOutWhileLivesLastElseDestroys()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Health health = fighter.GetComponent<Health>();
        Host.Frame();

        // x = -20 is outside the safe zone; a fighter with lives left is knocked out with 0 HP
        // instead of being removed.
        fighter.transform.position = new Vector2(-20f, 0.3f);
        Host.Frame();
        Assert.True(health.KO);
        Assert.Equal(0f, health.CurrentHP);

        // After 2.1 seconds the knockout has ended.
        Host.Run(2.1f);
        Assert.False(health.KO);
        // Removing nine lives leaves none, so leaving the zone again must destroy the fighter.
        health.AddToLives(-9);
        fighter.transform.position = new Vector2(-20f, 0.3f);
        Host.Frame();
        Assert.True(fighter == null);
    }

    [Fact]
    public void OneWayPlatformLetsACharacterJumpThroughFromBelowAndLandOnIt()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(0f, 0.3f));
        Collider2D platform = GameObject.FindGameObjectsWithTag("Platform")[0].GetComponent<Collider2D>();
        Host.Frame();
        // A fighter standing below the platform starts with collisions against it ignored.
        Assert.True(Physics2D.GetIgnoreCollision(platform, fighter.GetComponent<Collider2D>()));

        // An upward velocity of 9 lifts the fighter through the platform; two seconds later
        // collisions are restored and it rests on top at y = 3.3.
        fighter.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 9f);
        Host.Run(2f);
        Assert.False(Physics2D.GetIgnoreCollision(platform, fighter.GetComponent<Collider2D>()));
        Assert.Equal(3.3f, fighter.transform.position.y, 2);
    }

    [Fact]
    public void SpawnedCrateArmsTheCharacterThatTouchesItWithAWeaponFromItsList()
    {
        Scene.Level();
        GameObject cannon = FightScene.Cannon(Scene.Data);
        BoolSO on = Build.Asset<BoolSO>("value", false);
        // The spawner is switched by the BoolSO, which starts false, so 1.5 seconds pass with no
        // crate.
        FightScene.Spawner(FightScene.Crate(Scene.Data, cannon), on, 1f);
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        Host.Run(1.5f);
        Assert.Empty(Scene.Data.CrateList);

        on.value = true;
        // Half a second after switching on, exactly one crate exists, holding the cannon and
        // placed between x = -6 and 6; switching off stops further crates.
        Host.Run(0.5f);
        CrateScript crate = Assert.Single(Scene.Data.CrateList);
        Assert.Same(cannon.GetComponent<Weapon>(), crate.WeaponInside);
        Assert.InRange(crate.transform.position.x, -6f, 6f);
        on.value = false;

        // Touching the crate arms the fighter with the cannon, raising attack range to 6, empties
        // the crate list and marks the crate picked up; it is gone 3.1 seconds later.
        fighter.transform.position = crate.transform.position;
        Host.Frame();
        Combat combat = fighter.GetComponent<Combat>();
        Assert.True(combat.HasWeapon());
        Assert.Equal("Cannon", combat.GetWeaponData().name);
        Assert.Equal(6f, combat.AttackRange);
        Assert.Empty(Scene.Data.CrateList);
        Assert.True(crate.PickedUp);
        Host.Run(3.1f);
        Assert.True(crate == null);
    }

    [Fact]
    public void AnUntouchedCrateExpires()
    {
        Scene.Level();
        GameObject crate = Object.Instantiate(FightScene.Crate(Scene.Data, FightScene.Cannon(Scene.Data)), new Vector2(5f, 0.3f), Quaternion.identity);
        // An untouched crate sets its Expired flag by 7.1 seconds and is destroyed within five
        // more.
        Host.Run(7.1f);
        Assert.True(crate.GetComponent<Animator>().GetBool("Expired"));
        Host.Run(5f);
        Assert.True(crate == null);
    }

    [Fact]
    public void AWeaponIsDroppedPickedAgainByAnotherWithItsChargesAndDestroyedWhenEmpty()
    {
        Scene.Level();
        GameObject first = Scene.Fighter(new Vector2(-4f, 0.3f));
        GameObject second = Scene.Fighter(new Vector2(4f, 0.3f));
        Weapon cannon = Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(-6f, 0.2f), Quaternion.identity).GetComponent<Weapon>();
        // Creating the weapon adds it to the shared weapon list; being picked up takes it out
        // again.
        Assert.Contains(cannon, Scene.Data.WeaponList);

        first.transform.position = new Vector2(-6f, 0.3f);
        Host.Frame();
        Combat combat = first.GetComponent<Combat>();
        Assert.True(combat.HasWeapon());
        Assert.DoesNotContain(cannon, Scene.Data.WeaponList);
        // Holding the cannon swaps the fighter's animator controller for CannonOverride.
        Assert.Equal("CannonOverride", first.GetComponent<Animator>().runtimeAnimatorController.name);

        // One punch spends a charge before the drop, so the weapon carries its remaining charges
        // to the next holder.
        combat.Punch();
        Host.Run(0.6f);
        combat.DropWeapon();
        Host.Run(0.8f);
        // Once dropped, range returns to 1.6, the Fighter controller is back, the weapon rejoins
        // the list and falls to y = 0.2.
        Assert.False(combat.HasWeapon());
        Assert.Equal(1.6f, combat.AttackRange);
        Assert.Equal("Fighter", first.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Contains(cannon, Scene.Data.WeaponList);
        Assert.Equal(0.2f, cannon.transform.position.y, 1);

        first.transform.position = new Vector2(6f, 0.3f);
        second.transform.position = cannon.transform.position;
        Host.Frame();
        Combat combat2 = second.GetComponent<Combat>();
        Assert.True(combat2.HasWeapon());
        Assert.Equal(2f, combat2.GetWeaponCharges());
        // Two more punches spend the last two charges, which sets the weapon's DestroyObject flag.
        for (int i = 0; i < 2; i++)
        {
            combat2.Punch();
            Host.Run(0.6f);
        }
        Assert.Equal(0f, combat2.GetWeaponCharges());
        Animator weaponAnimator = cannon.GetComponent<Animator>();
        Assert.True(weaponAnimator.GetBool("DestroyObject"));

        // The state behaviour's enter step is called directly on the weapon's animator to carry
        // out the destruction.
        ScriptableObject.CreateInstance<AnimWeaponDestroy>().OnStateEnter(weaponAnimator, new AnimatorStateInfo(0.5f), 0);
        Host.Run(0.6f);
        Assert.True(cannon == null);
        Assert.False(combat2.HasWeapon());
    }

    [Fact]
    public void CannonFiresABallThatHurtsAnotherCharacterButNotItsOwner()
    {
        Scene.Level();
        GameObject shooter = Scene.Fighter(new Vector2(-5f, 0.3f));
        GameObject target = Scene.Fighter(new Vector2(-1f, 0.3f));
        // The cannon is placed on the shooter, who picks it up within the second.
        Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(-5f, 0.3f), Quaternion.identity);
        Host.Run(1f);
        Combat combat = shooter.GetComponent<Combat>();
        Assert.True(combat.HasWeapon());

        // Firing spends one charge at once and plays the Boom clip on the shooter's only audio
        // source.
        combat.Punch();
        Assert.Equal(2f, combat.GetWeaponCharges());
        Assert.Equal("Boom", Assert.Single(shooter.GetComponentsInChildren<AudioSource>()).Played.Single().name);
        Host.Frame();
        Assert.True(combat.IsAttacking);
        // A second punch while the attack is still running spends no charge.
        combat.Punch();
        Assert.Equal(2f, combat.GetWeaponCharges());

        Host.Run(0.5f);
        // Half a second later the ball has hit the other fighter for 20, left the shooter at 100
        // and stunned the target; no projectile remains and the attack has ended.
        Assert.Equal(100f, shooter.GetComponent<Health>().CurrentHP);
        Assert.Equal(80f, target.GetComponent<Health>().CurrentHP);
        Assert.False(target.GetComponent<CharacterState>().CanMove.Value);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Projectile"));
        Assert.False(combat.IsAttacking);
    }

    [Fact]
    public void BearTrapLaysAChargeThatArmsThenSpringsOnACharacter()
    {
        Scene.Level();
        GameObject trapper = Scene.Fighter(new Vector2(-5f, 0.3f));
        Object.Instantiate(FightScene.BearTrap(Scene.Data), new Vector2(-5f, 0.3f), Quaternion.identity);
        Host.Run(1f);
        // The trapper's punch lays a TrapCharge, found here among untagged objects; it has not
        // hurt the trapper yet.
        trapper.GetComponent<Combat>().Punch();
        Host.Frame();
        TrapCharge charge = GameObject.FindGameObjectsWithTag("Untagged").Select(go => go.GetComponent<TrapCharge>()).Single(c => c != null);
        Assert.Equal(100f, trapper.GetComponent<Health>().CurrentHP);

        // Standing on the charge for a second lets it arm and spring: 25 damage, no movement, and
        // the charge is destroyed.
        Host.Run(1f);
        Assert.Equal(75f, trapper.GetComponent<Health>().CurrentHP);
        Assert.False(trapper.GetComponent<CharacterState>().CanMove.Value);
        Assert.True(charge == null);
    }
}
