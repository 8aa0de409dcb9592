/*
 * Routes path requests to a PathfinderNodeSO and hands the results back to their requesters from
 * Update. RequestPath forwards each request with FindPathCallback, which queues the PathResult.
 * Update drains that queue and invokes each result's own callback with its path. RequestPath goes
 * through the static instance, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathRequestManager : MonoBehaviour
{
    private static PathRequestManager instance;
    Queue<PathResult> results = new Queue<PathResult>();
    [SerializeField] PathfinderNodeSO pathFinder;

    private void Awake()
    {
        // Only the first instance registers; later ones leave the static instance unchanged.
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    private void Start()
    {
        pathFinder.Grid.Setup();
    }

    private void Update()
    {
        if (results.Count > 0)
        {
            // The count is read once, so results queued while the loop drains wait for the next
            // frame.
            int count = results.Count;
            for (int i = 0; i < count; i++)
            {
                PathResult result = results.Dequeue();
                result.callback(result.path);
            }
        }
    }

    public static void RequestPath(PathRequest request)
    {
        instance.pathFinder.FindPath(request, instance.FindPathCallback);
    }

    private void FindPathCallback(PathResult result)
    {
        results.Enqueue(result);
    }

    private void OnDrawGizmos()
    {
        pathFinder.Grid.OnDrawGizmos();
    }
}

public struct PathRequest
{
    public readonly Vector2 startPos;
    public readonly Vector2 endPos;

    public readonly Action<List<NodeV4>> callback;

    public PathRequest(Vector2 startPos, Vector2 endPos, Action<List<NodeV4>> callback)
    {
        this.startPos = startPos;
        this.endPos = endPos;
        this.callback = callback;
    }
}

/// <summary>
/// Carries the requester's callback along with its path, so Update can route the path back without
/// any other lookup.
/// </summary>
public struct PathResult
{
    public readonly List<NodeV4> path;
    public readonly Action<List<NodeV4>> callback;

    public PathResult(List<NodeV4> path, Action<List<NodeV4>> callback)
    {
        this.path = path;
        this.callback = callback;
    }
}
