/*
 * Plays one randomly chosen clip from the asset's list on the caller's AudioSource; a null or
 * empty list plays nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MyScriptableObjects/Audio/RandomAudioPlayer")]
public class AudioSO : ScriptableObject
{
    [SerializeField] private AudioClip[] audioClips;

    public void PlayAudio(AudioSource source)
    {
        if (audioClips == null || audioClips.Length == 0)
        {
            return;
        }
        
        // The integer overload of Random.Range excludes its upper bound, so every clip index is
        // reachable and none past the end.
        source.PlayOneShot(audioClips[Random.Range(0, audioClips.Length)]);
    }
}
