/*
 * Silences all game audio on start by setting the global AudioListener volume to zero.
 */
using UnityEngine;

public class MuteAudio : MonoBehaviour
{
    void Start()
    {
        AudioListener.volume = 0;
    }
}
