/*
 * Scores walking to a power-up globe and, when chosen, makes it the agent's path target. The
 * agent's own state gives one factor, and each globe in GameData is scored by powerup and mono
 * considerations, keeping the best. Blackboard keys come from powerupName: the best globe's root
 * goes under powerupName and the score under powerupName + "SCORE". Several assets of this type
 * can share one selector as long as their names differ.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/TakePowerupDecision2")]
public class TakePowerupDecision2 : Decision2
{
    /// <summary>
    /// Two assets with the same name share keys, so the one scored later overwrites the other's
    /// target and score.
    /// </summary>
    [SerializeField] string powerupName = "";
    [SerializeField] List<PlayerConsideration> selfConsiderations = null;
    [SerializeField] List<PowerupConsideration> powerupConsiderations = null;
    [SerializeField] List<MonoConsideration> monoConsiderations = null;

    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float overallScore = 1.0f;
        float takePowerupScore = 1.0f;

        float specificPowerupScore = 0.0f;
        float maxPowerupScore = 0.0f;
        int targetPowerupIndex = -1;

        PlayerInfo self = utilityAgent.Self;
        List<GlobeScript> powerupList = utilityAgent.GameData.PowerupList;

        for (int i = 0; i < selfConsiderations.Count; i++)
        {
            float consScore = selfConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, self);
            takePowerupScore *= Compensate(consScore, selfConsiderations.Count);
        }

        for (int i = 0; i < powerupList.Count; i++)
        {
            specificPowerupScore = 1.0f;

            for (int j = 0; j < powerupConsiderations.Count; j++)
            {
                float powerupConsScore = powerupConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, powerupList[i]);
                // Both consideration lists form one product per globe, so their combined count is
                // passed for every factor.
                specificPowerupScore *= Compensate(powerupConsScore, powerupConsiderations.Count + monoConsiderations.Count);
            }

            for (int j = 0; j < monoConsiderations.Count; j++)
            {
                float monoConsScore = monoConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, powerupList[i]);
                specificPowerupScore *= Compensate(monoConsScore, powerupConsiderations.Count + monoConsiderations.Count);
            }

            // Ties keep the first globe, and a globe must score above 0 to be picked; otherwise
            // the stored target from an earlier scoring stays.
            if (specificPowerupScore > maxPowerupScore)
            {
                maxPowerupScore = specificPowerupScore;
                targetPowerupIndex = i;

                blackBoard.Write(powerupName, powerupList[targetPowerupIndex].transform.root);
            }
        }

        overallScore = overallScore *
               Compensate(takePowerupScore, 2) *
               Compensate(maxPowerupScore, 2);

        blackBoard.Write(powerupName + "SCORE", overallScore);

        return overallScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        // Reads the target ScoreDecision stored under powerupName; clearing "stopFollowing" lets
        // Update path toward it.
        blackBoard.Write("targetToFollow", blackBoard.Read<Transform>(powerupName));
        blackBoard.Write("stopFollowing", false);
        Debug.Log("TAKE " + powerupName + " POWERUP DECISION: " + blackBoard.Read<float>(powerupName + "SCORE"));
    }
}
