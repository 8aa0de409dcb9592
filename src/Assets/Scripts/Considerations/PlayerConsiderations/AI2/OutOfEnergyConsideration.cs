/*
 * Returns 1 only when the target's current energy is exactly zero, and 0 otherwise.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/OutOfEnergyConsideration")]
public class OutOfEnergyConsideration : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 utilityAgent, BlackBoard blackBoard, PlayerInfo target)
    {
        if (target.Energy.CurrentEnergy == 0)
        {
            return 1;
        }
        return 0;
    }
}
