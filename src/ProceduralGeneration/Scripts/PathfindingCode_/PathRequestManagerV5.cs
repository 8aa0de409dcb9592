using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using System.Linq;

/// <summary>
/// Keeps at most one path thread per game object ID and starts at most one queued request per
/// frame.
/// </summary>
public class PathRequestManagerV5 : MonoBehaviour
{

    // singleton instance
    private static PathRequestManagerV5 instance;
    // The grid whos data we want to query.
    [SerializeField] private GridSO gridData;

    // Max number of threads
    [SerializeField] int maxJobs;

    // dictionary to look up job/thread(value) given an id(key) (which is assosiated with the object calling the job)
    private Dictionary<int, RequestData> currentJobs;
    // List of ToDo jobs
    private List<RequestData> toDoJobs;
    

    public GridSO GridData 
    {
        get {return gridData;}
    }

    // awake runs before all start functions are called, is used to initilize objects that may be recieved by oder start functions
    private void Awake()
    {
        instance = this;
    }

    public static PathRequestManagerV5 GetInstance()
    {
        return instance;
    }

    void Start()
    {
        // The inspector value of maxJobs is replaced by the number of HitBox-tagged objects.
        maxJobs = GameObject.FindGameObjectsWithTag("HitBox").Length;
        currentJobs = new Dictionary<int, RequestData>();
        toDoJobs = new List<RequestData>();
    }


    void Update()
    {
        //iteratore over keys
        Debug.Log("nr of threads: " + currentJobs.Count);
        // ToList copies the keys because entries are reassigned inside the loop. Changing values
        // while enumerating the live key collection would throw.
        foreach (int key in currentJobs.Keys.ToList())
        {
            // check if current job exists or if the job is done
            if (currentJobs[key].job != null && currentJobs[key].job.jobDone)
            {
                // The callback runs here on the main thread, not on the worker thread that
                // computed the path.
                currentJobs[key].job.NotifyComplete();
                // RequestData is a struct, so it will always retain value outside of the scope when this function ends. So it must be reset to clear out the request data that is no longer needed.
                currentJobs[key] = new RequestData(key, null, currentJobs[key].jobThread);
            }
        }

        // Requests start one per frame. Five queued requests take five frames to all begin.
        if (toDoJobs.Count > 0)
        {
            if (currentJobs.ContainsKey(toDoJobs[0].goID) && currentJobs[toDoJobs[0].goID].jobThread != null)
            {
                // abort thread to prevent multiple thread assosiated with one gameobject / one request.
                currentJobs[toDoJobs[0].goID].jobThread.Abort();
            }
            // job is non-null again here, so the completion check above will notify this job when
            // it finishes.
            currentJobs[toDoJobs[0].goID] = new RequestData(toDoJobs[0].goID, toDoJobs[0].job, toDoJobs[0].jobThread);
            currentJobs[toDoJobs[0].goID].jobThread.Start();
            toDoJobs.RemoveAt(0);
        }
    }

    public void RequestPath(Vector2 startPos, Vector2 endPos, PathfindingJobComplete jobDoneCallback, int goID)
    {
        PathfinderV5 pathfinding = new PathfinderV5(gridData, startPos, endPos, jobDoneCallback);

        // pathfinding.CallFindPath is a method
        Thread pathThread = new Thread(new ThreadStart(pathfinding.CallFindPath));
        toDoJobs.Add(new RequestData(goID, pathfinding, pathThread));
    }

    /// <summary>
    /// Receives the found path, which is empty when no route was found.
    /// </summary>
    public delegate void PathfindingJobComplete(List<NodeV4> path);
}
