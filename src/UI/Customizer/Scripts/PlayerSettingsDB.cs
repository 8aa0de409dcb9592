/*
 * Groups PlayerSettings assets in one serialized array.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/CharacterCustomizer/PlayerSettingsDB")]
public class PlayerSettingsDB : ScriptableObject
{
    [SerializeField] private PlayerSettings[] playerSettings;

    public PlayerSettings[] PlayerSettings
    {
        get { return playerSettings; }
    }
}
