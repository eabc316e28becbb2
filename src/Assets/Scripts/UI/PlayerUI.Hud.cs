/*
 * Runs the HUD: prompt text, key counters, a pause toggle and a PIN field of up to four digits.
 * Pausing and PIN entry each change which input action maps are on and free the cursor. Unpausing
 * and ClosePin turn Main back on and lock the cursor again. ClosePin removes the listener that
 * WritePin adds, so every WritePin needs a ClosePin before the next WritePin. Otherwise the door
 * gets each edit more than once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI promptText;
    [SerializeField] private TextMeshProUGUI Y_KeysText;
    [SerializeField] private TextMeshProUGUI R_KeysText;
    [SerializeField] private TextMeshProUGUI G_KeysText;
    [SerializeField] private TextMeshProUGUI FINAL_KeysText;
    public Image crosshair;
    public TMP_InputField Pin;
    public Animator PausePanel;
    private bool isPause = false;

    private void Awake()
    {
        // The field stays hidden until WritePin shows it.
        Pin.gameObject.SetActive(false);
    }

    private void Start()
    {
        // Replaces any PausePanel set in the Inspector with the Animator on the object tagged
        // PausePanel.
        PausePanel = GameObject.FindGameObjectWithTag("PausePanel").GetComponent<Animator>();
        InputManager.instance.control.Pin.Disable();
    }

    #region pause
    public void onPause()
    {
        // Each call toggles the pause. A second call resumes the game.
        isPause = !isPause;
        PausePanel.SetBool("isPause", isPause);
        if (isPause)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            InputManager.instance.control.Main.Disable();
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            InputManager.instance.control.Main.Enable();
        }
    }
    #endregion

    #region Writing

    public void WritePin(Door door)
    {
        InputManager.instance.control.Main.Disable();
        InputManager.instance.control.UI.Disable();
        InputManager.instance.control.Pin.Enable();
        Pin.gameObject.SetActive(true);
        Pin.contentType = TMP_InputField.ContentType.IntegerNumber;
        Pin.characterLimit = 4;
        Pin.onValueChanged.AddListener(delegate (string b)
        {
            door.Pinned(Pin.text);
        });
        Pin.Select();
        Pin.ActivateInputField();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void ClosePin()
    {
        InputManager.instance.control.Main.Enable();
        InputManager.instance.control.UI.Enable();
        InputManager.instance.control.Pin.Disable();
        Pin.onValueChanged.RemoveAllListeners();
        // The text is cleared after the listeners are removed, so clearing it does not pass an
        // empty PIN to the door.
        Pin.text = "";
        Pin.gameObject.SetActive(false);
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void UpdateText(string promptMessage)
    {
        promptText.text = promptMessage;
    }
    #endregion

    public void UpdateKeys(int y_Keys, int r_Keys, int g_Keys, int f_Keys)
    {
        // Each counter shows the count followed by x, so 3 becomes "3x".
        Y_KeysText.text = y_Keys.ToString() + "x";
        R_KeysText.text = r_Keys.ToString() + "x";
        G_KeysText.text = g_Keys.ToString() + "x";
        FINAL_KeysText.text = f_Keys.ToString() + "x";
    }
}
