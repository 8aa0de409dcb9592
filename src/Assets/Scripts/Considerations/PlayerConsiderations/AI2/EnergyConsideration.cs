/*
 * Uses the target's current energy divided by its maximum energy as the raw x.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/EnergyConsideration")]
public class EnergyConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        return target.Energy.CurrentEnergy / target.Energy.MaxEnergy;
    }
}
