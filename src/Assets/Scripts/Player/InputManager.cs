/*
 * Reads player input through NewControls and drives the player components on the same object.
 * Awake creates the controls and binds the jump, crouch, pause and pin-closing actions. OnEnable
 * enables the Main, UI and Pin maps, which relies on Awake having created control. Movement is fed
 * each physics step, and look input after all Updates.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;

    PlayerMovement Movement;
    PlayerLook Look;

    PlayerUI playerUI;

    /// <summary>
    /// Public so other scripts can poll or subscribe to actions, as PlayerInteract and LevelManager
    /// do.
    /// </summary>
    public NewControls control;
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

        Movement = GetComponent<PlayerMovement>();
        Look = GetComponent<PlayerLook>();

        playerUI = GetComponent<PlayerUI>();

        control = new NewControls();

        // Jump
        control.Main.Jump.performed += ctx => Movement.Jump();
        control.Main.Crouch.performed += ctx => Movement.Crouch();

        // UI
        control.UI.Cancel.performed += ctx => playerUI.onPause();
        control.Pin.Close.performed += ctx => playerUI.ClosePin();
    }

   void OnEnable()
    {
        control.Main.Enable();
        control.UI.Enable();
        control.Pin.Enable();
    }

    void OnDisable()
    {
        control.Main.Disable();
        control.UI.Disable();
        control.Pin.Disable();

    }

    void FixedUpdate()
    {
        Movement.Move(control.Main.Move.ReadValue<Vector2>());
    }

    void LateUpdate()
    {
        Look.Look(control.Main.Rotate.ReadValue<Vector2>());
    }
}
