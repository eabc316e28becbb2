/*
 * Holds references to the player's on-screen UI: prompt text, per-colour key counters, pin text,
 * and the pause, pin, map and og canvases.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public partial class PlayerUI : MonoBehaviour
{
    public TMP_Text promtText;
    public TextMeshPro[] chars;


    public TMPro.TMP_Text numberOfYKeys;
    public TMPro.TMP_Text numberOfRKeys;
    public TMPro.TMP_Text numberOfGKeys;
    public TMPro.TMP_Text finalNumber;

    public TMPro.TMP_Text keysChar;

    public Canvas pause;
    public Canvas pin;
    public Canvas map;
    public Canvas og;

    /// <summary>
    /// A canvas is shown or hidden by toggling its GameObject, so UI events can call these with a
    /// canvas argument.
    /// </summary>
    public void TurnOnCanvas(Canvas canvas)
    {
        canvas.gameObject.SetActive(true);
    }

    public void TurnOffCanvas(Canvas canvas)
    {
        canvas.gameObject.SetActive(false);
    }

    public bool pauseBool;

    public TextMeshPro objChars;
}
