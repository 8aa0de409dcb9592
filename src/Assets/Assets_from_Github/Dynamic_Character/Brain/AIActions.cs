using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Some extra actions to do if you think it nessacary
/// </summary>


public class AIActions : MonoBehaviour
{
    /// <summary>
    /// Static tables shared by all callers, one per runner. Moves and actions are kept apart so one
    /// kind does not replace the other.
    /// </summary>
    private static readonly Dictionary<MonoBehaviour, Coroutine> moves = new Dictionary<MonoBehaviour, Coroutine>();
    private static readonly Dictionary<MonoBehaviour, Coroutine> actions = new Dictionary<MonoBehaviour, Coroutine>();

    public static void GoToPosition(MovementV3 movement, Vector2 position)
    {
        Utility.RestartCoroutine(moves, movement, AtoBCoroutine(movement, position));

    }
    /// <summary>
    /// A Vector2 passed here becomes a Vector3 with z = 0.
    /// </summary>
    public static void GoToPosition(MovementV3 movement, Vector3 position, float duration)
    {
        Utility.RestartCoroutine(moves, movement, AtoBCoroutine(movement, position, duration));

    }

    /// <summary>
    /// The action runs once every frame for duration seconds, not just once.
    /// </summary>
    public static void DoAction(MonoBehaviour runner, System.Action action, float duration)  //you need to pass func pointer
    {
        Utility.RestartCoroutine(actions, runner, TimedActionCoroutine(action, duration));
    }
    //Actions
    private static IEnumerator AtoBCoroutine(MovementV3 movement ,Vector3 position)
    {

        // Distance is measured from the root transform, not from the movement component's own
        // object.
        Transform runner = movement.transform.root;
        // Mathf.Sign gives 1 for zero, so only a strictly negative difference counts as the target
        // being to the left. The loop stops when the sign flips.
        float side = Mathf.Sign(position.x - runner.position.x);
        //Note that you cannot call these control function when the gameobject is inactive
        //Only moves left or right: ends once the position's x is reached or passed
        while (Mathf.Sign(position.x - runner.position.x) == side)
        {
                // Only the sign of x is used; y plays no part.
                Vector2 distanceVector = position - runner.position;

            movement.MoveLR((int)Mathf.Sign(distanceVector.x));
            yield return null;

        }

    }

    private static IEnumerator AtoBCoroutine(MovementV3 movement, Vector3 position, float duration)
    {
        float startTime = Time.time;
        Transform runner = movement.transform.root;

        // This keeps steering toward the target x until the time runs out, even after reaching it.
        while (Time.time < startTime + duration)
        {

                Vector2 distanceVector = position - runner.position;

            movement.MoveLR((int)Mathf.Sign(distanceVector.x));
            yield return null;

        }
    }

    private static IEnumerator TimedActionCoroutine(System.Action action, float duration)
    {
        float startTime = Time.time;

        while (Time.time < startTime + duration)
        {
            // With a duration of zero or less the loop ends before the action runs at all.
            action();

            yield return null;
        }
    }

}
