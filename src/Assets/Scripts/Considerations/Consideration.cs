/*
 * Base for utility considerations: a subclass turns the agent, blackboard and target into a number
 * x. ScoreConsideration then maps x through the configured curve to a score clamped to 0..1, and
 * Decision multiplies these scores together.
 */
using UnityEngine;

public abstract class Consideration : ScriptableObject
{
    [SerializeField]
    private CurveType curveType;
    [SerializeField]
    private float slope;
    [SerializeField]
    private float exp;
    [SerializeField]
    private float xOffset;
    [SerializeField]
    private float yOffset;

    public abstract float PrepareX(UtilityAgent utilityAgent, BlackBoard blackBoard, Transform target);

    public float ScoreConsideration(UtilityAgent utilityAgent, BlackBoard blackBoard, Transform target)
    {
        float x = PrepareX(utilityAgent, blackBoard, target);
        switch (curveType)
        {
            case CurveType.Linear:
                // With slope 0.5, exp 1, xOffset 0, yOffset 0.2 and x = 1, the score is 0.5 × 1 +
                // 0.2 = 0.7.
                return Mathf.Clamp01(slope * Mathf.Pow(x - xOffset, exp) + yOffset);
            case CurveType.Logistic:
                return Mathf.Clamp01(exp / (1 + Mathf.Pow(1000 * slope * Mathf.Exp(1f), -x + xOffset)) + yOffset);
            case CurveType.Sine:
                return Mathf.Clamp01(slope * Mathf.Sin(exp * x + xOffset) + yOffset);
            default:
                return 0;
        }
    }
}
