/*
 * Maps linear 0–1 values to decibels on four exposed AudioMixer parameters and back, so the
 * Master, Music, Ambience and SFX levels can be both set and read in the same 0–1 range.
 */
using UnityEngine;
using UnityEngine.Audio;

public class AudioSettings : MonoBehaviour
{
    [Header("Mixer")]
    [SerializeField] AudioMixer mixer;

    public void ChangeMasterVolume(float value)
    {
        mixer.SetFloat("MasterVolume", SliderToDb(value));
    }

    public void ChangeMusicVolume(float value)
    {
        mixer.SetFloat("MusicVolume", SliderToDb(value));
    }

    public void ChangeAmbienceVolume(float value)
    {
        mixer.SetFloat("AmbienceVolume", SliderToDb(value));
    }

    public void ChangeSFXVolume(float value)
    {
        mixer.SetFloat("SFXVolume", SliderToDb(value));
    }

    public float GetMasterVolume()
    {
        mixer.GetFloat("MasterVolume", out float value);
        return DbToSlider(value);
    }

    public float GetAmbienceVolume()
    {
        mixer.GetFloat("AmbienceVolume", out float value);
        return DbToSlider(value);
    }

    public float GetMusicVolume()
    {
        mixer.GetFloat("MusicVolume", out float value);
        return DbToSlider(value);
    }

    public float GetSFXVolume()
    {
        mixer.GetFloat("SFXVolume", out float value);
        return DbToSlider(value);
    }

    // Convert slider 0–1 → dB
    float SliderToDb(float value)
    {
        // Prevent -Infinity errors
        if (value <= 0.0001f)
            return -80f;

        // Example: 0.5 gives 20 × log10(0.5) ≈ -6.02 dB, and 1 gives 0 dB; any value at or below
        // 0.0001 is pinned to -80 dB.
        return Mathf.Log10(value) * 20f;
    }

    // Convert dB → slider 0–1
    float DbToSlider(float value)
    {
        // Inverse of SliderToDb: -6.02 dB gives about 0.5, and the -80 dB floor comes back as
        // 0.0001 rather than 0.
        return Mathf.Pow(10f, value / 20f);
    }

}
