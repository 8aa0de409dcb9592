/*
 * Scores walking to a crate and, when chosen, hands that crate to the agent's path following. The
 * agent's own state gives one factor. Each crate in GameData is scored by weapon and mono
 * considerations applied to the weapon inside it, and the best crate's root transform is written
 * to "crateToTake". Execute copies it into "targetToFollow" and clears "stopFollowing", which
 * UtilityAgent2.Update reads to request and follow a path.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/TakeCrateDecision")]

public class TakeCrateDecision : Decision2
{
    [SerializeField] List<PlayerConsideration> selfConsiderations = null;
    [SerializeField] List<WeaponConsideration> weaponConsiderations = null;
    [SerializeField] List<MonoConsideration> monoConsiderations = null;

    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float overallScore = 1.0f;
        float takeCrateScore = 1.0f;

        float specificCrateScore = 0.0f;
        float maxCrateScore = 0.0f;
        int targetCrateIndex = -1;

        PlayerInfo self = utilityAgent.Self;
        List<CrateScript> crateList = utilityAgent.GameData.CrateList;

        for (int i = 0; i < selfConsiderations.Count; i++)
        {
            float consScore = selfConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, self);
            takeCrateScore *= Compensate(consScore, selfConsiderations.Count);
        }

        for (int i = 0; i < crateList.Count; i++)
        {
            specificCrateScore = 1.0f;

            for (int j = 0; j < weaponConsiderations.Count; j++)
            {
                float weaponConsScore = weaponConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, crateList[i].WeaponInside);
                // Weapon and mono considerations form one product per crate, so the combined count
                // of both lists is passed for every factor.
                specificCrateScore *= Compensate(weaponConsScore, weaponConsiderations.Count + monoConsiderations.Count);
            }

            for (int j = 0; j < monoConsiderations.Count; j++)
            {
                float monoConsScore = monoConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, crateList[i].WeaponInside);
                specificCrateScore *= Compensate(monoConsScore, weaponConsiderations.Count + monoConsiderations.Count);
            }

            // Strict > keeps the first crate on ties. A crate must score above 0 to be picked; if
            // none does, "crateToTake" keeps whatever was written earlier.
            if (specificCrateScore > maxCrateScore)
            {
                maxCrateScore = specificCrateScore;
                targetCrateIndex = i;

                // Written each time a new best appears, so after the loop the key holds the best
                // crate's root.
                blackBoard.Write("crateToTake", crateList[targetCrateIndex].transform.root);
            }
        }

        overallScore = overallScore *
               Compensate(takeCrateScore, 2) *
               Compensate(maxCrateScore, 2);

        blackBoard.Write("takeCrateScore", overallScore);

        return overallScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        // Depends on ScoreDecision having filled "crateToTake" earlier in the same selection.
        blackBoard.Write("targetToFollow", blackBoard.Read<Transform>("crateToTake"));
        blackBoard.Write("stopFollowing", false);
        Debug.Log("TAKE CRATE DECISION: " + blackBoard.Read<float>("takeCrateScore"));
    }
}
