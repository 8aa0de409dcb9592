/*
 * Scores a punch for a utility agent and performs it when chosen. The agent's own state is scored
 * through selfConsiderations, and every other player through enemyConsiderations, keeping only the
 * best enemy. The two products are combined, scaled by rank and stored under "punchScore" so
 * Execute can log it before calling Combat.Punch.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/PunchDecision")]

public class PunchDecision2 : Decision2
{
    [SerializeField] List<PlayerConsideration> selfConsiderations = null;
    [SerializeField] List<PlayerConsideration> enemyConsiderations = null;

    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float overallScore = 0.95f;
        float punchScore = 1.0f;

        float enemyPunchScore;
        float maxEnemyPunchScore = 0.0f;

        PlayerInfo self = utilityAgent.Self;
        List<PlayerInfo> enemyList = utilityAgent.GameData.PlayerList;

        for (int i = 0; i < selfConsiderations.Count; i++)
        {
            float consScore = selfConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, self);
            punchScore *= Compensate(consScore, selfConsiderations.Count);
        }

        for (int i = 0; i < enemyList.Count; i++)
        {
            // Players are told apart by their root transform's instance ID, so the agent never
            // scores itself as an enemy.
            if (enemyList[i].Transf.root.GetInstanceID() != self.Transf.root.GetInstanceID())
            {
                enemyPunchScore = 1.0f;

                for (int j = 0; j < enemyConsiderations.Count; j++)
                {
                    float consScore = enemyConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, enemyList[i]);
                    enemyPunchScore *= Compensate(consScore, enemyConsiderations.Count);
                }

                // Only the best-scoring enemy counts; with no other players maxEnemyPunchScore
                // stays 0.
                if (enemyPunchScore > maxEnemyPunchScore)
                {
                    maxEnemyPunchScore = enemyPunchScore;
                }
            }
        }

        // Starting from 0.95 gives 95% of the combined factors, so with equal factors and rank
        // this loses to a decision that starts from 1.0.
        overallScore = overallScore *
                       Compensate(punchScore, 2) *
                       Compensate(maxEnemyPunchScore, 2);

        // Rewritten each time the decision is scored, so Execute logs the score from the selection
        // that chose it.
        blackBoard.Write("punchScore", overallScore);

        return overallScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        Debug.Log("PUNCH DECISION: " + blackBoard.Read<float>("punchScore"));

        utilityAgent.Self.Combat.Punch();
    }
}
