/*
 * Consideration whose raw x is a fixed inspector value; it ignores the agent, blackboard and
 * target, and only the curve shapes it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Mono/ConstantConsideration")]
public class ConstantConsideration2 : MonoConsideration
{
    [SerializeField]
    private float value;
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, MonoBehaviour target)
    {
        return value;
    }
}
