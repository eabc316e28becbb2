/*
 * Base for anything the player can look at and use: PlayerInteract shows the text from OnLook and
 * calls BasedInteract, which fires the optional event before the subclass's Interact.
 */
using UnityEngine;

public abstract class Interactable : MonoBehaviour
{
    public bool useEvents;
    [SerializeField] public string promptMessage;


    public virtual string OnLook()
    {
        return promptMessage;
    }

    public void BasedInteract()
    {
        // useEvents needs an InteractionEvent component on the same object.
        if (useEvents)
            GetComponent<InteractionEvent>().OnInteract.Invoke();
        Interact();
    }

    protected virtual void Interact()
    {

    }
}
