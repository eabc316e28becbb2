/*
 * Keeps one audio manager per scene. Awake builds one child object for music and one for effects,
 * and gives each Sound its own AudioSource set up from that Sound's fields. Start applies the
 * stored volume settings to the mixer and starts the configured themes. Play and mute calls find a
 * sound by name in the music or effects array and act on the AudioSource that Awake stored in
 * Sound.source, so they must not run before Awake.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] musicSounds, sfxSounds;
    public GameObject musicSource, sfxSource;
    public AudioMixer mixer;

    /// <summary>
    /// Set by the first AudioManager to wake; any later copy destroys its own GameObject and skips
    /// building sources.
    /// </summary>
    public static AudioManager instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Музыка
        musicSource = new GameObject("Music Source");
        musicSource.transform.SetParent(gameObject.transform);

        foreach (Sound s in musicSounds)
        {
            // All Sounds in the list share the same child object but each gets a separate
            // AudioSource, so they can play and mute independently.
            s.source = musicSource.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.outputAudioMixerGroup = s.group;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.mute = s.mute;
        }

        // SFX
        sfxSource = new GameObject("SFX Source");
        sfxSource.transform.SetParent(gameObject.transform);
        foreach (Sound s in sfxSounds)
        {
            s.source = sfxSource.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.outputAudioMixerGroup = s.group;

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.mute = s.mute;
        }
    }


    public string MainTheme, WavesTheme;

    private void Start()
    {
        SetVolume("ThemeVolume", PlayerPrefs.GetFloat("ThemeVolume"));
        SetVolume("SFXVolume", PlayerPrefs.GetFloat("SFXVolume"));

        // An empty name skips playback, so a scene without a theme needs no matching Sound.
        if(MainTheme != "")
            MusicPlay(MainTheme);
        if(WavesTheme != "")
            MusicPlay(WavesTheme);
    }


    public void MusicPlay(string name)
    {
        // Array.Find returns the first Sound with this exact name, or null if none matches.
        Sound s = Array.Find(musicSounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + "is not found");
            return;
        }
        s.source.Play();
    }

    public void SFXPlay(string name)
    {
        Sound s = Array.Find(sfxSounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + "is not found");
            return;
        }
        s.source.Play();
    }
    /// <summary>
    /// Unknown names are ignored silently here, while MusicPlay logs a warning.
    /// </summary>
    public void MusicMuting(string name, bool b)
    {
        Sound s = Array.Find(musicSounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.mute = b;
    }

    public void SFXMuting(string name, bool b)
    {
        Sound s = Array.Find(sfxSounds, sound => sound.name == name);
        if (s == null)
        {
            return;
        }
        s.source.mute = b;
    }

    /// <summary>
    /// Factor that turns a linear 0–1 level into decibels.
    /// </summary>
    public const float kf = 20f;
    public void SetVolume(string parametr, float value)
    {
        // 20 × log10 of the level: 1 gives 0 dB, 0.5 gives about −6 dB, and 0.1 gives −20 dB.
        value = Mathf.Log10(value) * kf;

        // parametr must name a parameter exposed on the mixer, such as ThemeVolume or SFXVolume.
        mixer.SetFloat(parametr, value);
    }
}
