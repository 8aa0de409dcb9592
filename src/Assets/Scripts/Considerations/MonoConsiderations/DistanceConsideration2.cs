/*
 * Maps the 2D distance between the roots of the agent and the target into 0..1 over the configured
 * range. For example, min 2, max 10 and distance 6 give (6−2)/8 = 0.5.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Mono/DistanceConsideration2")]
public class DistanceConsideration2 : MonoConsideration
{
    [SerializeField]
    private float maxRange;
    [SerializeField]
    private float minRange;

    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, MonoBehaviour target)
    {
        return Mathf.Clamp01((Vector2.Distance(decisionTaker.transform.root.position, target.transform.root.position) - minRange) / (maxRange - minRange));
    }
}
