/*
 * Keeps one music player alive across scene loads and fades its volume out or in according to the
 * mute flag.
 */
using UnityEngine;

public class MusicSingleton : MonoBehaviour
{
    [Header("0-title;1-game;2-boss")]
    public AudioClip[] clips;
    private static MusicSingleton instance = null;
    public static MusicSingleton Instance
    {
        get { return instance; }
    }

    public bool dontPlayMusic;

    public AudioSource source;

    public bool mute;

    private void Awake()
    {
        source = GetComponent<AudioSource>();

        // A later copy hands its clip and volume to the existing player. It restarts that player
        // only when the clip differs and this copy's dontPlayMusic is false, and then destroys
        // itself.
        if (instance != null && instance != this)
        {
            if (instance.GetComponent<AudioSource>().clip != GetComponent<AudioSource>().clip)
            {
                instance.GetComponent<AudioSource>().clip = GetComponent<AudioSource>().clip;
                instance.GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume;

                if (!dontPlayMusic)
                {
                    instance.GetComponent<AudioSource>().Play();
                }
            }

            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
           

            if (!dontPlayMusic)
            {
                GetComponent<AudioSource>().Play();
            }

            DontDestroyOnLoad(this.gameObject);
        }
        
    }

    void Update()
    {
        if(mute == true && source.volume > 0.0f)
        {
            // Volume changes by 1.3 per second, so a full fade from 1 to 0 takes about 0.77
            // seconds.
            source.volume -= 1.3f * Time.deltaTime;
        }
        else if(mute == false && source.volume < 1.0f)
        {
            source.volume += 1.3f * Time.deltaTime;
        }
    }
}
