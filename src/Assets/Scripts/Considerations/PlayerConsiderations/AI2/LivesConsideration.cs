/*
 * Maps the target's current lives into 0..1 over the configured range. For example, min 0, max 3
 * and two lives give about 0.67.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/LivesConsideration")]
public class LivesConsideration : PlayerConsideration
{
    [SerializeField]
    private float minRange;
    [SerializeField]
    private float maxRange;
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        return Mathf.Clamp01((target.Health.CurrentLives - minRange) / (maxRange - minRange));
    }
}
