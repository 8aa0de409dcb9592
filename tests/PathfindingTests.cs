/*
 * Checks that the pathfinding grid built for the level labels cells by what lies around them. It
 * also checks that a path request is answered through its callback on a later frame, ending on the
 * goal cell and passing no wall.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PathfindingTests
{
    [Fact]
    public void GridSOClassifiesTheLevelAndPathRequestManagerReturnsAPathThatAvoidsWalls()
    {
        FightScene.Reset();
        FightScene.Level();
        GridSO grid = FightScene.Pathfinding();
        Host.Frame();

        Assert.Equal(NodeV4.NodeType.Wall, grid.WorldPointToNode(new Vector2(-3f, -0.25f)).type);
        Assert.Equal(NodeV4.NodeType.StandP, grid.WorldPointToNode(new Vector2(-3f, 0.25f)).type);
        Assert.Equal(NodeV4.NodeType.EdgeL, grid.WorldPointToNode(new Vector2(-7.9f, 0.25f)).type);
        Assert.Equal(NodeV4.NodeType.Platform, grid.WorldPointToNode(new Vector2(0f, 2.75f)).type);
        Assert.Equal(NodeV4.NodeType.JumpP, grid.WorldPointToNode(new Vector2(0f, 3.25f)).type);

        List<NodeV4> path = null;
        // The callback only stores the list, so the null check next shows that RequestPath itself
        // does not answer the request.
        PathRequestManager.RequestPath(new PathRequest(new Vector2(-5f, 0.3f), new Vector2(0f, 4f), p => path = p));
        Assert.Null(path);
        Host.Frame();

        Assert.NotEmpty(path);
        // The last node must be the same object the grid gives for the goal point, not merely an
        // equal one.
        Assert.Same(grid.WorldPointToNode(new Vector2(0f, 4f)), path[path.Count - 1]);
        Assert.DoesNotContain(path, node => node.type == NodeV4.NodeType.Wall);
    }
}
