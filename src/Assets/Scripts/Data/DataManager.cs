/*
 * Holds the player's settings. Start seeds PlayerPrefs with defaults when a key is missing (0.5
 * for both volumes, 5 for sensitivity), loads the values into fields and pushes them to the UI
 * sliders. The Chance methods update the fields as sliders move and send volume changes to
 * AudioManager at once. Nothing is written back until SaveData copies the fields into PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


public class DataManager : MonoBehaviour
{
    public static DataManager instance;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            return;
        }
        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.HasKey("ThemeVolume") == false)
        {
            PlayerPrefs.SetFloat("ThemeVolume", 0.5f);
        }

        if (PlayerPrefs.HasKey("SFXVolume") == false)
        {
            PlayerPrefs.SetFloat("SFXVolume", 0.5f);
        }

        if (PlayerPrefs.HasKey("Sensitivity") == false)
        {
            PlayerPrefs.SetFloat("Sensitivity", 5f);
        }

        musicVol = PlayerPrefs.GetFloat("ThemeVolume");
        sfxVol = PlayerPrefs.GetFloat("SFXVolume");
        Sensitivity = PlayerPrefs.GetFloat("Sensitivity");

        // UISlides

        musicSlider.value = musicVol;
        sfxSlider.value = sfxVol;
        sensitivitySlider.value = Sensitivity;
    }

    // VOL
    private float musicVol = 0.5f;
    private float sfxVol = 0.5f;

    private float Sensitivity;

    public Slider musicSlider; // UI

    /// <summary>
    /// Needs AudioManager.instance to exist.
    /// </summary>
    public void ChanceMusicVol(float value)
    {
        musicVol = value;
        AudioManager.instance.SetVolume("ThemeVolume", musicVol);
    }

    public Slider sfxSlider; // UI
    public void ChanceSFXVol(float value)
    {
        sfxVol = value;
        AudioManager.instance.SetVolume("SFXVolume", sfxVol);
    }

    public Slider sensitivitySlider; // UI
    /// <summary>
    /// Only stored here; PlayerLook reads sensitivity from PlayerPrefs in its Start, so a change
    /// applies only after SaveData and a fresh PlayerLook.
    /// </summary>
    public void ChanceSensitivity(float value)
    {
        Sensitivity = value;
    }

    public void SaveData()
    {
        PlayerPrefs.SetFloat("ThemeVolume", musicVol);
        PlayerPrefs.SetFloat("SFXVolume", sfxVol);
        PlayerPrefs.SetFloat("Sensitivity", Sensitivity);
    }
}
