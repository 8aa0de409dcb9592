/*
 * Base for utility decisions: ScoreDecision multiplies the compensated scores of all
 * considerations for the blackboard's targetToFollow and scales the product by rank, and
 * subclasses supply Execute.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Decision : ScriptableObject
{
    [SerializeField]
    protected int rank;
    public int Rank => rank;
    [SerializeField]
    protected List<Consideration> considerations;

    public virtual float ScoreDecision(UtilityAgent utilityAgent, BlackBoard blackBoard)
    {
        Transform target = blackBoard.Read<Transform>("targetToFollow");
        if (!target)
        {
            return 0;
        }

        // With no considerations the loop never runs, so the score is just rank.
        float finalScore = 1;
        foreach (Consideration consideration in considerations)
        {
            finalScore *= Compensate(consideration.ScoreConsideration(utilityAgent, blackBoard, target), considerations.Count);
        }
        return finalScore * rank;
    }

    public abstract void Execute(UtilityAgent utilityAgent, BlackBoard blackBoard);

    protected float Compensate(float score, int considerations)
    {
        // Lifts scores to offset products shrinking over many considerations: score 0.5 with 4
        // considerations gives makeUp 0.5 × 0.75 = 0.375 and a result of 0.6875.
        float makeUpValue = (1 - score) * (1 - (1f / considerations));
        return score + (makeUpValue * score);
    }
}
