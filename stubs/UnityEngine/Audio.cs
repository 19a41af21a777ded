// Plain stand-in for the Unity engine's AudioSource and ParticleSystem: no sound and no drawing; each
// Play writes one line, so a run shows what played.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1f;
        float level = 1f;

        public float volume
        {
            get => level;
            set => level = System.Math.Clamp(value, 0f, 1f);
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] " + name + " plays " + (clip ? clip.name : "nothing"));
        }

        public void PlayOneShot(AudioClip clip)
            => Debug.Log("[sound] " + name + " plays once " + (clip ? clip.name : "nothing") + " at pitch " + pitch.ToString("0.00"));
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("[particles] " + name + " plays");
        }
    }
}
