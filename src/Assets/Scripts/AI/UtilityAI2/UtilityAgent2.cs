/*
 * Drives an AI player each frame. It does nothing at 0 HP and ducks when an attack is about to
 * land; otherwise it runs the target selector and then the action selector every decisionRate
 * seconds. Decisions steer it only through the shared blackboard: "targetToFollow" is re-requested
 * as a path at most every 0.1 s, and the path is followed unless "stopFollowing" is set.
 */
using UnityEngine;

public class UtilityAgent2 : MonoBehaviour
{
    [SerializeField] GameDataSO gameData = null;
    [SerializeField] float decisionRate = 0.25f;

    NodeFollower follower;

    [SerializeField] DecisionSelector2 targetSelector = null;
    [SerializeField] DecisionSelector2 actionSelector = null;

    float lastDecisionTime;
    float lastRequestTime;

    BlackBoard blackBoard;

    System.Diagnostics.Stopwatch sw;

    public GameDataSO GameData
    {
        get
        {
            return gameData;
        }
    }

    public PlayerInfo Self { get; private set; }

    private void Start()
    {
        Self = GetComponent<PlayerInfo>();
        follower = GetComponent<NodeFollower>();
        blackBoard = new BlackBoard();
        sw = new System.Diagnostics.Stopwatch();
    }

    private void Update()
    {
        // Exact comparison works because Health clamps HP at 0.
        if (Self.Health.CurrentHP == 0.0f)
        {
            return;
        }

        // Ducking takes priority and skips decisions and movement for this frame.
        if (SenseDangeFast() && Self.Energy.CurrentEnergy > 0.0f && !Self.Health.IsInvulPowerUp.Value)
        {
            Self.Combat.Duck();
            return;
        }

        if (Time.time >= lastDecisionTime + decisionRate)
        {
            sw.Start();
            // Target selection runs first, so action decisions scored in the same tick see its
            // blackboard writes.
            targetSelector.SelectDecision(this, blackBoard);
            actionSelector.SelectDecision(this, blackBoard);
            lastDecisionTime = Time.time;
            sw.Stop();

            Debug.Log("DECISION SELECTION TOOK: " + sw.ElapsedMilliseconds + "ms");
            // Reset so the next log shows only that one selection's time.
            sw.Reset();
        }

        // Path requests are limited to one per 0.1 s, independent of decisionRate.
        if (Time.time >= lastRequestTime + 0.1f && blackBoard.Read<Transform>("targetToFollow"))
        {
            follower.RequestPath(blackBoard.Read<Transform>("targetToFollow"));
            lastRequestTime = Time.time;
        }

        if (!blackBoard.Read<bool>("stopFollowing"))
        {
            follower.FollowPath();
        }
    }

    /// <summary>
    /// True when another player is attacking, is within its attack range plus 0.1 horizontally and
    /// within 0.1 vertically, and faces this agent. Example: an attacker at x 0 with localScale.x
    /// 1, the agent at x 1.5 and range 1.6 give 1.5 ≤ 1.7 and matching signs of 1, so it returns
    /// true.
    /// </summary>
    bool SenseDangeFast()
    {
        PlayerInfo[] playerList = gameData.PlayerList.ToArray();


        for (int i = 0; i < playerList.Length; i++)
        {
            if (playerList[i].Transf.root.GetInstanceID() != Self.Transf.GetInstanceID())
            {
                if (playerList[i].Combat.IsAttacking &&
                    Mathf.Abs(playerList[i].Transf.position.x - Self.Transf.position.x) <= playerList[i].Combat.AttackRange + 0.1f &&
                    Mathf.Abs(playerList[i].Transf.position.y - Self.Transf.position.y) < 0.1f &&
                    Mathf.Sign((Self.Transf.position.x - playerList[i].Transf.position.x)) == Mathf.Sign(playerList[i].Transf.root.localScale.x))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
