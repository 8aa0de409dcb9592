/*
 * Scores each of its decisions for an agent and executes only the highest scorer.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI/DecisionSelector")]
public class DecisionSelector : ScriptableObject
{
    [SerializeField]
    private List<Decision> decisions;
    public void SelectDecision(UtilityAgent decisionTaker, BlackBoard blackBoard)
    {
        float best = float.NegativeInfinity;
        int bestIndex = -1;

        for (int i = 0; i < decisions.Count; i++)
        {
            float score = decisions[i].ScoreDecision(decisionTaker, blackBoard);
            // Because the comparison is strict, the earliest decision wins a tie, and a NaN score
            // is never picked.
            if (score > best)
            {
                best = score;
                bestIndex = i;
            }
        }

        // Nothing runs if the list is empty or no decision scores above negative infinity.
        if (best > float.NegativeInfinity)
        {
            decisions[bestIndex].Execute(decisionTaker, blackBoard);
        }
    }
}
