/*
 * Finds interactable objects in front of the camera and holds the collected keys. Each frame
 * Update hides the crosshair and casts a ray up to distance from the camera. On an Interactable it
 * shows the prompt, enables the crosshair and runs BasedInteract when the Interact action fires,
 * then refreshes the key counters. Keys arrive through TakeKey and are spent by Door, which
 * removes the oldest one from these lists.
 */
using System.Collections.Generic;

using UnityEngine;

public class PlayerInteract : MonoBehaviour
{
    private Camera cam;
    [SerializeField] private float distance = 4f;

    /// <summary>
    /// Keys are sorted into these lists by the first letter of their id: y, r, g or f.
    /// </summary>
    public List<string> Y_Keys { get; private set; } = new List<string>();
    public List<string> R_Keys { get; private set; } = new List<string>();
    public List<string> G_Keys { get; private set; } = new List<string>();
    public List<string> FINAL_Keys { get; private set; } = new List<string>();

    public PlayerUI playerUI;

    void Start()
    {
        cam = GetComponentInChildren<Camera>();

        playerUI = GetComponent<PlayerUI>();

        playerUI.UpdateKeys(Y_Keys.Count, R_Keys.Count, G_Keys.Count, FINAL_Keys.Count);
    }

    void Update()
    {
        playerUI.crosshair.enabled = false;

        // After the level ends, only the exit prompt shows and no ray is cast.
        if (LevelManager.instance.isFinish)
        {
            playerUI.UpdateText("Press F to Exit");
            return;
        }

        // Clears last frame's prompt, so it disappears when nothing is hit.
        playerUI.UpdateText(string.Empty);

        Ray ray = new Ray(cam.transform.position, cam.transform.forward);
        Debug.DrawRay(ray.origin, ray.direction * distance);

        RaycastHit hit;
        if(Physics.Raycast(ray, out hit, distance))
        {
            if(hit.collider.GetComponent<Interactable>() != null)
            {
                Interactable interactable = hit.collider.GetComponent<Interactable>();
                playerUI.UpdateText(interactable.OnLook());
                playerUI.crosshair.enabled = true;
                // triggered is true only in the frame the action fired, so one press gives one
                // interaction.
                if (InputManager.instance.control.Main.Interact.triggered)
                {
                    interactable.BasedInteract();
                 
                    // Refreshes the counts after Interact, since a door may have spent a key.
                    playerUI.UpdateKeys(Y_Keys.Count, R_Keys.Count, G_Keys.Count, FINAL_Keys.Count);
                }
            }
        }
    }

    public void TakeKey(string id)
    {
        // An id starting with any other letter is not stored, though the counters are still
        // refreshed.
        if (id[0] == 'y') Y_Keys.Add(id);
        else if (id[0] == 'r') R_Keys.Add(id);
        else if (id[0] == 'g') G_Keys.Add(id);
        else if (id[0] == 'f')
        {
            FINAL_Keys.Add(id);
            // Picking up the final key starts the main theme.
            AudioManager.instance.MusicPlay(AudioManager.instance.MainTheme);
        }

        playerUI.UpdateKeys(Y_Keys.Count, R_Keys.Count, G_Keys.Count, FINAL_Keys.Count);
    }
}
