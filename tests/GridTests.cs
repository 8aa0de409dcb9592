/*
 * Tests for the grid-based path-finding variants, the followers that walk their paths, the
 * threaded request managers and the cost heap. Each test builds a level, adds components with
 * named field values to an inactive object, activates it and then drives simulated frames or time
 * through Host. The tests check the node types that world points map to, the shape and end of the
 * paths found, and where the seeker ends up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GridTests
{
    // A seeker fighter and a target on the level, with a grid object of the given kind over it.
    private static GameObject Level(out GameObject seeker, out Transform target, Vector2 goal)
    {
        Scene.Level();
        seeker = Scene.Fighter(new Vector2(-6f, 0.3f));
        target = Build.Object("Target", goal).transform;
        return Build.Inactive("Grid", Vector2.zero);
    }

    [Fact]
    public void GridAndPathfinderFindAPathOverTheLevel()
    {
        GameObject grid = Level(out GameObject seeker, out Transform target, new Vector2(5f, 0.3f));
        // Add takes alternating field names and values; the grid is 20 by 12 world units of
        // 0.5-wide nodes and is told which transform is the player.
        Grid cells = grid.Add<Grid>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "playerTransform", seeker.transform);
        grid.Add<Pathfinder>("seeker", seeker.transform, "target", target);
        grid.SetActive(true);
        Host.Frame();

        // The floor just below y = 0 is expected to map to a Wall node and the raised platform
        // near y = 2.75 to a Platform node.
        Assert.Equal(Node.NodeType.Wall, cells.WorldPointToNode(new Vector2(0f, -0.25f)).type);
        Assert.Equal(Node.NodeType.Platform, cells.WorldPointToNode(new Vector2(0f, 2.75f)).type);
        // The path must end on the node under the target and must never cross a Wall node.
        Assert.Same(cells.WorldPointToNode(target.position), cells.path.Last());
        Assert.DoesNotContain(cells.path, n => n.type == Node.NodeType.Wall);

        // A grid placed away from the origin maps world points onto its own nodes.
        GameObject shiftedGrid = Build.Inactive("ShiftedGrid", new Vector2(0f, 4f));
        Grid shifted = shiftedGrid.Add<Grid>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "playerTransform", seeker.transform);
        shiftedGrid.SetActive(true);
        Assert.Equal(Node.NodeType.Wall, shifted.WorldPointToNode(new Vector2(0f, -0.25f)).type);
        Assert.Equal(Node.NodeType.Platform, shifted.WorldPointToNode(new Vector2(0f, 2.75f)).type);
    }

    [Fact]
    public void AstarCellFollowerWalksTheGridV2PathToTheTarget()
    {
        GameObject grid = Level(out GameObject seeker, out Transform target, new Vector2(4f, 0.3f));
        GridV2 cells = grid.Add<GridV2>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "nodeMargin", 0.2f);
        PathfinderV2 pathfinder = grid.Add<PathfinderV2>("seeker", seeker.transform, "target", target, "vertCost", 1);
        grid.SetActive(true);
        // The follower is added after the grid is active and is handed the grid, pathfinder and
        // target directly.
        seeker.AddComponent<AstarCellFollower>().With("grid", cells, "pathfinder", pathfinder, "target", target);
        Host.Run(4f);

        // After four seconds the seeker, which starts at x = -6, must be within one unit of the
        // target at x = 4.
        Assert.True(Mathf.Abs(seeker.transform.position.x - 4f) < 1f);
        // A point just inside the left end of the floor is expected to be an EdgeL node.
        Assert.Equal(NodeV2.NodeType.EdgeL, cells.WorldPointToNode(new Vector2(-7.9f, 0.25f)).type);

        // From a fixed start the path stays put: the follower walks on to its last node, coming within the margin of it.
        pathfinder.seeker = Build.Object("Start", new Vector2(4f, 0.3f)).transform;
        // Only the target moves; the pathfinder's seeker is now a fixed object at x = 4, so
        // searches start there.
        target.position = new Vector2(5.5f, 0.3f);
        Host.Run(2f);
        Assert.True(Mathf.Abs(seeker.transform.position.x - 5.5f) < 1f);

        // A grid placed away from the origin maps world points onto its own nodes.
        GameObject shiftedGrid = Build.Inactive("ShiftedGrid", new Vector2(0f, 4f));
        GridV2 shifted = shiftedGrid.Add<GridV2>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "nodeMargin", 0.2f);
        shiftedGrid.SetActive(true);
        Assert.Equal(NodeV2.NodeType.Wall, shifted.WorldPointToNode(new Vector2(0f, -0.25f)).type);
        Assert.Equal(NodeV2.NodeType.Platform, shifted.WorldPointToNode(new Vector2(0f, 2.75f)).type);
    }

    [Fact]
    public void MergedGridV3RunsBothFindPathFormsAndAstarCellFollowerV3FollowsTheKeyedPath()
    {
        GameObject grid = Level(out GameObject seeker, out Transform target, new Vector2(4f, 0.3f));
        // The grid's origin comes from a separate object at (-10, -2), so with a width of 20 the
        // grid runs from x = -10 to x = 10.
        GridV3 cells = grid.Add<GridV3>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "orgin", Build.Object("Origin", new Vector2(-10f, -2f)).transform);
        PathfinderV3 pathfinder = grid.Add<PathfinderV3>("seeker", seeker.transform, "target", target, "vertCost", 1);
        grid.SetActive(true);
        seeker.AddComponent<AstarCellFollowerV3>().With("grid", cells, "pathfinder", pathfinder, "target", target);
        Host.Frame();

        Assert.Equal(NodeV3.NodeType.Air, cells.WorldPointToNode(new Vector2(-6f, 1.25f)).type);
        Assert.Equal(NodeV3.NodeType.EdgeL, cells.WorldPointToNode(new Vector2(-7.9f, 0.25f)).type);
        // Before any search the path holds a single node, equal to the node under the seeker.
        Assert.Equal(cells.WorldPointToNode(seeker.transform.position), Assert.Single(cells.path));
        // A point at x = 30, past the right side, must map to the very same node as a point just
        // inside the right edge at the same height.
        Assert.Same(cells.WorldPointToNode(new Vector2(9.9f, 0.1f)), cells.WorldPointToNode(new Vector2(30f, 0f)));

        // Holding p for one frame starts a search, after which the path must end on the target's
        // node.
        Host.Press("p");
        Host.Frame();
        Host.Release("p");
        Assert.Same(cells.WorldPointToNode(target.position), cells.path.Last());
        Host.Run(2f);
        Assert.True(Mathf.Abs(seeker.transform.position.x - 4f) < 1f);

        // The direct call with explicit world positions is the second form of FindPath; With sets
        // simplify and returns the same pathfinder.
        pathfinder.With("simplify", true).FindPath(new Vector2(-6f, 0.3f), target.position);
        Assert.Same(cells.WorldPointToNode(target.position), cells.path.Last());
    }

    [Fact]
    public void AstarCellFollowerV4FollowsGridV4PathsAndVAndBStartAndStopTheCoroutine()
    {
        // The target stands on the raised platform at (0, 3.3), so the seeker has to climb.
        GameObject grid = Level(out GameObject seeker, out Transform target, new Vector2(0f, 3.3f));
        GridV4 cells = grid.Add<GridV4>("gridWorldSize", new Vector2(20f, 12f), "nodeDiameter", 0.5f, "nodeMargin", 0.2f, "orgin", Build.Object("Origin", new Vector2(-10f, -2f)).transform);
        PathfinderV4 pathfinder = grid.Add<PathfinderV4>("seeker", seeker.transform, "target", target, "vertCost", 1, "simplify", true);
        grid.SetActive(true);
        seeker.AddComponent<AstarCellFollowerV4>().With("grid", cells, "pathfinder", pathfinder, "target", target);
        // After six seconds the seeker must stand within two units of x = 0 at the platform height
        // of 3.3.
        Host.Run(6f);
        Assert.True(Mathf.Abs(seeker.transform.position.x) < 2f);
        Assert.Equal(3.3f, seeker.transform.position.y, 1);

        // Pressing v is expected to store a coroutine in the pathfinder's private someCoroutine
        // field, read here through Scene.Field.
        Host.Press("v");
        Host.Frame();
        Host.Release("v");
        Assert.NotNull(Scene.Field(pathfinder, "someCoroutine"));
        Host.Press("b");
        Host.Frame();
        Host.Release("b");
        Assert.True(((Coroutine)Scene.Field(pathfinder, "someCoroutine")) != null);

        // A node reached again by a dearer route keeps its cheaper parent: straight up is cheapest here.
        pathfinder.With("vertCost", 5).FindPath(new Vector2(-6f, 0.3f), new Vector2(-6f, 1.3f));
        // With vertCost 5 the path from (-6, 0.3) up to (-6, 1.3) must be exactly the two nodes at
        // y = 0.8 and y = 1.3; the start node is not part of it.
        Assert.Equal(new[] { cells.WorldPointToNode(new Vector2(-6f, 0.8f)), cells.WorldPointToNode(new Vector2(-6f, 1.3f)) }, cells.path);
    }

    [Fact]
    public void SimplePFWalksTowardsItsTargetAndJumpsWhenItIsAbove()
    {
        Scene.Level();
        Transform target = Build.Object("Target", new Vector2(-2f, 0.3f)).transform;
        // The seeker gets a SimplePF with ranges of 1 to the sides and 2 up and down, aimed at a
        // target four units to its right.
        GameObject seeker = Scene.Fighter(new Vector2(-6f, 0.3f), go => go.Add<SimplePF>("rangeL", 1f, "rangeR", 1f, "rangeU", 2f, "rangeD", 2f, "target", target));
        Host.Run(1f);
        // After one second the seeker must have moved more than one unit right of its start at -6.
        Assert.True(seeker.transform.position.x > -5f);

        // The target is put straight above the seeker, well beyond the upward range of 2.
        target.position = new Vector2(seeker.transform.position.x, 6f);
        Host.Run(0.2f);
        Assert.True(seeker.GetComponent<Animator>().GetBool("Jump"));
    }

    [Fact]
    public void NodeFollowerClimbsOntoThePlatformAndDropsOffTheEdge()
    {
        Scene.Level();
        GameObject fighter = Scene.Fighter(new Vector2(-6f, 0.3f));
        // Scene.Fighter already gives the fighter a NodeFollower; the test drives it by hand
        // through Follow.
        NodeFollower follower = fighter.GetComponent<NodeFollower>();
        Transform target = Build.Object("Target", new Vector2(0f, 3.3f)).transform;
        Host.Frame();

        // Five seconds of following must bring the fighter onto the platform near x = 0 at y =
        // 3.3.
        Follow(follower, target, 5f);
        Assert.True(Mathf.Abs(fighter.transform.position.x) < 2f);
        Assert.Equal(3.3f, fighter.transform.position.y, 1);

        target.position = new Vector2(-6f, 0.3f);
        // Sending the target back to the floor at x = -6 must bring the fighter down off the
        // platform and left of x = -3.
        Follow(follower, target, 5f);
        Assert.True(fighter.transform.position.x < -3f);
        Assert.Equal(0.3f, fighter.transform.position.y, 1);

        // A new path replaces one partly followed: the follower starts on it from its first node.
        target.position = new Vector2(6f, 0.3f);
        // With requestEvery 50 a one-second Follow runs 50 frames and requests a path only on
        // frame 0.
        Follow(follower, target, 1f, 50);
        float x = fighter.transform.position.x;
        // The new target is 1.5 units behind the fighter, so passing requires it to turn round
        // rather than finish the old path.
        target.position = new Vector2(x - 1.5f, 0.3f);
        Follow(follower, target, 1f, 50);
        Assert.True(fighter.transform.position.x < x - 1f);
    }

    /// <summary>
    /// Runs seconds × 50 frames, asking for a new path every requestEvery frames and advancing
    /// along the current path every frame; for 5 seconds and the default of 5 that is 250 frames
    /// and 50 requests.
    /// </summary>
    private static void Follow(NodeFollower follower, Transform target, float seconds, int requestEvery = 5)
    {
        for (int frame = 0; frame < seconds * 50; frame++)
        {
            if (frame % requestEvery == 0)
            {
                follower.RequestPath(target);
            }
            follower.FollowPath();
            Host.Frame();
        }
    }

    [Fact]
    public void PathRequestManagerV5RunsAThreadPerObjectAndNodeFollowerV5FollowsItsPath()
    {
        Scene.Level();
        // A wide grid, so that searches across it run for a while: one is aborted while running, two overlap.
        GridSO grid = Build.Asset<GridSO>("gridWorldSize", new Vector2(100f, 100f), "orgin", new Vector2(-50f, -50f), "nodeDiameter", 0.5f, "nodeMargin", 0.3f);
        Build.Object("WidePathRequestManager", Vector2.zero).Add<PathRequestManager>("pathFinder", Build.Asset<PathfinderNodeSO>("grid", grid));
        GameObject manager = Build.Inactive("PathRequestManagerV5", Vector2.zero);
        // The manager is given the grid before activation, like the grid components above.
        PathRequestManagerV5 v5 = manager.Add<PathRequestManagerV5>("gridData", grid);
        manager.SetActive(true);
        Transform target = Build.Object("Target", new Vector2(4f, 0.3f)).transform;
        GameObject fighter = Scene.Fighter(new Vector2(-6f, 0.3f), go => go.Add<NodeFollowerV5>("target", target, "timer", 0.5f));
        Host.Frame();

        List<string> delivered = new List<string>();
        // The last argument is a key; this request and the next one share key 1.
        v5.RequestPath(new Vector2(-45f, 45f), new Vector2(45f, -45f), path => delivered.Add("first " + path.Count), 1);
        Host.Frame();
        // The sleep gives the first search time to be running on its thread when the second
        // request with the same key arrives.
        System.Threading.Thread.Sleep(50);
        v5.RequestPath(new Vector2(-6f, 0.3f), new Vector2(2f, 0.3f), path => delivered.Add("second " + path.Count), 1);
        // Keys 2 and 3 differ from 1 and from each other, so both of these searches must finish
        // and deliver.
        v5.RequestPath(new Vector2(45f, 45f), new Vector2(-45f, -45f), path => delivered.Add("other " + path.Count), 2);
        v5.RequestPath(new Vector2(-45f, 45f), new Vector2(45f, -45f), path => delivered.Add("at once " + path.Count), 3);
        // Three hundred frames with 10 ms sleeps give the threads real time to finish and deliver
        // their callbacks.
        for (int frame = 0; frame < 300; frame++)
        {
            Host.Frame();
            System.Threading.Thread.Sleep(10);
        }

        // Of the two key-1 requests only the second delivers, with 16 nodes; the first delivers
        // nothing.
        Assert.Equal(new[] { "second 16" }, delivered.Where(d => d.StartsWith("first") || d.StartsWith("second")));
        Assert.Contains("other 196", delivered);
        Assert.Contains("at once 195", delivered);
        // The fighter's own NodeFollowerV5, asking every 0.5 s, must have taken it from x = -6
        // past x = -2.
        Assert.True(fighter.transform.position.x > -2f);

        // A new path replaces one partly followed: the follower starts on it from its first node.
        NodeFollowerV5 follower = fighter.GetComponent<NodeFollowerV5>().With("timer", 1000f);
        float x = fighter.transform.position.x;
        // A hand-made path of 12 nodes stepping left by 0.5 from the fighter's position.
        follower.SetPath(Enumerable.Range(1, 12).Select(i => grid.WorldPointToNode(new Vector2(x - i * 0.5f, 0.3f))).ToList());
        Host.Run(0.5f);
        x = fighter.transform.position.x;
        // The replacement path has two nodes, 0.5 and 1 units to the right of where the fighter
        // now is.
        follower.SetPath(new List<NodeV4> { grid.WorldPointToNode(new Vector2(x + 0.5f, 0.3f)), grid.WorldPointToNode(new Vector2(x + 1f, 0.3f)) });
        Host.Run(0.5f);
        Assert.True(fighter.transform.position.x > x + 0.5f);
    }

    [Fact]
    public void PathfinderV6FindsPathsOnItsOwnThread()
    {
        Scene.Level();
        Host.Frame();
        // The grid is read from the level only after a frame, and the second constructor argument
        // is false here and true below.
        PathfinderV6 pathfinder = new PathfinderV6(Scene.Grid, false);
        List<NodeV4> found = null;
        PathRequest request = new PathRequest(new Vector2(-6f, 0.3f), new Vector2(6f, 0.3f), path => found = path);

        // FindPath with a callback that forwards the result runs synchronously: found is set
        // before the next line.
        pathfinder.FindPath(request, result => result.callback(result.path));
        Assert.Same(Scene.Grid.WorldPointToNode(new Vector2(6f, 0.3f)), found.Last());
        Assert.DoesNotContain(found, n => n.type == NodeV4.NodeType.Wall);

        new PathfinderV6(Scene.Grid, true).FindPath(request, result => result.callback(result.path));
        Assert.Same(Scene.Grid.WorldPointToNode(new Vector2(6f, 0.3f)), found.Last());

        found = null;
        // StartThread returns at once with the status Running; Join waits for the thread, after
        // which the path has 24 nodes.
        pathfinder.StartThread(request, result => result.callback(result.path));
        Assert.Equal(PathfinderV6.ThreadStatus.Running, pathfinder.Status);
        pathfinder.Thread.Join();
        Assert.Equal(24, found.Count);
        // After StopThread the status is Stopped and a later FindPath delivers nothing, which the
        // reset of found to null makes visible.
        pathfinder.StopThread();
        Assert.Equal(PathfinderV6.ThreadStatus.Stopped, pathfinder.Status);
        found = null;
        pathfinder.FindPath(request, result => result.callback(result.path));
        Assert.Null(found);
    }

    [Fact]
    public void PathfinderNodeSONeverStepsDownIntoAPlatformSimplifiesToTheTurnsAndGivesNoPathIntoACage()
    {
        Scene.Level();
        // Blocks at both ends of the gap under the floor close it into a cage.
        Build.Solid("CageL", new Vector2(-8.5f, -1f), new Vector2(1f, 2f), "Wall").SetActive(true);
        Build.Solid("CageR", new Vector2(8.5f, -1f), new Vector2(1f, 2f), "Wall").SetActive(true);
        Host.Frame();
        PathfinderNodeSO pathfinder = Build.Asset<PathfinderNodeSO>("grid", Scene.Grid);
        List<NodeV4> path = null;
        // A search from the platform top down to the floor below it must contain no Platform node
        // yet still end on the floor node.
        pathfinder.FindPath(new PathRequest(new Vector2(0f, 3.3f), new Vector2(0f, 0.3f), p => { }), result => path = result.path);
        Assert.DoesNotContain(path, n => n.type == NodeV4.NodeType.Platform);
        Assert.Same(Scene.Grid.WorldPointToNode(new Vector2(0f, 0.3f)), path.Last());

        pathfinder.With("simplify", true).FindPath(new PathRequest(new Vector2(-6f, 0.3f), new Vector2(6f, 0.3f), p => { }), result => path = result.path);
        // The simplified path from x = -6 to x = 6 keeps only three nodes, at x = -5.25, 5.75 and
        // 6.25.
        Assert.Equal(new[] { -5.25f, 5.75f, 6.25f }, path.Select(n => n.WorldPos.x));
        // The expected distance is written as 14 × 2 + 10 × 3, that is 58.
        Assert.Equal(14 * 2 + 10 * 3, pathfinder.GetDistanceNode(Scene.Grid.WorldPointToNode(Vector2.zero), Scene.Grid.WorldPointToNode(new Vector2(2.5f, 1f))));
        Assert.Same(Scene.Grid.WorldPointToNode(new Vector2(0f, 4f)), Scene.Grid.WorldPointToNode(new Vector2(-50f, 50f)));

        // path is cleared first so that the null check below sees a search that delivers no path,
        // not the previous result.
        path = null;
        pathfinder.FindPath(new PathRequest(new Vector2(-6f, 0.3f), new Vector2(0f, -1.75f), p => { }), result => path = result.path);
        // The point under the floor between the two blocks is a node of type None.
        Assert.Equal(NodeV4.NodeType.None, Scene.Grid.WorldPointToNode(new Vector2(0f, -1.75f)).type);
        Assert.Null(path);
    }

    [Fact]
    public void HeapRemovesNodesInOrderOfTheirCost()
    {
        // Nine distinct costs in scrambled order; each node gets its cost both as the second
        // constructor argument and as gCost.
        int[] costs = { 7, 3, 9, 1, 5, 8, 2, 6, 4 };
        Heap<NodeV4> heap = new Heap<NodeV4>(costs.Length);
        foreach (int cost in costs)
        {
            heap.AddItem(new NodeV4(Vector2.zero, cost, 0) { gCost = cost });
        }
        // The node with cost 6 is dropped to gCost 0 after insertion, so UpdateItem must move it
        // to the root.
        NodeV4 cheaper = heap.Items.First(n => n.gCost == 6);
        cheaper.gCost = 0;
        heap.UpdateItem(cheaper);

        List<int> order = new List<int>();
        // Removing roots until empty reads the nodes back by GridX, giving 6 first and then 1 to 9
        // without 6.
        while (heap.ItemCount > 0)
        {
            order.Add(heap.RemoveRoot().GridX);
        }
        Assert.Equal(new[] { 6, 1, 2, 3, 4, 5, 7, 8, 9 }, order);
    }
}
