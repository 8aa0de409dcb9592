/*
 * Plays a randomly chosen clip at the point of each collision the attached particle system reports
 * against another object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleAudioScript : MonoBehaviour
{
    [SerializeField] List<AudioClip> audioClips;
    ParticleSystem particleSys;
    List<ParticleCollisionEvent> collisionEvents;

    void Start()
    {
        particleSys = GetComponent<ParticleSystem>();
        collisionEvents = new List<ParticleCollisionEvent>();
    }

    private void OnParticleCollision(GameObject other)
    {
        int count = particleSys.GetCollisionEvents(other, collisionEvents);

        for (int i = 0; i < count; i++)
        {
            // The int Random.Range excludes its upper bound, so with three clips the index is 0, 1
            // or 2.
            AudioSource.PlayClipAtPoint(audioClips[Random.Range(0, audioClips.Count)], collisionEvents[i].intersection);
        }
    }
}
