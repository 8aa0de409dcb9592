/*
 * Picks which other player to pursue. Compensated self-consideration scores multiply into a self
 * score. Every other player in the game data is then scored the same way with the enemy
 * considerations, and the leader is written to the blackboard. Execute copies that player into the
 * follow and attack slots and clears the stop flag, so scoring must have written a player first.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/PickEnemyDecision")]
public class PickEnemyDecision2 : Decision2
{
    [SerializeField]
    List<PlayerConsideration> selfConsiderations;
    [SerializeField]
    List<PlayerConsideration> enemyConsiderations;
    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float finalScore = 1;
        float selfScore = 1;
        float enemyScore = 0;

        float bestEnemyScore = 0;
        int bestEnemyIndex = -1;

        PlayerInfo self = utilityAgent.Self;
        for (int i = 0; i < selfConsiderations.Count; i++)
        {
            float score = selfConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, self);
            selfScore *= Compensate(score, selfConsiderations.Count);
        }

        List<PlayerInfo> players = utilityAgent.GameData.PlayerList;

        for (int i = 0; i < players.Count; i++)
        {
            // The agent itself is skipped by comparing root instance IDs.
            if (players[i].Transf.root.GetInstanceID() == self.Transf.root.GetInstanceID())
            {
                continue;
            }
            else
            {
                enemyScore = 1;
                for (int j = 0; j < enemyConsiderations.Count; j++)
                {
                    float score = enemyConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, players[i]);
                    enemyScore *= Compensate(score, enemyConsiderations.Count);
                }

                //check for best enemy
                if (enemyScore > bestEnemyScore)
                {
                    bestEnemyScore = enemyScore;
                    bestEnemyIndex = i;
                    blackBoard.Write("enemyTarget", players[bestEnemyIndex]); //Last enemy that has the highest score
                }
            }
        }

        // Both parts are compensated as if there were two considerations. For example, self 0.8
        // gives 0.88 and best enemy 0.5 gives 0.625, so the result is 0.55 before rank. The
        // blackboard copy excludes rank.
        finalScore *= Compensate(selfScore, 2) * Compensate(bestEnemyScore, 2);
        blackBoard.Write("enemyTargetScore", finalScore);
        return finalScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        // The follow slot receives the player's root transform, while the attack slot receives the
        // PlayerInfo itself.
        blackBoard.Write("targetToFollow", blackBoard.Read<PlayerInfo>("enemyTarget").transform.root);
        blackBoard.Write("stopFollowing", false);
        blackBoard.Write("targetToAttack", blackBoard.Read<PlayerInfo>("enemyTarget"));
        Debug.Log("PICK ENEMY DECISION: " + blackBoard.Read<float>("enemyTargetScore"));
    }
}
