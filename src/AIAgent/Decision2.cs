/*
 * Base for a ranked decision: subclasses score and execute themselves.
 */
using UnityEngine;

public abstract class Decision2 : ScriptableObject
{
    [SerializeField]
    protected int rank;
    public int Rank => rank;

    public abstract float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard);
    public abstract void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard);

    /// <summary>
    /// Compensate softens products of many scores. For example, score 0.5 over 4 considerations
    /// gives 0.5 + 0.375 × 0.5 = 0.6875.
    /// </summary>
    protected float Compensate(float score, int considerations)
    {
        float modFactor = 1 - (1f / considerations);
        float makeUpValue = (1 - score) * modFactor;
        return score + (makeUpValue * score);
    }
}
