using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class PlayerUI : MonoBehaviour
{
    public TMP_Text promtText;
    public TextMeshPro[] chars;

    public Image crosshair;


    public TMPro.TMP_Text numberOfYKeys;
    public TMPro.TMP_Text numberOfRKeys;
    public TMPro.TMP_Text numberOfGKeys;
    public TMPro.TMP_Text finalNumber;

    public TMPro.TMP_Text keysChar;

    public Canvas pause;
    public Canvas pin;
    public Canvas map;
    public Canvas og;

    public void UpdateText(string promtMessage)
    {
        promtText.text = promtMessage;
    }

    public void UpdateKeys(int value1, int value2, int value3, int value4)
    {
        numberOfYKeys.text = Convert.ToString(value1);
        numberOfRKeys.text = Convert.ToString(value2);
        numberOfGKeys.text = Convert.ToString(value3);

        finalNumber.text = Convert.ToString(value4);

        if(value4 == 0)
            keysChar.color = new Color32(108, 88, 47, 255);
        else
            keysChar.color = Color.black;
    }

    public void TurnOnCanvas(Canvas canvas)
    {
        canvas.gameObject.SetActive(true);
    }

    public void TurnOffCanvas(Canvas canvas)
    {
        canvas.gameObject.SetActive(false);
    }

    public bool pauseBool;

    public void onPause()
    {
        if (pauseBool)
        {
            InputManager.instance.enabled = true;

            Time.timeScale = 1f;
            AudioManager.instance.SFXPlay("PixelSFX2");
            TurnOffCanvas(pause);
        }
        else
        {
            InputManager.instance.enabled = false;

            Time.timeScale = 0f;
            AudioManager.instance.SFXPlay("PixelSFX1");
            TurnOnCanvas(pause);
        }
        pauseBool = !pauseBool;
    }


    public TextMeshPro objChars;

    public void WritePin(Door objDoor)
    {
        chars = objDoor.chars;
        objChars = objDoor.charsParent.GetComponent<TextMeshPro>();

        InputManager.instance.enabled = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
        Time.timeScale = 0f;
        AudioManager.instance.SFXPlay("PixelSFX3");
        TurnOnCanvas(pin);
    }

    // <------------- CLOSING CANVAS ------------->
    public void ClosePin()
    {
            InputManager.instance.enabled = true;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;

            Time.timeScale = 1f;
            TurnOffCanvas(pin);
    }
}
