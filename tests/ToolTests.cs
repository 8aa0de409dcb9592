/*
 * Tests small standalone scripts: frame-rate and vsync keys, camera sizing, mute, random clip
 * choice, ghost trails, particle sounds, self-destruct, hiding, the ragdoll switch, jump speed,
 * placement, distance logging, a threaded task and game-data lookups by root id. Each test drives
 * its objects by pressing keys and advancing frames or seconds.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Fields are set while the object is inactive, so they are in place before the script's
    /// start-up runs on SetActive.
    /// </summary>
    private static T Scripted<T>(string name, Vector2 position, params object[] fields) where T : Component
    {
        GameObject go = Build.Inactive(name, position);
        T script = go.Add<T>(fields);
        go.SetActive(true);
        return script;
    }

    [Fact]
    public void FrameRateKeysCycleVSyncAndFrameRate()
    {
        FightScene.Reset();
        Scripted<FrameRateScript>("FrameRate", Vector2.zero);
        Host.Frame();
        // The starting values are read after one frame, and the key cycles below begin from them.
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(60, Application.targetFrameRate);

        // Six f1 presses give 0, 1, 2, 3, 4, 0. The first press leaves the count at 0, and after 4
        // it wraps back to 0.
        foreach (int expected in new[] { 0, 1, 2, 3, 4, 0 })
        {
            Host.Press("f1");
            Host.Frame();
            Host.Release("f1");
            Assert.Equal(expected, QualitySettings.vSyncCount);
        }
        // From 60, f2 gives 15, then 30 and 60, and then wraps to 15.
        foreach (int expected in new[] { 15, 30, 60, 15 })
        {
            Host.Press("f2");
            Host.Frame();
            Host.Release("f2");
            Assert.Equal(expected, Application.targetFrameRate);
        }
    }

    [Fact]
    public void ResolutionMuteAndAudioSettings()
    {
        FightScene.Reset();
        GameObject camera = Build.Inactive("Camera", Vector2.zero, "MainCamera");
        camera.Add<Camera>();
        camera.SetActive(true);
        // A 20 by 12 sprite scaled by 2 is 40 units wide.
        SpriteRenderer background = Scripted<SpriteRenderer>("Background", Vector2.zero, "sizeValue", new Vector2(20f, 12f));
        background.transform.localScale = new Vector3(2f, 2f, 1f);
        Scripted<ResolutionScript>("Resolution", Vector2.zero, "background", background);
        Scripted<MuteAudio>("Mute", Vector2.zero);
        Host.Frame();
        // The expected size is half the scaled width times 1080/1920: 40 × 0.5 × 0.5625 = 11.25,
        // the half-height that shows the full width at 16:9.
        Assert.Equal(20f * 1080f / 1920f * 0.5f * 2f, Camera.main.orthographicSize, 3);
        Assert.Equal(0f, AudioListener.volume);

        AudioSource source = Scripted<AudioSource>("Source", Vector2.zero);
        AudioClip[] clips = { new AudioClip("a"), new AudioClip("b") };
        // An AudioSO with no clips plays nothing. With two clips it plays exactly one, taken from
        // that list.
        Build.Asset<AudioSO>().PlayAudio(source);
        Assert.Empty(source.Played);
        Build.Asset<AudioSO>("audioClips", clips).PlayAudio(source);
        Assert.Contains(Assert.Single(source.Played), clips);
    }

    [Fact]
    public void GhostTrailLeavesFadingGhostsWhileMoving()
    {
        Scene.Level();
        GameObject ghost = Host.Prefab("Ghost");
        ghost.Add<SpriteRenderer>();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f), go => go.Add<GhostTrailScript>("prefab", ghost, "spawnRate", 0.1f, "ghostLifeSpan", 0.3f));
        fighter.GetComponent<SpriteRenderer>().sprite = new Sprite("Body");
        // While the fighter is at rest, no ghost is left.
        Host.Run(0.5f);
        Assert.Empty(Ghosts());

        fighter.GetComponent<Rigidbody2D>().velocity = new Vector2(3f, 0f);
        // At a spawn rate of 0.1, a quarter second of motion allows two or three ghosts. Each must
        // copy the body's sprite.
        Host.Run(0.25f);
        List<GameObject> ghosts = Ghosts();
        Assert.InRange(ghosts.Count, 2, 3);
        Assert.All(ghosts, g => Assert.Equal("Body", g.GetComponent<SpriteRenderer>().sprite.name));
        Host.Run(2f);
        Assert.Empty(Ghosts());
    }

    /// <summary>
    /// Ghosts are found by the Untagged tag and the clone name of the ghost prefab.
    /// </summary>
    private static List<GameObject> Ghosts()
    {
        return GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.name == "Ghost(Clone)").ToList();
    }

    [Fact]
    public void ParticleCollisionsPlayAClipAtEachIntersectionOnce()
    {
        FightScene.Reset();
        GameObject particles = Build.Inactive("Particles", Vector2.zero);
        ParticleSystem system = particles.Add<ParticleSystem>();
        particles.Add<ParticleAudioScript>("audioClips", new List<AudioClip> { new AudioClip("Splash") });
        particles.SetActive(true);
        GameObject wall = Build.Object("Wall", Vector2.zero);
        Host.Frame();

        // Each collision plays the clip once at its own point, two in total after two hits.
        Host.ParticleCollision(system, wall, new Vector3(1f, 2f));
        Assert.Equal("Splash", Assert.Single(AudioSource.PlayedAtPoint).name);
        Host.ParticleCollision(system, wall, new Vector3(3f, 2f));
        Assert.Equal(2, AudioSource.PlayedAtPoint.Count);
    }

    [Fact]
    public void SelfDestructInvisibleAndColliderScript()
    {
        Scene.Level();
        SelfDestructScript bomb = Scripted<SelfDestructScript>("Bomb", Vector2.zero);
        // With 0.5 seconds the object still exists at 0.4 and is gone by 0.6.
        bomb.SelfDescruct(0.5f);
        SpriteRenderer hidden = Scripted<SpriteRenderer>("Hidden", Vector2.zero);
        hidden.gameObject.AddComponent<Invisible>();
        Host.Run(0.4f);
        // Unity's equality reports a destroyed object as null, so these checks see the
        // destruction.
        Assert.True(bomb != null);
        Assert.False(hidden.enabled);
        Host.Run(0.2f);
        Assert.True(bomb == null);

        // A character with a body collider and rigidbody, and a skeleton holding an animator, a
        // head with its own rigidbody and a box-collider arm.
        GameObject character = Build.Inactive("Character", new Vector2(-4f, 0.3f));
        Collider2D body = character.Add<BoxCollider2D>();
        Rigidbody2D rb = character.Add<Rigidbody2D>();
        GameObject skeleton = character.Child("Skeleton", Vector2.zero);
        Animator animator = skeleton.Add<Animator>();
        GameObject head = skeleton.Child("Head", Vector2.up);
        Collider2D headCollider = head.Add<CircleCollider2D>();
        Rigidbody2D headBody = head.Add<Rigidbody2D>();
        Collider2D arm = skeleton.Child("Arm", Vector2.right).Add<BoxCollider2D>();
        skeleton.Add<ColliderScript>("headCol", headCollider, "headRB", headBody);
        character.SetActive(true);
        // Before x, the body is solid and simulated, the head collider is on but its body
        // kinematic, and the arm collider is off and a trigger.
        Assert.True(body.enabled && !rb.isKinematic && headCollider.enabled);
        Assert.True(!arm.enabled && arm.isTrigger && headBody.isKinematic);

        // Pressing x should switch to ragdoll. The body collider goes off, the rigidbody turns
        // kinematic and the animator stops. The limb colliders become solid, the head is simulated
        // and the arm moves to the character layer.
        Host.Press("x");
        Host.Frame();
        Assert.True(!body.enabled && rb.isKinematic && !animator.enabled);
        Assert.True(arm.enabled && !arm.isTrigger && !headBody.isKinematic);
        Assert.Equal(FightScene.Characters, arm.gameObject.layer);
    }

    [Fact]
    public void CustomSpeedQuadrantAndDistanceTools()
    {
        Scene.Level();
        GameObject jumper = Build.Inactive("Jumper", new Vector2(-4f, 3f));
        Rigidbody2D body = jumper.Add<Rigidbody2D>();
        jumper.Add<CustomSpeed>("gravity", -9.81f, "jumpHeight", 2f);
        jumper.SetActive(true);
        Host.Frame();
        Host.Press("up");
        Host.Frame();
        // Jump speed for height h and gravity g is √(2gh): √(2 × 9.81 × 2) ≈ 6.26, checked to 2
        // decimals.
        Assert.Equal(Mathf.Sqrt(2f * 9.81f * 2f), body.velocity.y, 2);

        BoxCollider2D box = Scripted<BoxCollider2D>("Box", new Vector2(5f, 5f), "sizeValue", new Vector2(2f, 4f));
        // The 2 by 4 box is expected at (1, 2), half its size from the origin.
        Scripted<QuadrantScript>("Quadrant", Vector2.zero, "objectToMove", box);
        Transform a = Build.Object("A", Vector2.zero).transform;
        // A is at the origin and B at (3, 4), so the distance is 5. Console output is captured for
        // one frame and restored in finally, so a throwing frame still puts it back.
        Scripted<GetDistance2Objects>("Distance", Vector2.zero, "gameObject1", a, "gameObject2", Build.Object("B", new Vector2(3f, 4f)).transform);
        StringWriter log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            Host.Frame();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Equal(new Vector2(1f, 2f), (Vector2)box.transform.position);
        Assert.Contains("distance :5", log.ToString());
    }

    [Fact]
    public void ThreadTestAppliesTheSlowThreadsResultOnALaterUpdate()
    {
        FightScene.Reset();
        ThreadTest test = Scripted<ThreadTest>("Threaded", Vector2.one);
        Host.Frame();
        Host.Press("t");
        Host.Frame();
        Host.Release("t");
        // On the frame of the t press the position is still (1, 1).
        Assert.Equal(Vector2.one, (Vector2)test.transform.position);

        // A frame runs every 20 ms, for up to 8 seconds, until the position changes. It must
        // become (2, 2), and only after more than 4 seconds, so the other thread's result is
        // applied by a later frame.
        Stopwatch clock = Stopwatch.StartNew();
        while ((Vector2)test.transform.position == Vector2.one && clock.ElapsedMilliseconds < 8000)
        {
            System.Threading.Thread.Sleep(20);
            Host.Frame();
        }
        Assert.Equal(new Vector2(2f, 2f), (Vector2)test.transform.position);
        Assert.True(clock.ElapsedMilliseconds > 4000);
    }

    [Fact]
    public void GameDataFindsPlayersWeaponsCratesAndGlobesByTheirRootId()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-4f, 0.3f));
        GameObject cannon = Object.Instantiate(FightScene.Cannon(Scene.Data), new Vector2(4f, 0.2f), Quaternion.identity);
        GameObject crate = Object.Instantiate(FightScene.Crate(Scene.Data, FightScene.BearTrap(Scene.Data)), new Vector2(6f, 0.4f), Quaternion.identity);
        GameObject globe = Object.Instantiate(FightScene.Globe(Scene.Data, FightScene.StatusEffects()), new Vector2(2f, 0.4f), Quaternion.identity);
        Host.Frame();

        // Each lookup takes the instance id of the object's root transform and returns that
        // object's component. A cannon's id matches no player, so that lookup gives null.
        Assert.Same(fighter.GetComponent<PlayerInfo>(), Scene.Data.FindPlayerById(fighter.transform.GetInstanceID()));
        Assert.Same(cannon.GetComponent<Weapon>(), Scene.Data.FindWeaponById(cannon.transform.GetInstanceID()));
        Assert.Same(crate.GetComponent<CrateScript>(), Scene.Data.FindCrateById(crate.transform.GetInstanceID()));
        Assert.Same(globe.GetComponent<GlobeScript>(), Scene.Data.FindGlobeById(globe.transform.GetInstanceID()));
        Assert.Null(Scene.Data.FindPlayerById(cannon.transform.GetInstanceID()));
    }
}
