/*
 * Shared asset that lists players, weapons, crates and power-up globes for agents and decisions to
 * search. Each Find method scans its list in order and returns the first entry whose root
 * transform's instance ID matches, or null if none does.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/AI/UtilityAI/GameData")]
public class GameDataSO : ScriptableObject
{
    /// <summary>
    /// These are public fields on a shared asset, so every object that references the asset sees
    /// the same lists.
    /// </summary>
    public List<PlayerInfo> PlayerList;
    public List<Weapon> WeaponList;
    public List<CrateScript> CrateList;
    public List<GlobeScript> PowerupList;

    public PlayerInfo FindPlayerById(int id)
    {
        for (int i = 0; i < PlayerList.Count; i++)
        {
            // The id must be the root's instance ID, the same value PickEnemyDecision compares; a
            // child object's ID does not match.
            if (PlayerList[i].transform.root.GetInstanceID() == id)
            {
                return PlayerList[i];
            }
        }
        return null;
    }

    public Weapon FindWeaponById(int id)
    {
        for (int i = 0; i < WeaponList.Count; i++)
        {
            if (WeaponList[i].transform.root.GetInstanceID() == id)
            {
                return WeaponList[i];
            }
        }
        return null;
    }

    public CrateScript FindCrateById(int id)
    {
        for (int i = 0; i < CrateList.Count; i++)
        {
            if (CrateList[i].transform.root.GetInstanceID() == id)
            {
                return CrateList[i];
            }
        }
        return null;
    }

    public GlobeScript FindGlobeById(int id)
    {
        for (int i = 0; i < PowerupList.Count; i++)
        {
            if (PowerupList[i].transform.root.GetInstanceID() == id)
            {
                return PowerupList[i];
            }
        }
        return null;
    }
}
