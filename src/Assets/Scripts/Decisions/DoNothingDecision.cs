/*
 * Decision that scores the agent against itself through its mono considerations and, when chosen,
 * only logs. Each compensated score multiplies into a product that starts at 1, and the result is
 * then scaled by rank. With no considerations the score is simply rank.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/DoNothingDecision")]
public class DoNothingDecision2 : Decision2
{
    [SerializeField]
    private List<MonoConsideration> monoConsiderations;
    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float finalScore = 1;
        for (int i = 0; i < monoConsiderations.Count; i++)
        {
            float score = monoConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, utilityAgent);
            finalScore *= Compensate(score, monoConsiderations.Count);
        }
        // The score is stored on the blackboard so that Execute can log it without scoring again.
        blackBoard.Write("doNothingDecision", finalScore * rank);
        return finalScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        Debug.Log("DOING NOTHING:" + blackBoard.Read<float>("doNothingDecision"));
    }
}
