/*
 * A lockable door whose halves swing open once unlocked. Awake places the lock model at LockPos:
 * in pin mode it makes a random four-digit pin and shows it on text children of charsParent, and
 * in key mode it picks a lock model from the first letter of key. Interact either spends a
 * matching key from the player's PlayerInteract lists or hands the door to PlayerUI for pin entry,
 * and Pinned checks the entered code. Either path sets lerpOpening, after which Update turns the
 * doors for about one second and then removes this component.
 */
using TMPro;
using UnityEngine;

public class Door : Interactable
{
    /// <summary>
    /// Axis the doors turn about: 'x', 'y' or 'z'. Any other value turns nothing, but the timer
    /// still runs and the component is still removed.
    /// </summary>
    public char xyz;

    [Header("Opening")]
    public float openAngle = 60f;
    public float openingTimer = 1f;

    /// <summary>
    /// Set by a successful unlock; Update animates only while it is true.
    /// </summary>
    bool lerpOpening;
    /// <summary>
    /// Right door's local Euler angles when closed, captured in Awake; the opening angle is added
    /// to these.
    /// </summary>
    Vector3 rightClosedAngles;

    public Transform rightDoor;
    public Transform leftDoor;

    // LOCK POINT
    public Transform LockPos;
    public GameObject YLock;
    public GameObject RLock;
    public GameObject GLock;
    public GameObject FINALLock;
    public GameObject PinLock;

    /// <summary>
    /// Rigidbody on LockPos, kept kinematic while locked and released on unlock so the lock falls
    /// under physics.
    /// </summary>
    Rigidbody lock_rb;

    [Header("Lock")]
    public enum LOCKMODE { unlock, key, pin }
    public LOCKMODE LockMode;

    Symbols symbols;

    /// <summary>
    /// Its first letter picks the lock model, the required key list and the prompt: 'y', 'r', 'g'
    /// or 'f'.
    /// </summary>
    [SerializeField] string key;
    string pin;

    /// <summary>
    /// Readable only inside Door; filled from charsParent in Awake.
    /// </summary>
    public TextMeshPro[] chars { private get; set; }
    [Header("Pin chars")]
    public Transform charsParent;

    PlayerUI playerUI;

    void Awake()
    {
        // Устанавливаем трансформ рут объекта, если не задано
        if(rightDoor == null)
            rightDoor = gameObject.transform;
        rightClosedAngles = rightDoor.localEulerAngles;

        if (LockMode == LOCKMODE.pin)
        {
            GameObject lockObj = Instantiate(PinLock, LockPos.position, LockPos.rotation);
            lockObj.transform.SetParent(LockPos);

            // An existing Rigidbody on LockPos is reused instead of adding a second one.
            if (LockPos.gameObject.GetComponent<Rigidbody>() != null)
            {
                lock_rb = LockPos.gameObject.GetComponent<Rigidbody>();
                
            }
            else
            {
                lock_rb = LockPos.gameObject.AddComponent<Rigidbody>();
            }
            lock_rb.isKinematic = true;


            symbols = new Symbols();
            for (int i = 0; i < 4; i++)
            {
                // Builds the pin one random digit at a time from Symbols.numbers.
                pin += symbols.numbers[Random.Range(0, symbols.numbers.Length - 1)].ToString();
                    
            }
            Debug.LogWarning(pin + "  " + charsParent);
            // charsParent needs at least four TextMeshPro children; the first four show the pin
            // digits in order.
            chars = charsParent.GetComponentsInChildren<TextMeshPro>();
            for (int i = 0; i < 4; i++)
            {
                chars[i].text = pin[i].ToString();
            }
        }

        else if (LockMode == LOCKMODE.key)
        {
            GameObject lockObj;
            // Any first letter other than y, r or g gets the FINAL lock model.
            if (key[0] == 'y') lockObj = Instantiate(YLock, LockPos.position, LockPos.rotation, LockPos);
            else if (key[0] == 'r') lockObj = Instantiate(RLock, LockPos.position, LockPos.rotation, LockPos);
            else if (key[0] == 'g') lockObj = Instantiate(GLock, LockPos.position, LockPos.rotation, LockPos);
            else lockObj = Instantiate(FINALLock, LockPos.position, LockPos.rotation, LockPos);

            lockObj.transform.SetParent(LockPos);


            if (LockPos.gameObject.GetComponent<Rigidbody>() != null)
            {
                lock_rb = LockPos.gameObject.GetComponent<Rigidbody>();
            }
            else
            {
                lock_rb = LockPos.gameObject.AddComponent<Rigidbody>();
            }
            lock_rb.isKinematic = true;

            // Sets the default prompt, which Interact restores after a refusal.
            UpdateMessage();
        }
    }

