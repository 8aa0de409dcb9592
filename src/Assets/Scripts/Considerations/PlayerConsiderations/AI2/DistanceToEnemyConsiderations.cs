/*
 * Maps the distance between the agent and target roots into 0..1 against the agent's own attack
 * range. For example, range 2 and distance 1 give 0.5, and any distance beyond the range gives 1.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/DistanceToEnemyConsiderations")]
public class DistanceToEnemyConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        float distance = Vector2.Distance(decisionTaker.transform.root.position, target.transform.root.position);
        float minRange = 0;
        float maxRange = decisionTaker.Self.Combat.AttackRange;
        return Mathf.Clamp01((distance - minRange) / (maxRange - minRange));
    }
}
