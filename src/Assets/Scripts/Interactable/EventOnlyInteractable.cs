/// <summary>
/// Adds no behaviour: with useEvents on, using it only fires the InteractionEvent, since the base
/// Interact is empty.
/// </summary>
public class EventOnlyInteractable : Interactable
{
}
