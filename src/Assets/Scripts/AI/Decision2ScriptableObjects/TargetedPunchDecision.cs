/*
 * Scores and performs a punch on the single enemy stored under "enemyTarget" on the blackboard,
 * rather than searching all players. Execute turns the agent to face that enemy, stops path
 * following, then punches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/TargetedPunchDecision")]

public class TargetedPunchDecision : Decision2
{
    [SerializeField] List<PlayerConsideration> enemyConsiderations = null;

    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float punchScore = 1.0f;

        PlayerInfo target = blackBoard.Read<PlayerInfo>("enemyTarget");

        // Unity's object truth test also treats a destroyed target as absent; in that case the
        // score key is left unwritten.
        if (!target)
        {
            return 0.0f;
        }

        for (int j = 0; j < enemyConsiderations.Count; j++)
        {
            float consScore = enemyConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, target);
            punchScore *= Compensate(consScore, enemyConsiderations.Count);
        }

        blackBoard.Write("targetedPunchScore", punchScore);

        return punchScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        Debug.Log("TARGETED PUNCH: " + blackBoard.Read<float>("targetedPunchScore"));

        PlayerInfo target = blackBoard.Read<PlayerInfo>("enemyTarget");

        if (!target)
        {
            return;
        }

        // Mathf.Sign returns 1 or -1, so this expects facing to be a localScale.x of exactly 1 or
        // -1. For example, a target at x 3 and the agent at x 5 give -1, and a scale of 1 triggers
        // Turn.
        if (Mathf.Sign(target.transform.position.x - utilityAgent.transform.position.x) != utilityAgent.transform.localScale.x)
        {
            utilityAgent.Self.Movement.Turn();
        }

        // Keeps Update from following a path while the punch plays.
        blackBoard.Write("stopFollowing", true);
        utilityAgent.Self.Combat.Punch();
    }
}
