/*
 * Consideration base whose target is any MonoBehaviour, so an agent can be scored against itself.
 */
using UnityEngine;
public abstract class MonoConsideration : Consideration2<MonoBehaviour>
{

}
