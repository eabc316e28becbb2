/*
 * Holds the UnityEvent that Interactable.BasedInteract invokes when useEvents is set.
 */
using UnityEngine;
using UnityEngine.Events;

public class InteractionEvent : MonoBehaviour
{
    public UnityEvent OnInteract;
}
