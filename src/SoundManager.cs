/*
 * A global audio helper: Awake stores this object in a static field and keeps it across scene
 * loads. Short effects play on fxSounds and looping music plays on musicSounds.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource fxSounds, musicSounds;
    public AudioClip buttonClick, sparkle, walking, Blast;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Replacing the clip cuts off any effect still playing, while playEffect lets sounds overlap.
    /// </summary>
    public void playSingle(AudioClip clip)
    {
        fxSounds.clip = clip;
        fxSounds.Play();
    }

    public void playEffect(AudioClip clip)
    {
        fxSounds.PlayOneShot(clip);
    }

    public void PlayLoop(AudioClip clip)
    {
        musicSounds.clip = clip;
        musicSounds.Play();
    }

    /// <summary>
    /// The argument only becomes the new clip; playback stops whatever was playing.
    /// </summary>
    public void stopLoop(AudioClip clip)
    {
        musicSounds.clip = clip;
        musicSounds.Stop();
    }
}
