/*
 * Flips the IsOpen bool on the referenced door's Animator each time it is used; doorOpen records
 * the new value.
 */
using UnityEngine;

public class Keypad : Interactable
{
    [SerializeField] GameObject door;
    bool doorOpen = false;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    protected override void Interact()
    {
        doorOpen = !door.GetComponent<Animator>().GetBool("IsOpen");

        door.GetComponent<Animator>().SetBool("IsOpen", doorOpen);
    }
}
