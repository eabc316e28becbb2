using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Класс содержит информацию о конкретном аудие клип
/// (Название, громкость, ising)
/// </summary>

[System.Serializable]
public class Sound 
{
    /// <summary>
    /// AudioManager looks Sounds up by this name, so it should be unique within its array.
    /// </summary>
    public string name;
    public AudioClip clip;
    public AudioMixerGroup group;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;
    public bool loop, mute;

    /// <summary>
    /// AudioManager.Awake assigns this, so it is null before then.
    /// </summary>
    [HideInInspector]
    public AudioSource source;

}