    /// <summary>
    /// In unlock mode neither branch runs, so the door opens on first use.
    /// </summary>
    protected override void Interact()
    {
        if (LockMode == LOCKMODE.key)
        {
            // Keys are held by the PlayerInteract on the object tagged Player.
            PlayerInteract interact = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInteract>();

            if (key[0] == 'y' && interact.Y_Keys.Count > 0)
            {
                // Spends the oldest key of the matching colour.
                interact.Y_Keys.RemoveAt(0);
            }
            else if (key[0] == 'r' && interact.R_Keys.Count > 0)
            {
                interact.R_Keys.RemoveAt(0);
            }
            else if (key[0] == 'g' && interact.G_Keys.Count > 0)
            {
                interact.G_Keys.RemoveAt(0);
            }
            else if (key[0] == 'f' && interact.FINAL_Keys.Count > 0)
            {
                interact.FINAL_Keys.RemoveAt(0);
                // The final key also ends the level, so the player can leave with the Finish
                // input.
                LevelManager.instance.FinishLevel();
            }
            else
            {
                promptMessage = "You need a " + key + " key!";
                // After 2 seconds the refusal message reverts to the normal prompt; Invoke finds
                // the method by its name string.
                Invoke("UpdateMessage", 2f);
                AudioManager.instance.SFXPlay("DoorLocked");
                return;
            }
            // Lets the lock fall once the key has been spent.
            lock_rb.isKinematic = false;
            
        }
        else if (LockMode == LOCKMODE.pin)
        {
            playerUI = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerUI>();
            // Pin mode opens nothing here; PlayerUI takes over entry for this door.
            playerUI.WritePin(this);
            return;
        }
        AudioManager.instance.SFXPlay("DoorUnlocked");

        openingTimer = 0f;
        lerpOpening = true;
    }

    /// <summary>
    /// Fewer than four characters only plays a key-press sound. A four-character code opens the
    /// door if it matches pin, and otherwise plays the failure sound.
    /// </summary>
    public void Pinned(string input)
    {
        if(input.Length < 4)
        {
            AudioManager.instance.SFXPlay("PinInput");
            return;
        }
        if (pin == input)
        {
            AudioManager.instance.SFXPlay("PinCorrect3");

            openingTimer = 0f;
            lerpOpening = true;
            lock_rb.isKinematic = false;
            // Uses the PlayerUI stored by Interact, so Interact must have run first.
            playerUI.ClosePin();
            return;
        }
        AudioManager.instance.SFXPlay("PinFail");
    }

    void UpdateMessage()
    {
        if (key[0] == 'f')
            promptMessage = "Open the gate";
        else
            promptMessage = "Open the container";
    }

    void Update()
    {
        // Each frame adds elapsed time and squares it for an ease-in: after 0.5 s the doors are at
        // 0.25 of openAngle, which is 15° of the default 60°.
        if (lerpOpening)
        {
            // Puts the door on layer 0, the Default layer.
            gameObject.layer = 0;

            // Таймер открытия
            openingTimer += Time.deltaTime;
            // Нормализованное время 
            float normalizationTimer = openingTimer / 1f;
            // Плавность
            normalizationTimer = normalizationTimer * normalizationTimer;

            // Открывает двери по часовой
            if(xyz == 'z')
            {
                // The right door swings to its closed angle plus openAngle on the chosen axis;
                // Mathf.Lerp clamps its fraction, so it stops exactly at openAngle.
                rightDoor.localRotation = Quaternion.Euler(
                 rightClosedAngles.x,
                 rightClosedAngles.y,
                 rightClosedAngles.z + Mathf.Lerp(0, openAngle, normalizationTimer));
            // The left door, when present, is turned toward −openAngle, the opposite way.
            if(leftDoor != null)
            
                 leftDoor.localRotation = Quaternion.Euler(
                    leftDoor.localRotation.x,
                    leftDoor.localRotation.y,
                    leftDoor.localRotation.z + Mathf.Lerp(leftDoor.localRotation.z, -openAngle, normalizationTimer));
            }
            else if(xyz == 'y')
            {
                rightDoor.localRotation = Quaternion.Euler(
                    rightClosedAngles.x,
                    rightClosedAngles.y + Mathf.Lerp(0, openAngle, normalizationTimer),
                    rightClosedAngles.z);
                
                if(leftDoor != null)
                {
                    leftDoor.localRotation = Quaternion.Euler(
                  leftDoor.localRotation.x,
                  rightDoor.localRotation.y + Mathf.Lerp(rightDoor.localRotation.y, -openAngle, normalizationTimer),
                  rightDoor.localRotation.z);
                }
            }
            else if(xyz == 'x')
            {
                rightDoor.localRotation = Quaternion.Euler(
                    rightClosedAngles.x + Mathf.Lerp(0, openAngle, normalizationTimer),
                    rightClosedAngles.y,
                    rightClosedAngles.z);
                
                if(leftDoor != null)
                {
                    leftDoor.localRotation = Quaternion.Euler(
                rightDoor.localRotation.x + Mathf.Lerp(rightDoor.localRotation.x, -openAngle, normalizationTimer),
                leftDoor.localRotation.y,
                rightDoor.localRotation.z);
                }
            }

            // Finishes once the squared time passes 1, just after one second. Destroy(this)
            // removes only this component and leaves the doors at their final rotation.
            if(normalizationTimer > 1f)
            {
                lerpOpening = false;
                openingTimer = 0f;
                Destroy(this);
            }
        }
    }
}
