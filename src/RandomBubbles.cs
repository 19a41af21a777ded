/*
 * Plays a random bubble sound and starts the particle system on a timer, first after 5 seconds and
 * then every 4 to 5 seconds, and also on demand.
 */
using UnityEngine;

public class RandomBubbles : MonoBehaviour
{
    ParticleSystem particles;

    float cooldown = 5.0f;

	void Start ()
    {
        particles = GetComponent<ParticleSystem>();
	}
	
	void Update ()
    {
        cooldown -= Time.deltaTime;

        if (cooldown <= 0.0f)
        {
            // The integer overload leaves out the upper bound, so the clip is bubbles1, bubbles2
            // or bubbles3.
            int sound = Random.Range(1, 4);
            AudioManager.instance.events.PlayOneShot("bubbles" + sound, true);
            cooldown = 4.0f + Random.value;

            if (!particles.isPlaying)
            {
                particles.Play();
            }
        }
    }

    public void BubbleBubbleBubbles()
    {
        Debug.Log("bubbles");
        int sound = Random.Range(1, 4);
        AudioManager.instance.events.PlayOneShot("bubbles" + sound, true);

        if (!particles.isPlaying)
        {
            particles.Play();
        }
    }
}
