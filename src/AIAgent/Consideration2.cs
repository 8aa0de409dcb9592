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
        float finalScore = 0;
        float normalizedX = PrepareX(utilityAgent, blackBoard, target);
        float curveSlope = Slope;
        float curveExp = Exp;
        float curveXOffset = XOffset;
        float curveYOffset = YOffset;

        if (curveType == CurveType.Linear)
        {
            finalScore = curveSlope * Mathf.Pow((normalizedX - curveXOffset), curveExp) + curveYOffset;
            return Mathf.Clamp01(finalScore);
        }
        else if (curveType == CurveType.Logistic)
        {
            finalScore = curveExp / (1 + Mathf.Pow(1000 * curveSlope * Mathf.Exp(1f), -normalizedX + curveXOffset)) + curveYOffset;
            return Mathf.Clamp01(finalScore);
        }
        else if (curveType == CurveType.Sine)
        {
            finalScore = curveSlope * Mathf.Sin(curveExp * normalizedX + curveXOffset) + curveYOffset;
            return Mathf.Clamp01(finalScore);
        }
        else
        {
            return finalScore;
        }
    }
}
