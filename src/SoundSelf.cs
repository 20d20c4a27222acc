/*
 * Plays one configured AudioClip through an AudioSource added to its own GameObject, optionally
 * starting delayTime seconds after Start when autoPlay is set.
 */
using UnityEngine;

public class SoundSelf : MonoBehaviour
{
    public AudioClip sound;
    public float delayTime;
    public bool autoPlay;
    public bool loop;

    // Use this for initialization
    void Start()
    {
        this.gameObject.AddComponent<AudioSource>();
        if (autoPlay)
        {
            // Invoke finds PlaySound by name, so renaming that method stops autoplay without a
            // compile error.
            this.Invoke("PlaySound", this.delayTime);
        }
    }

    public void PlaySound()
    {
        // Adds a source only when none exists, covering calls made before Start has run.
        if (this.GetComponent<AudioSource>() == null)
        {
            this.gameObject.AddComponent<AudioSource>();
        }
        this.GetComponent<AudioSource>().clip = sound;
        this.GetComponent<AudioSource>().loop = loop;
        this.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Stops the playing sound.
    /// </summary>
    public void StopSound()
    {
        this.GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// Gets the sound file duration.
    /// </summary>
    public float GetDuration()
    {
        return this.GetComponent<AudioSource>().clip.length;
    }
}
