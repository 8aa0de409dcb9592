/*
 * Caches a player's sibling components for AI code to read and keeps the player in the shared game
 * data's PlayerList while it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    [SerializeField]
    private GameDataSO gameData;

    public Health Health { get; private set; }
    public Energy Energy { get; private set; }

    public Speed Speed { get; private set; }

    public MovementV3 Movement { get; private set; }
    public Combat Combat { get; private set; }
    public CharacterState State { get; private set; }

    public Transform Transf { get; private set; }

    private void OnEnable()
    {
        Health = GetComponent<Health>();
        Energy = GetComponent<Energy>();
        Speed = GetComponent<Speed>();
        Movement = GetComponent<MovementV3>();
        Combat = GetComponent<Combat>();
        State = GetComponent<CharacterState>();
        Transf = GetComponent<Transform>();

        // The properties are filled before the player is added, so anything reading PlayerList
        // sees them already set.
        gameData.PlayerList.Add(this);
    }

    private void OnDisable()
    {
        // Removal on disable, which also runs when the object is destroyed, keeps inactive players
        // out of target searches.
        gameData.PlayerList.Remove(this);
    }
}
