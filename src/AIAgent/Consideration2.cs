/*
 * Base for one scored input to the utility AI, generic over the kind of target it judges. A
 * subclass turns the agent, blackboard and target into a raw x in PrepareX, and ScoreConsideration
 * passes that x through the serialized curve and clamps the result to 0..1.
 */
using UnityEngine;

public abstract class Consideration2<T> : ScriptableObject where T : MonoBehaviour
{
    [SerializeField]
    private CurveType curveType;
    public CurveType CurveType => curveType;
    [SerializeField]
    private float slope;
    public float Slope => slope;
    [SerializeField]
    private float exp;
    public float Exp => exp;
    [SerializeField]
    private float xOffset;
    public float XOffset => xOffset;
    [SerializeField]
    private float yOffset;
    public float YOffset => yOffset;

    public abstract float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, T target);

    public float ScoreConsideration(UtilityAgent2 utilityAgent, BlackBoard blackBoard, T target)
    {
        float normalizedX = PrepareX(utilityAgent, blackBoard, target);

        if (curveType == CurveType.Linear)
        {
            // Linear with slope 2, exp 1 and both offsets 0 maps x 0.3 to 0.6, and maps x 0.7 to
            // 1.4, which clamps to 1.
            return Mathf.Clamp01(slope * Mathf.Pow((normalizedX - xOffset), exp) + yOffset);
        }
        else if (curveType == CurveType.Logistic)
        {
            return Mathf.Clamp01(exp / (1 + Mathf.Pow(1000 * slope * Mathf.Exp(1f), -normalizedX + xOffset)) + yOffset);
        }
        else if (curveType == CurveType.Sine)
        {
            return Mathf.Clamp01(slope * Mathf.Sin(exp * normalizedX + xOffset) + yOffset);
        }
        else
        {
            // Any curve type other than the three handled above scores zero.
            return 0;
        }
    }
}
