/*
 * First-person look: pitch turns the child camera and yaw turns the player body, both scaled by
 * frame time and sensitivity.
 */
using UnityEngine;

    public class PlayerLook : MonoBehaviour
{

    private Camera cam;

    public float xSensitivity = 30f;
    public float ySensitivity = 30f;

    private float xRotation;

    void Awake()
    {
        cam = GetComponentInChildren<Camera>();
        // Locks and hides the cursor for mouse look; LevelManager.LoadMenu releases it.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Start()
    {
        // The stored Sensitivity overrides the Inspector values; DataManager seeds it with 5 when
        // it is missing.
        xSensitivity = PlayerPrefs.GetFloat("Sensitivity");
        ySensitivity = PlayerPrefs.GetFloat("Sensitivity");
    }

    public void Look(Vector2 input)
    {
        float mouseX = input.x;
        float mouseY = input.y;

        // Example: mouse y of 10, a 0.02 s frame and sensitivity 5 lower the pitch by 1 degree;
        // pitch stays within ±80.
        xRotation -= (mouseY * Time.deltaTime) * ySensitivity;
        xRotation = Mathf.Clamp(xRotation, -80f, 80f);


        cam.transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
        transform.Rotate(Vector3.up * (mouseX * Time.deltaTime) * xSensitivity);
    }

    public void SetSensitivity(float value)
    {
        xSensitivity = value;
        ySensitivity = value;
    }
}
