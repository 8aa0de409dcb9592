/*
 * At scene start, instantiates the brain prefab chosen by each enabled player-settings entry at
 * successive spawn points and passes the settings to the new object's SpriteChanger to set its
 * body sprite.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    [SerializeField] GameObject[] spawnPoints;
    int spIndex;

    [SerializeField] PlayerSettingsDB playerSettingsDB;
    [SerializeField] BrainDB brainDB;

    void Start()
    {
        spIndex = 0;
        SpawnPlayers();
    }

    void SpawnPlayers() //PLAYERSETTING
    {
        PlayerSettings[] ps = playerSettingsDB.PlayerSettings;

        for (int i = 0; i < ps.Length; i++)
        {
            if (!ps[i].Enabled)
            {
                continue;
            }

            PreparePlayer(i, ps[i]);
        }
    }

    void PreparePlayer(int index, PlayerSettings playerSettings)
    {
        GameObject brain = Instantiate(brainDB.BrainDatas[playerSettings.brainIndex].Prefab, spawnPoints[spIndex].transform.position, Quaternion.identity);
        brain.GetComponent<SpriteChanger>().SetBodySprite(playerSettings);

        // Advances only for enabled players, so with players 0 and 2 enabled they take spawn
        // points 0 and 1.
        spIndex++;
    }
}
