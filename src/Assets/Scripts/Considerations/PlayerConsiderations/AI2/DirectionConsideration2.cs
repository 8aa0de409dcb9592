/*
 * Returns 1 when the sign of the target's x offset from the agent equals the agent's local x
 * scale, and 0 otherwise. Mathf.Sign gives 1 for a zero offset.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Considerations2/Player/DirectionConsideration")]
public class DirectionConsideration2 : PlayerConsideration
{
    public override float PrepareX(UtilityAgent2 decisionTaker, BlackBoard blackBoard, PlayerInfo target)
    {
        if (Mathf.Sign(target.Transf.root.position.x - decisionTaker.transform.root.position.x) != decisionTaker.transform.localScale.x)
        {
            return 0;
        }
        return 1;
    }
}
