/*
 * Scores every listed decision for the agent and its blackboard, then runs Execute on the top
 * scorer only, so scoring always happens before executing within one call.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/DecisionSelector2")]
public class DecisionSelector2 : ScriptableObject
{
    [SerializeField] List<Decision2> decisions = null;

    public void SelectDecision(UtilityAgent2 decisionTaker, BlackBoard blackBoard)
    {
        float scoredDecision;
        float maxScore = float.NegativeInfinity;
        int indexFinal = -1;

        for (int i = 0; i < decisions.Count; i++)
        {
            scoredDecision = decisions[i].ScoreDecision(decisionTaker, blackBoard);

            // Strict comparison means a tie keeps the earlier entry in the list.
            if (scoredDecision > maxScore)
            {
                maxScore = scoredDecision;
                indexFinal = i;
            }
        }

        // Nothing runs for an empty list or when no score beats negative infinity, for example
        // when every score is NaN.
        if (maxScore > float.NegativeInfinity)
        {
            decisions[indexFinal].Execute(decisionTaker, blackBoard);
        }
    }
}
