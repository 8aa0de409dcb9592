/*
 * Immutable record tying a game object's ID to its PathfinderV5 job and the thread that runs it.
 */
using UnityEngine;
using System.Threading;

public struct RequestData
{
    public readonly int goID;

    public readonly PathfinderV5 job;
    // To run thread in.
    public readonly Thread jobThread;

    public RequestData(int goID, PathfinderV5 job, Thread jobThread)
    {
        this.goID = goID;
        this.job = job;
        this.jobThread = jobThread;
    }

}
