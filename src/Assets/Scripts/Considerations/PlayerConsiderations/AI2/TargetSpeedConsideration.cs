/*
 * Compares the attack target's base speed with the agent's own, mapping the difference over the
 * range. For example, min −2, max 2 and speeds 5 against 4 give (1+2)/4 = 0.75. With no attack
 * target, or a dead one, it returns the fixed fallback.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/TargetSpeedConsideration")]
public class TargetSpeedConsideration : PlayerConsideration
{
    [SerializeField]
    private float minRange;
    [SerializeField]
    private float maxRange;
    [SerializeField]
    private float constantValue;
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        PlayerInfo player = blackBoard.Read<PlayerInfo>("targetToAttack");
        if (player && player.Health.CurrentHP > 0)
        {
            return Mathf.Clamp01((player.Speed.BaseSpeed - utilityAgent.Self.Speed.BaseSpeed - minRange) / (maxRange - minRange));
        }
        return constantValue;
    }
}
