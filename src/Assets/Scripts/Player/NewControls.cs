/*
 * Groups input actions into three maps so that each map's actions are enabled or disabled
 * together. Add builds an action from its binding paths and records it in the map's list, which
 * Enable and Disable walk. Each InputAction registers itself with InputSystem as it is
 * constructed, so creating a NewControls registers every action at once. UI Cancel and Pin Close
 * share the escape binding, so when both maps are enabled a single escape press performs both.
 */
using System.Collections.Generic;
using UnityEngine.InputSystem;

// The input actions of the game, as Unity's Input System generates them from its actions asset.
public class NewControls
{
    public MainActions Main = new MainActions();
    public UIActions UI = new UIActions();
    public PinActions Pin = new PinActions();

    public class ActionMap
    {
        readonly List<InputAction> actions = new List<InputAction>();

        protected InputAction Add(params string[] bindings)
        {
            InputAction action = new InputAction(bindings);
            actions.Add(action);
            return action;
        }

        public void Enable()
        {
            foreach (InputAction action in actions)
                action.Enable();
        }

        public void Disable()
        {
            foreach (InputAction action in actions)
                action.Disable();
        }
    }

    public class MainActions : ActionMap
    {
        public InputAction Move, Rotate, Jump, Crouch, Interact, Finish;

        public MainActions()
        {
            // ReadValue sums the axes of the held keys without normalizing, so w with d gives (1,
            // 1), and w with s cancels to zero.
            Move = Add("<Keyboard>/w", "<Keyboard>/a", "<Keyboard>/s", "<Keyboard>/d");
            Rotate = Add("<Mouse>/delta");
            Jump = Add("<Keyboard>/space");
            Crouch = Add("<Keyboard>/c");
            Interact = Add("<Keyboard>/e");
            Finish = Add("<Keyboard>/f");
        }
    }

    public class UIActions : ActionMap
    {
        public InputAction Cancel;

        public UIActions()
        {
            Cancel = Add("<Keyboard>/escape");
        }
    }

    public class PinActions : ActionMap
    {
        public InputAction Close;

        public PinActions()
        {
            Close = Add("<Keyboard>/escape");
        }
    }
}
