/*
 * Drives an agent each frame. While it is alive, two selector assets choose and run decisions at
 * the configured rate, sharing one blackboard. The agent then requests a path to the blackboard's
 * follow target at most every 0.1 s and moves along that path unless the stop flag is set.
 */
using UnityEngine;

public class UtilityAgent : MonoBehaviour
{
    [SerializeField]
    private GameDataSO gameData;
    public GameDataSO GameData 
    {
        get { return gameData; }
    }
    public PlayerInfo Self { get; private set; }

    private NodeFollower follower;
    private Sense sense;

    [SerializeField]
    private DecisionSelector targetSelector;
    [SerializeField]
    private DecisionSelector actionSelector;
    [SerializeField]
    private float decisionRate = 0.1f;
    private float lastTime;
    public float LastDecisionTime { get; private set; }
    private BlackBoard blackBoard;

    private void Start()
    {
        // Both components are taken from the same GameObject, and Update calls into both.
        Self = GetComponent<PlayerInfo>();
        follower = GetComponent<NodeFollower>();
        blackBoard = new BlackBoard();
    }

    void Update()
    {
        // A dead agent (zero HP) makes no decisions and does not move.
        if (Self.Health.CurrentHP == 0)
        {
            return;
        }

        if (Time.time >= LastDecisionTime + decisionRate)
        {
            // The target selector runs before the action selector, so the action selector reads
            // whatever target was written to the blackboard this tick.
            targetSelector.SelectDecision(this, blackBoard);
            actionSelector.SelectDecision(this, blackBoard);
            LastDecisionTime = Time.time;
        }

        if (Time.time >= lastTime + 0.1f)
        {
            if (blackBoard.Read<Transform>("targetToFollow"))
            {
                follower.RequestPath(blackBoard.Read<Transform>("targetToFollow"));
                lastTime = Time.time;
            }
        }

        // Decisions set this flag to hold the agent in place. While it is true, FollowPath is
        // skipped even though new paths are still requested.
        if (!blackBoard.Read<bool>("stopFollowing"))
        {
            follower.FollowPath();
        }

        Debug.Log("player count: " + gameData.PlayerList.Count);
        Debug.Log("crate count: " + gameData.CrateList.Count);
        Debug.Log("weapon count: " + gameData.WeaponList.Count);
        Debug.Log("powerup count: " + gameData.PowerupList.Count);
    }
}
