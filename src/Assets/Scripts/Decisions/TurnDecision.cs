/*
 * Turns the agent. The score is the rank-scaled product of compensated considerations, each judged
 * against the blackboard's attack target, and Execute logs a recomputed score before calling Turn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI/Decisions/TurnDecision")]
public class TurnDecision : Decision
{
    public override float ScoreDecision(UtilityAgent decisionTaker, BlackBoard blackBoard)
    {
        float finalScore = 1;
        Transform enemyTarget = blackBoard.Read<Transform>("targetToAttack");
        // Without an attack target the score is 0 and no considerations run. A 0 still beats
        // negative infinity in DecisionSelector, so this decision can be picked if nothing scores
        // higher.
        if (!enemyTarget)
        {
            return 0;
        }
        for (int i = 0; i < considerations.Count; i++)
        {
            float score = considerations[i].ScoreConsideration(decisionTaker, blackBoard, enemyTarget);
            finalScore *= Compensate(score, considerations.Count);
        }
        return finalScore * rank;
    }

    public override void Execute(UtilityAgent decisionTaker, BlackBoard blackBoard)
    {
        Debug.Log("TURN DECISION: " + ScoreDecision(decisionTaker, blackBoard));

        decisionTaker.Self.Movement.Turn();
    }
}
