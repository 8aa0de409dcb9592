/*
 * Builds a complete two-fighter fight by hand from the game's own components, setting each
 * object's serialized fields before its Awake runs. Scene objects are created inactive by
 * Build.Inactive. They are given components whose fields Build.With fills by name, and only then
 * activated. Prefab-like objects come from Host.Prefab and are handed to spawners or the brain
 * database. Reset registers the layer names that TrapCharge and Weapon look up with
 * LayerMask.NameToLayer, and Fight then wires level, grid, vision, item spawners and the
 * PlayerSpawner together around one shared GameDataSO.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builds the fight scene from the game's own classes, doing what the scene file and the prefabs do in Unity:
// objects, their components and serialized fields, set before Awake runs.
public static class FightScene
{
    /// <summary>
    /// Each layer is used both as an object's layer and as a mask bit 1 &lt;&lt; layer, so
    /// Characters is mask value 256, Obstacles 512 and Items 2048.
    /// </summary>
    public const int Characters = 8;
    public const int Obstacles = 9;
    public const int Vision = 10;
    public const int Items = 11;

    // Resets the engine stand-in and registers the layers the scripts name.
    public static void Reset()
    {
        Host.Reset();
        // These names must match the strings the scripts pass to LayerMask.NameToLayer, such as
        // "Characters" in TrapCharge and Weapon.
        Host.Layer("Characters", Characters);
        Host.Layer("Obstacles", Obstacles);
        Host.Layer("AI Vision", Vision);
        Host.Layer("Items", Items);
    }

    // Builds the whole fight: level, pathfinding, vision, crate and globe spawners, and a PlayerSpawner that
    // spawns a keyboard fighter and a HardCoded bot.
    public static GameDataSO Fight(KeyDataSO keys)
    {
        // One GameDataSO is shared by every weapon, container and fighter built below, so their
        // lists, such as WeaponList and PlayerList, fill the same asset that Fight returns and
        // Program reads.
        GameDataSO gameData = ScriptableObject.CreateInstance<GameDataSO>();
        // The level, grid and vision are built and activated before any spawner, so they exist
        // when the spawners and fighters start up.
        Level();
        GridSO grid = Pathfinding();
        Sight();
        // The crate's item list is the cannon and bear-trap prefabs; both item spawners get an
        // enable BoolSO set to true and differ only in rate, 5 for crates and 7 for globes.
        Spawner(Crate(gameData, Cannon(gameData), BearTrap(gameData)), Build.Asset<BoolSO>("value", true), 5f);
        Spawner(Globe(gameData, StatusEffects()), Build.Asset<BoolSO>("value", true), 7f);

        // Each brain entry pairs a fighter prefab with a brain name; the Player prefab receives
        // the KeyDataSO through its Player component, the Bot prefab a HardCoded component with no
        // fields set.
        BrainDB brains = Build.Asset<BrainDB>("brainDatas", new[]
        {
            Build.Asset<BrainData>("prefab", Fighter("Player", gameData, grid, go => go.Add<Player>("data", keys)), "brainName", "Player"),
            Build.Asset<BrainData>("prefab", Fighter("Bot", gameData, grid, go => go.Add<HardCoded>()), "brainName", "HardCoded")
        });
        // The brainIndex values follow the order of brainDatas above, 0 for the Player entry and 1
        // for HardCoded; the second player's setIndex and headSetIndex of 1 stay within the two
        // sets Sprites builds.
        PlayerSettingsDB settings = Build.Asset<PlayerSettingsDB>("playerSettings", new[]
        {
            Build.Asset<PlayerSettings>("brainIndex", 0),
            Build.Asset<PlayerSettings>("brainIndex", 1, "setIndex", 1, "headSetIndex", 1)
        });
        // PlayerSpawner is activated only after spawnPoints, settings and brains are assigned; the
        // spawn points are plain active objects at x = -4 and x = 4, 0.3 above the floor's top at
        // y = 0.
        GameObject spawner = Build.Inactive("PlayerSpawner", Vector2.zero);
        spawner.Add<PlayerSpawner>("spawnPoints", new[] { Build.Object("SpawnBlue", new Vector2(-4f, 0.3f)), Build.Object("SpawnRed", new Vector2(4f, 0.3f)) },
            "playerSettingsDB", settings, "brainDB", brains);
        spawner.SetActive(true);
        return gameData;
    }

    public static KeyDataSO Keys()
    {
        // Fields alternate action name and key: a and d move, w jumps, s ducks, j punches, k
        // kicks, q drops; Program's key sequence uses all of them but q.
        return Build.Asset<KeyDataSO>("left", "a", "right", "d", "jump", "w", "duck", "s", "punch", "j", "kick", "k", "drop", "q");
    }

    // A floor tagged Wall and a one-way platform tagged Platform, both on layer 9, inside a SafeZone.
    public static void Level()
    {
        // The 16 by 1 floor centred at y = -0.5 spans x from -8 to 8 and y from -1 to 0, so its
        // top surface is at y = 0.
        Build.Solid("Floor", new Vector2(0f, -0.5f), new Vector2(16f, 1f), "Wall").SetActive(true);

        // The platform spans x from -2 to 2 and y from 2.5 to 3.
        GameObject platform = Build.Solid("Platform", new Vector2(0f, 2.75f), new Vector2(4f, 0.5f), "Platform");
        // The OneWay child sits 1.25 below the platform's centre, at y = 1.5, so its 4 by 3
        // trigger covers y 0 to 3, from the floor up through the platform.
        GameObject oneWay = platform.Child("OneWay", new Vector2(0f, -1.25f));
        oneWay.Add<BoxCollider2D>("sizeValue", new Vector2(4f, 3f), "isTriggerValue", true);
        oneWay.Add<OneWayPlatform>();
        platform.SetActive(true);

        // The 24 by 20 zone centred at (0, 4) covers x -12 to 12 and y -6 to 14, enclosing the
        // floor, the platform and the spawners at y = 8.
        GameObject safeZone = Build.Inactive("SafeZone", new Vector2(0f, 4f));
        safeZone.Add<BoxCollider2D>("sizeValue", new Vector2(24f, 20f), "isTriggerValue", true);
        safeZone.Add<SafeZoneScript>();
        safeZone.SetActive(true);
    }

    // The grid over the level and the PathRequestManager that serves paths on it.
    public static GridSO Pathfinding()
    {
        // The returned GridSO is the same instance later given to each fighter's NodeFollower, so
        // the path manager and the followers work on one node layout.
        GridSO grid = Build.Asset<GridSO>("gridWorldSize", new Vector2(20f, 12f), "orgin", new Vector2(-10f, -2f), "nodeDiameter", 0.5f, "nodeMargin", 0.3f);
        GameObject manager = Build.Inactive("PathRequestManager", Vector2.zero);
        manager.Add<PathRequestManager>("pathFinder", Build.Asset<PathfinderNodeSO>("grid", grid, "simplify", false));
        manager.SetActive(true);
        return grid;
    }

    /// <summary>
    /// Creates the single VisionOC; its mask (1 &lt;&lt; 8) | (1 &lt;&lt; 11) = 2304 covers the
    /// Characters and Items layers, and Randsmart reads its player, weapon and powerup lists
    /// through static calls.
    /// </summary>
    public static VisionOC Sight()
    {
        GameObject vision = Build.Inactive("VisionOC", new Vector2(0f, 4f));
        VisionOC visionOC = vision.Add<VisionOC>("visionRadius", 30f, "refreshRate", 0.1f, "layerMask", (LayerMask)((1 << Characters) | (1 << Items)));
        vision.SetActive(true);
        return visionOC;
    }

    // A fighter prefab with everything its scripts look up; brain adds the component that drives it. Its pivot is
    // near its feet, so that it stands in the grid's walkable nodes.
    public static GameObject Fighter(string name, GameDataSO gameData, GridSO grid, Action<GameObject> brain)
    {
        GameObject fighter = Host.Prefab(name);
        // The body is on layer 8, which both VisionOC's mask and the limbs' layer use.
        fighter.layer = Characters;
        // The 1 by 2 box with offset 0.7 spans y -0.3 to 1.7 around the pivot, so the pivot sits
        // 0.3 above the box's bottom edge.
        fighter.Add<BoxCollider2D>("sizeValue", new Vector2(1f, 2f), "offsetValue", new Vector2(0f, 0.7f));
        fighter.Add<Rigidbody2D>();
        fighter.Add<SpriteRenderer>();
        fighter.Add<Animator>("controller", new RuntimeAnimatorController("Fighter"));
        fighter.Add<CharacterState>();
        // Build.Ranged gives each stat a value and bounds: 3 starting lives within 0 to 9, 100 HP
        // within 1 to 300, and 100 energy within the same bounds.
        fighter.Add<Health>("startLives", Build.Ranged(3f, 0f, 9f), "maxHP", Build.Ranged(100f, 1f, 300f));
        fighter.Add<Energy>("maxEnergy", Build.Ranged(100f, 1f, 300f));
        // The ground mask 1 << 9 = 512 is the Obstacles layer that Build.Solid puts the floor and
        // platform on.
        fighter.Add<Speed>("groundCheck", Build.Asset<GroundCheckSO>("ground", (LayerMask)(1 << Obstacles), "rayDepth", 0.1f, "rayOffset", 1f, "colliderLength", 0.9f));
        fighter.Add<MovementV3>();
        fighter.Add<Combat>();
        fighter.Add<Punch>("punchData", Build.Asset<SimpleAbilitySO>("animTrigger", "Punch", "nrOfClips", 3, "cooldown", 0.5f));
        fighter.Add<Kick>("kickData", Build.Asset<SimpleAbilitySO>("animTrigger", "Kick", "nrOfClips", 2, "cooldown", 0.7f, "energyCost", 5f));
        fighter.Add<Duck>("duckData", Build.Asset<DuckSO>("cooldown", 0f, "energyCost", 20f));
        fighter.Add<Roll>("rollData", Build.Asset<RollSO>("rollForce", 6f, "cooldown", 1f, "energyCost", 10f));
        fighter.Add<Jump>("jumpData", Build.Asset<JumpSO>("jumpForce", 8f, "maxJumpCharges", 2, "doubleJumpEC", 10f, "cooldown", 0.2f));
        fighter.Add<MoveLR>("moveData", Build.Asset<MoveSO>());
        fighter.Add<AirDash>("airDashData", Build.Asset<AirDashSO>("dashForce", 1f, "maxDashCharges", 1, "dashDuration", 0.2f, "cooldown", 0.5f, "energyCost", 15f));
        fighter.Add<AirPunch>("airPunchData", Build.Asset<AirAttackSO>("cooldown", 0.5f, "energyCost", 5f));
        fighter.Add<AirKick>("airKickData", Build.Asset<AirAttackSO>("cooldown", 0.5f, "energyCost", 5f));
        fighter.Add<Stomp>("stompData", Build.Asset<StompSO>("stompForce", 15f, "maxStompCharges", 1, "cooldown", 1f, "energyCost", 10f));
        // respawnPos (0, 3.3) is 0.3 above the platform top at y = 3, the same clearance the spawn
        // points have over the floor.
        fighter.Add<KOManager>("respawnDuration", 2f, "respawnPos", new Vector2(0f, 3.3f));
        fighter.Add<PlayerInfo>("gameData", gameData);
        fighter.Add<NodeFollower>("grid", grid);
        // Sense's 6 by 2 area only looks at layer 11, where cannon balls, trap charges and pickups
        // are placed.
        fighter.Add<Sense>("size", new Vector2(6f, 2f), "layerMask", (LayerMask)(1 << Items));

        // The HitBox child repeats the body box as a trigger tagged HitBox on layer 8; TrapCharge
        // and Weapon react only to colliders with that tag and layer, so hits and pickups go
        // through it rather than the solid body.
        fighter.Child("HitBox", Vector2.zero, "HitBox", Characters).Add<BoxCollider2D>("sizeValue", new Vector2(1f, 2f), "offsetValue", new Vector2(0f, 0.7f), "isTriggerValue", true);
        KnockbackSO knockback = Build.Asset<KnockbackSO>("knockForceAir", new Vector2(2f, 1f), "knockForceGround", new Vector2(2f, 2f));
        AirStunSO airStun = ScriptableObject.CreateInstance<AirStunSO>();
        Collider2D[] limbs = new Collider2D[2];
        foreach (Vector2 limb in new[] { new Vector2(0.8f, 1f), new Vector2(0.8f, 0.1f) })
        {
            // Each limb takes its name and slot from its height: (0.8, 1) has y > 0.5, so it
            // becomes the Fist in slot 0, and (0.8, 0.1) becomes the Foot in slot 1.
            GameObject child = fighter.Child(limb.y > 0.5f ? "Fist" : "Foot", limb, "Untagged", Characters);
            // Limb triggers start disabled; AttackClips turns one on only for the length of a
            // swing.
            limbs[limb.y > 0.5f ? 0 : 1] = child.Add<CircleCollider2D>("radiusValue", 0.3f, "isTriggerValue", true, "enabledValue", false);
            // Both limbs share one KnockbackSO and one AirStunSO instance.
            child.Add<LimbScript>("knockbackData", knockback, "airStunData", airStun);
        }
        fighter.Add<AttackClips>("fist", limbs[0], "foot", limbs[1]);

        SpriteRenderer head = fighter.Child("Head", new Vector2(0f, 1.3f)).Add<SpriteRenderer>();
        SpriteRenderer hat = fighter.Child("Hat", new Vector2(0f, 1.7f)).Add<SpriteRenderer>();
        // SpriteChanger gets only the Head and Hat parts, each bound to its single renderer.
        fighter.Add<SpriteChanger>("spriteDB", Sprites(), "bodyParts", new[] { Build.Part(SpriteType.Head, head), Build.Part(SpriteType.Hat, hat) });

        GameObject bar = fighter.Child("HealthBar", Vector2.zero);
        GameObject lives = bar.Child("Lives", new Vector2(0f, 0.3f));
        bar.Add<HealthBar>("healthBar", bar.Child("Health", Vector2.zero).Add<Image>(), "energyBar", bar.Child("Energy", new Vector2(0f, -0.2f)).Add<Image>(),
            "lives", lives, "livesText", lives.Add<Text>(), "yOffset", 2.2f);

        // The brain is attached last, after every component it might look up already exists on the
        // fighter.
        brain(fighter);
        return fighter;
    }

    // Two sets of blank sprites for the customizable body parts.
    public static SpriteDB Sprites()
    {
        // Builds sets 0 and 1; for every SpriteType each set has one sprite named after the type
        // and set number, offset up by i * 0.1 and rotated by i * 10 degrees, so set 1 sits 0.1
        // higher and turned 10 degrees.
        SpriteSet[] sets = new SpriteSet[2];
        for (int i = 0; i < sets.Length; i++)
        {
            List<SpriteData> data = new List<SpriteData>();
            foreach (SpriteType type in Enum.GetValues(typeof(SpriteType)))
            {
                data.Add(new SpriteData { spriteType = type, sprite = new[] { new Sprite(type + " " + i) }, spritePos = new Vector3(0f, i * 0.1f), spriteRot = new Vector3(0f, 0f, i * 10f) });
            }
            // setID is the loop index cast to SpriteSetID, so set i carries ID value i.
            sets[i] = Build.With(new SpriteSet { setID = (SpriteSetID)i }, "setName", "Set " + i, "bodySprites", data.ToArray());
        }
        return Build.Asset<SpriteDB>("spriteSets", sets);
    }

    // A cannon: it fires cannon balls that hurt other characters.
    public static GameObject Cannon(GameDataSO gameData)
    {
        GameObject ball = Host.Prefab("CannonBall");
        ball.tag = "Projectile";
        ball.layer = Items;
        // Gravity scale 0 keeps the ball on a straight line, and its trigger on layer 11 is within
        // Sense's and VisionOC's masks.
        ball.Add<Rigidbody2D>("gravityScaleValue", 0f);
        ball.Add<CircleCollider2D>("radiusValue", 0.25f, "isTriggerValue", true);
        ball.Add<CannonBallScript>("destroyOnHit", true);

        // weaponRange 6 becomes the owner's attack range when Weapon.PickWeapon calls
        // Combat.SetAttackRange, and Randsmart measures its attack distance against that range.
        WeaponSO data = Build.Asset<WeaponSO>("damage", 20f, "attackSpeed", 0.5f, "weaponRange", 6f, "weaponCharges", 3f, "tier", 2,
            "knockbackData", Build.Asset<KnockbackSO>("knockForceAir", new Vector2(5f, 2f), "knockForceGround", new Vector2(4f, 2f)),
            "statusEffects", new StatusEffectSO[] { Build.Asset<TimedStunSO>("duration", 0.5f) }, "audioClips", new[] { new AudioClip("Boom") });
        // Weapon also names this asset "Cannon", the name Program prints for a held weapon.
        GameObject cannon = Weapon("Cannon", data);
        cannon.Add<CannonScript>("baseData", data, "gameData", gameData,
            "data", Build.Asset<RangedProjectileSO>("projectilePrefab", ball, "range", 8f, "pushForce", 10f), "firePoint", cannon.Child("FirePoint", new Vector2(0.6f, 0f)).transform);
        return cannon;
    }

    // A bear trap: it lays charges that arm after a while and spring on a character.
    public static GameObject BearTrap(GameDataSO gameData)
    {
        GameObject charge = Host.Prefab("TrapCharge");
        charge.layer = Items;
        charge.Add<BoxCollider2D>("sizeValue", new Vector2(0.6f, 0.3f), "isTriggerValue", true);
        charge.Add<TrapCharge>();

        // TrapCharge applies this data on a spring: HP changes by -25, the knockback pushes, and
        // the RootSO holds the target for its duration.
        WeaponSO data = Build.Asset<WeaponSO>("damage", 25f, "attackSpeed", 1f, "weaponRange", 1f, "weaponCharges", 2f, "tier", 1,
            "knockbackData", Build.Asset<KnockbackSO>("knockForceGround", new Vector2(1f, 4f)), "statusEffects", new StatusEffectSO[] { Build.Asset<RootSO>("duration", 1f) });
        GameObject trap = Weapon("BearTrap", data);
        trap.Add<BearTrap>("baseData", data, "gameData", gameData, "awakeTime", 1f, "chargePrefab", charge, "spawnLoc", trap.Child("SpawnLoc", new Vector2(0f, -1f)).transform);
        return trap;
    }

    // The parts every weapon prefab has: a sprite, a body that falls when free, the pickup collider, its own animator.
    private static GameObject Weapon(string name, WeaponSO data)
    {
        // handPos is where Weapon.PickWeapon places the weapon in the owner's frame; the default
        // controller is named "Fighter" like the fighter's own, and Weapon.DropWeapon puts it back
        // on the owner.
        data.With("handPos", new Vector3(0.6f, 0.9f), "overrideAnimator", new RuntimeAnimatorController(name + "Override"),
            "defaultAnimator", new RuntimeAnimatorController("Fighter"));
        data.name = name;
        GameObject weapon = Host.Prefab(name);
        weapon.tag = "Weapon";
        weapon.layer = Items;
        weapon.Add<SpriteRenderer>("spriteValue", new Sprite(name));
        // This non-trigger box is the only Collider2D on the weapon, so it is the one Weapon
        // caches as pickupCollider and switches off while held.
        weapon.Add<BoxCollider2D>("sizeValue", new Vector2(0.8f, 0.4f));
        // PickWeapon makes this body kinematic, and DropWeapon lets it fall again.
        weapon.Add<Rigidbody2D>();
        weapon.Add<Animator>();
        weapon.Add<AudioSource>();
        return weapon;
    }

    public static GameObject Crate(GameDataSO gameData, params GameObject[] weapons)
    {
        GameObject crate = Container("Crate", "Weapon");
        // Index 0 is the Item child's renderer, since Container puts no SpriteRenderer on the
        // crate itself; the weapons array is copied into a new list.
        crate.Add<CrateScript>("gameData", gameData, "itemRenderer", crate.GetComponentsInChildren<SpriteRenderer>()[0], "itemList", new List<GameObject>(weapons));
        return crate;
    }

    public static GameObject Globe(GameDataSO gameData, params StatusEffectSO[] effects)
    {
        GameObject globe = Container("Globe", "PowerUp");
        // Same shape as Crate, but the item list holds status effects instead of weapon prefabs.
        globe.Add<GlobeScript>("gameData", gameData, "itemRenderer", globe.GetComponentsInChildren<SpriteRenderer>()[0], "itemList", new List<StatusEffectSO>(effects));
        return globe;
    }

    private static GameObject Container(string name, string tag)
    {
        GameObject container = Host.Prefab(name);
        // Crates are tagged Weapon and globes PowerUp.
        container.tag = tag;
        container.layer = Items;
        container.Add<BoxCollider2D>("sizeValue", new Vector2(0.8f, 0.8f));
        container.Add<Rigidbody2D>();
        container.Add<Animator>();
        // The Item child carries the container's only SpriteRenderer.
        container.Child("Item", Vector2.zero).Add<SpriteRenderer>();
        return container;
    }

    // One of each status effect, as the globes hand them out.
    public static StatusEffectSO[] StatusEffects()
    {
        // Build.Effect sets each entry's type, impact and tier after its own fields; the DoT entry
        // deals 5 damage on each of 3 ticks, 15 in all, and 3u is an unsigned literal.
        return new StatusEffectSO[]
        {
            Build.Effect<DoTSO>(EffectType.DoT, Impact.Bleed, 1f, "numberOfTicks", 3u, "tickDamage", 5f, "tickFrequency", 1f),
            Build.Effect<HealthModifierSO>(EffectType.HealthUpdate, Impact.Spark, 2f, "healAmount", 30f),
            Build.Effect<InvulSO>(EffectType.Invulnerability, Impact.Spark, 3f, "duration", 3f),
            Build.Effect<LivesModifierSO>(EffectType.LivesUpdate, Impact.Spark, 3f, "livesAmount", 1),
            Build.Effect<RootSO>(EffectType.Root, Impact.RootRender, 1f, "duration", 2f),
            Build.Effect<SpeedModifierSO>(EffectType.SpeedModifier, Impact.Slide, 2f, "duration", 3f, "percentage", 0.5f),
            Build.Effect<AirStunSO>(EffectType.AirStun, Impact.Explode, 1f),
            Build.Effect<TimedStunSO>(EffectType.TimedStun, Impact.Explode, 1f, "duration", 1.5f)
        };
    }

    // A Spawner dropping the prefab over the arena while its BoolSO is on.
    public static Spawner Spawner(GameObject prefab, BoolSO enable, float spawnRate)
    {
        // The spawner sits at y = 8, above the platform, and its spawnArea is a 12 by 1
        // SpriteRenderer on the spawner itself, centred on x = 0.
        GameObject spawner = Build.Inactive(prefab.name + "Spawner", new Vector2(0f, 8f));
        Spawner script = spawner.Add<Spawner>("objectToSpawn", prefab, "spawnRate", spawnRate, "enable", enable,
            "spawnArea", spawner.Add<SpriteRenderer>("sizeValue", new Vector2(12f, 1f)));
        spawner.SetActive(true);
        return script;
    }
}

// Plays the attack clips' part, as the fighter's Animator does in Unity: an unarmed fighter's Punch or AirPunch
// trigger brings the fist out, Kick or AirKick the foot, for a short swing between the clips' animation events
// Combat.SignalAttackStart and SignalAttackEnd. An armed fighter's triggers play the weapon's clips instead.
public class AttackClips : MonoBehaviour
{
    /// <summary>
    /// A punch at t = 1.0 keeps the fist enabled until the first Update with Time.time at or after
    /// 1.2.
    /// </summary>
    public const float Swing = 0.2f;
    /// <summary>
    /// When several triggers are set in one frame, the first in this order starts the swing and the
    /// others are cleared without effect.
    /// </summary>
    private static readonly string[] Triggers = { "Punch", "AirPunch", "Kick", "AirKick" };

    [SerializeField] private Collider2D fist;
    [SerializeField] private Collider2D foot;

    private Animator animator;
    private Combat combat;
    /// <summary>
    /// limb is the collider enabled for the current swing, or null between swings; swingEnd is when
    /// it goes off.
    /// </summary>
    private Collider2D limb;
    private float swingEnd;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        combat = GetComponent<Combat>();
    }

    private void Update()
    {
        // Ending an expired swing before reading triggers lets a new swing start in the same frame
        // the old one ends.
        if (limb && Time.time >= swingEnd)
        {
            limb.enabled = false;
            limb = null;
            combat.SignalAttackEnd();
        }
        foreach (string trigger in Triggers)
        {
            // Triggers are read as bools and reset here, so each one set counts once.
            if (!animator.GetBool(trigger))
            {
                continue;
            }
            // The trigger is cleared even when no swing starts, for an armed fighter or during a
            // swing, so attacks are not queued.
            animator.SetBool(trigger, false);
            if (!limb && !combat.HasWeapon())
            {
                // "Punch" and "AirPunch" end in Punch and take the fist; "Kick" and "AirKick" take
                // the foot.
                limb = trigger.EndsWith("Punch") ? fist : foot;
                limb.enabled = true;
                swingEnd = Time.time + Swing;
                combat.SignalAttackStart();
            }
        }
    }
}

// Small helpers for the builder: fields are set by name, as the scene loader does.
public static class Build
{
    /// <summary>
    /// Fields are name-value pairs: element i is the field name and i + 1 its value, each set
    /// through Host.Set, and the same target is returned for chaining; an odd count throws
    /// IndexOutOfRangeException, and a non-string name throws InvalidCastException.
    /// </summary>
    public static T With<T>(this T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            Host.Set(target, (string)fields[i], fields[i + 1]);
        }
        return target;
    }

    public static T Asset<T>(params object[] fields) where T : ScriptableObject
    {
        return ScriptableObject.CreateInstance<T>().With(fields);
    }

    /// <summary>
    /// On an active object AddComponent runs Awake before these fields are set, which is why scene
    /// objects are made inactive first.
    /// </summary>
    public static T Add<T>(this GameObject go, params object[] fields) where T : Component
    {
        return go.AddComponent<T>().With(fields);
    }

    /// <summary>
    /// Ranged(3, 0, 9) yields an asset with value 3, minValue 0 and maxValue 9.
    /// </summary>
    public static RangedFloatSO Ranged(float value, float min, float max)
    {
        return Asset<RangedFloatSO>("value", value, "minValue", min, "maxValue", max);
    }

    public static T Effect<T>(EffectType type, Impact impact, float tier, params object[] fields) where T : StatusEffectSO
    {
        // The type-specific fields are set first, then the common effect fields and a sprite named
        // after the effect class, such as "DoTSO".
        return Asset<T>(fields).With("effectType", type, "impact", impact, "effectTier", tier, "sprite", new Sprite(typeof(T).Name));
    }

    public static BodyPartSprite Part(SpriteType type, params SpriteRenderer[] renderers)
    {
        return new BodyPartSprite().With("spriteType", type, "spriteRenderers", renderers);
    }

    // An object in the scene, inactive until its components are set up.
    public static GameObject Inactive(string name, Vector2 position, string tag = "Untagged", int layer = 0)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        // Deactivating at once keeps the components added afterwards from running Awake until
        // SetActive(true).
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    /// <summary>
    /// Object stays active and gets no components; Fight uses such objects only as spawn positions.
    /// </summary>
    public static GameObject Object(string name, Vector2 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    // An obstacle on layer 9 with a solid box collider; inactive until set up.
    public static GameObject Solid(string name, Vector2 position, Vector2 size, string tag)
    {
        // Layer 9 puts every solid under the fighters' ground mask.
        GameObject go = Inactive(name, position, tag, FightScene.Obstacles);
        go.Add<BoxCollider2D>("sizeValue", size);
        return go;
    }

    public static GameObject Child(this GameObject parent, string name, Vector2 localPosition, string tag = "Untagged", int layer = 0)
    {
        // A child follows its parent's active state in the hierarchy, so children of an inactive
        // object also wait for activation.
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        go.transform.parent = parent.transform;
        // localPosition is set after parenting, so it is taken relative to the parent.
        go.transform.localPosition = localPosition;
        return go;
    }
}
