/*
 * Plays effects through one shared AudioSource: Awake publishes the component as
 * AudioManager.instance, and PlayOneShot looks its clip up by name.
 */
using UnityEngine;
using System;

/// <summary>
/// Plays the game's sound effects by clip name.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioEvents events = new AudioEvents();

    void Awake()
    {
        instance = this;
    }

    [Serializable]
    public class AudioEvents
    {
        public AudioClip[] clips = new AudioClip[0];

        public AudioSource source;

        public void PlayOneShot(string clipName, bool randomPitch)
        {
            if (randomPitch)
            {
                // The random pitch stays on the source, so later calls without randomPitch keep
                // it.
                source.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            }

            source.PlayOneShot(Array.Find(clips, x => x.name == clipName));
        }
    }
}
