using System.Collections.Generic;
using System.Threading;
using System;
using UnityEngine;

/// <summary>
/// Runs slow work on background threads and hands Unity calls back through a locked queue that
/// Update drains on the main thread.
/// </summary>
public class ThreadTest : MonoBehaviour
{
    Thread t;
    Vector2 pos = Vector2.one;
    int maxRunningThreads = 5;

    List<Action> functionToRunInMainThread;
    List<Action> functionWaintingToRunOnAMainThread;
    List<Thread> runningThreads;

    void Start()
    {
        Debug.Log("Start    Started");
        functionToRunInMainThread = new List<Action>();
        StartThreadedFunction(
            delegate ()
            { SlowFunctionThatDoesAUnityThing(pos); }
            );
        Debug.Log("Start    Ended");
    }

    void Update()
    {
        // Only Update removes items, so a non-zero Count cannot drop to zero before the lock is
        // taken.
        while(functionToRunInMainThread.Count > 0)
        {
            Action action;
            lock (functionToRunInMainThread)
            {
                action = functionToRunInMainThread[0];
                functionToRunInMainThread.RemoveAt(0);
            }
            // Runs outside the lock so worker threads can keep queueing while the action executes.
            action();
        }

        //THIS IS ALL JUST FOR DEBUG
        if (Input.GetKeyDown(KeyCode.T))
        {
            pos = transform.position;
            StartThreadedFunction(
                delegate ()
                { SlowFunctionThatDoesAUnityThing(pos); }
                );
        }
    }
    /// <summary>
    /// Starts a thread
    /// </summary>
    /// <param name="someFunction"></param>
    //Runs a slow function so it doesn't lag the game
    public void StartThreadedFunction(Action someFunction)
    {
        t = new Thread(new ThreadStart(someFunction));
        t.Start();
    }
    /// <summary>
    /// Add this to the list you will use to make unity calls in the main thread
    /// </summary>
    /// <param name="someFunction"></param>
    private void QueueMainThreadFunction(Action someFunction)
    {
        lock (functionToRunInMainThread)
        {
            functionToRunInMainThread.Add(someFunction);
        }
    }

    /// <summary>
    /// This an example of a function that does unity stuff, this function should be called by or at a start function in a thread.
    /// </summary>
    void SlowFunctionThatDoesAUnityThing(Vector2 pos)
    {
        Thread.Sleep(5000);//slow operation
        // pos is a value copy, so doubling it leaves the field untouched.
        pos *= 2;

        // Transforms may only be changed on the main thread, so the assignment is queued for
        // Update.
        QueueMainThreadFunction(delegate ()
        { transform.position = pos; });
    }
}
