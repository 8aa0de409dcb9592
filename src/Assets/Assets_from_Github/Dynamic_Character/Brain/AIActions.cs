using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Some extra actions to do if you think it nessacary
/// </summary>


public class AIActions : MonoBehaviour
{
    public static void GoToPosition(MovementV3 movement, Vector2 position)
    {
        movement.StopCoroutine(AtoBCoroutine(movement, position));
        movement.StartCoroutine(AtoBCoroutine(movement, position));

    }
    public static void GoToPosition(MovementV3 movement, Vector3 position, float duration)
    {
        movement.StopCoroutine(AtoBCoroutine(movement, position, duration));
        movement.StartCoroutine(AtoBCoroutine(movement, position, duration));

    }

    public static void DoAction(MonoBehaviour runner, System.Action action, float duration)  //you need to pass func pointer
    {
        runner.StopCoroutine(TimedActionCoroutine(action, duration));
        runner.StartCoroutine(TimedActionCoroutine(action, duration));
    }
    //Actions
    private static IEnumerator AtoBCoroutine(MovementV3 movement ,Vector3 position)
    {

        Transform runner = movement.transform.root;
        //Note that you cannot call these control function when the gameobject is inactive
        while (!Mathf.Approximately(runner.position.x, position.x) || !Mathf.Approximately(runner.position.y, position.y) )
        {
                Vector2 distanceVector = position - runner.position;

            movement.MoveLR((int)Mathf.Sign(distanceVector.x));
            yield return null;

        }

    }

    private static IEnumerator AtoBCoroutine(MovementV3 movement, Vector3 position, float duration)
    {
        float startTime = Time.time;
        Transform runner = movement.transform.root;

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
            action();

            yield return null;
        }
    }

}
