/*
 * Routes audio events to three sources: music and ambience toggle between playing and stopped, and
 * sound effects play on a shared source. Handlers are attached in OnEnable and detached in
 * OnDisable, so a disabled manager ignores these events.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [Header("Audio Sources")]
    [SerializeField] AudioSource s_Music;
    [SerializeField] AudioSource s_SFX;
    [SerializeField] AudioSource s_Ambience;

    void ToggleMusic()
    {
        if (s_Music.isPlaying)
        {
            s_Music.Stop();
            return;
        }
        s_Music.Play();
    }
    void ToggleAmbience()
    {
        if (s_Ambience.isPlaying)
        {
            s_Ambience.Stop();
            return;
        }
        s_Ambience.Play();
    }

    void PlaySFX(AudioClip c_SFX)
    {
        // PlayOneShot lets clips overlap on the one source without stopping what is already
        // playing.
        s_SFX.PlayOneShot(c_SFX);
    }

    void OnEnable()
    {
        //Subscribing to Audio Events
        EventManager.AudioEvents.OnToggleMusic += ToggleMusic;
        EventManager.AudioEvents.OnToggleAmbience += ToggleAmbience;
        EventManager.AudioEvents.OnPlaySFX += PlaySFX;
    }
    void OnDisable()
    {
        //Unsubscribing to Audio Events
        EventManager.AudioEvents.OnToggleMusic -= ToggleMusic;
        EventManager.AudioEvents.OnToggleAmbience -= ToggleAmbience;
        EventManager.AudioEvents.OnPlaySFX -= PlaySFX;
    }
}
