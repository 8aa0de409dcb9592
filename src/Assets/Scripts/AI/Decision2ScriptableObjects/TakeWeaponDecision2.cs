/*
 * Scores walking to a loose weapon and, when chosen, makes it the agent's path target. The agent's
 * own state gives one factor. Each weapon in GameData is scored by weapon and mono considerations,
 * and the best one's root transform is written to "weaponToTake". Execute moves that into
 * "targetToFollow" and clears "stopFollowing" so UtilityAgent2.Update requests and follows a path
 * to it.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI2/Decisions2/TakeWeaponDecision2")]
public class TakeWeaponDecision2 : Decision2
{
    [SerializeField] List<PlayerConsideration> selfConsiderations = null;
    [SerializeField] List<WeaponConsideration> weaponConsiderations = null;
    [SerializeField] List<MonoConsideration> monoConsiderations = null;

    public override float ScoreDecision(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        float overallScore = 1.0f;
        float takeWeaponScore = 1.0f;

        float specificWeaponScore = 0.0f;
        float maxWeaponScore = 0.0f;
        int targetWeaponIndex = -1;

        PlayerInfo self = utilityAgent.Self;
        List<Weapon> weaponList = utilityAgent.GameData.WeaponList;

        for (int i = 0; i < selfConsiderations.Count; i++)
        {
            float consScore = selfConsiderations[i].ScoreConsideration(utilityAgent, blackBoard, self);
            takeWeaponScore *= Compensate(consScore, selfConsiderations.Count);
        }

        for (int i = 0; i < weaponList.Count; i++)
        {
            specificWeaponScore = 1.0f;

            for (int j = 0; j < weaponConsiderations.Count; j++)
            {
                float weaponConsScore = weaponConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, weaponList[i]);
                // The two lists make one product per weapon, so each factor is passed their
                // combined count.
                specificWeaponScore *= Compensate(weaponConsScore, weaponConsiderations.Count + monoConsiderations.Count);
            }

            for (int j = 0; j < monoConsiderations.Count; j++)
            {
                float monoConsScore = monoConsiderations[j].ScoreConsideration(utilityAgent, blackBoard, weaponList[i]);
                specificWeaponScore *= Compensate(monoConsScore, weaponConsiderations.Count + monoConsiderations.Count);
            }

            // Strict > keeps the first weapon on ties; at least one weapon must score above 0, or
            // "weaponToTake" keeps its earlier value.
            if (specificWeaponScore > maxWeaponScore)
            {
                maxWeaponScore = specificWeaponScore;
                targetWeaponIndex = i;

                // Overwritten each time a new best is found, ending on the best weapon's root.
                blackBoard.Write("weaponToTake", weaponList[targetWeaponIndex].transform.root);
            }
        }

        overallScore = overallScore *
               Compensate(takeWeaponScore, 2) *
               Compensate(maxWeaponScore, 2);

        blackBoard.Write("takeWeaponScore", overallScore);

        return overallScore * rank;
    }

    public override void Execute(UtilityAgent2 utilityAgent, BlackBoard blackBoard)
    {
        // Needs "weaponToTake" from ScoreDecision in the same selection.
        blackBoard.Write("targetToFollow", blackBoard.Read<Transform>("weaponToTake"));
        blackBoard.Write("stopFollowing", false);
        Debug.Log("TAKE WEAPON DECISION: " + blackBoard.Read<float>("takeWeaponScore"));
    }
}
