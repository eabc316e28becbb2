// Stand-in for Unity's modules and packages that the game's scripts call: the audio mixer, UnityEvents,
// scene loading, Unity UI, TextMeshPro and the Input System. Plain, for running the scripts without Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Stores any name and returns true, unlike Unity, which returns false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
                call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
                call(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static string pending;

        public static string[] scenesInBuild = new string[0];
        /// <summary>
        /// Passes only the scene name, unlike Unity's event, which passes a Scene and a
        /// LoadSceneMode.
        /// </summary>
        public static event Action<string> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex) => pending = scenesInBuild[sceneBuildIndex];
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Loaded(string sceneName) => sceneLoaded?.Invoke(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
    }

    public class Slider : Component
    {
        /// <summary>
        /// A plain field: setting it neither clamps to a range nor raises onValueChanged, as
        /// Unity's Slider does.
        /// </summary>
        public float value;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Component
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Component
    {
        public enum ContentType { Standard, IntegerNumber }

        string content = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public ContentType contentType;
        public int characterLimit;

        public string text
        {
            get => content;
            set
            {
                if (contentType == ContentType.IntegerNumber)
                    value = new string(value.Where((c, i) => char.IsDigit(c) || c == '-' && i == 0).ToArray());
                if (characterLimit > 0 && value.Length > characterLimit)
                    value = value.Substring(0, characterLimit);
                if (value == content)
                    return;
                content = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// Both do nothing here; in Unity they give the field focus.
        /// </summary>
        public void Select() { }
        public void ActivateInputField() { }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
        }

        readonly string[] bindings;
        bool enabled;
        int performedFrame = -1;

        public event Action<CallbackContext> performed;

        public InputAction(params string[] bindings)
        {
            this.bindings = bindings;
            InputSystem.actions.Add(this);
        }

        public bool triggered => performedFrame == Engine.frame;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        internal bool Performs(string path) => enabled && bindings.Contains(path);

        internal void Perform()
        {
            performedFrame = Engine.frame;
            performed?.Invoke(default);
        }

        /// <summary>
        /// Always builds a Vector2, so any other TValue throws InvalidCastException, unlike Unity,
        /// which reads floats and other control types.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 value = Vector2.zero;
            if (enabled)
                foreach (string path in bindings)
                    value += path == "<Mouse>/delta" ? InputSystem.delta : InputSystem.Axis(path);
            return (TValue)(object)value;
        }
    }

    // The host presses and releases keys by their binding paths, such as "<Keyboard>/e".
    public static class InputSystem
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();
        static readonly HashSet<string> held = new HashSet<string>(), wentDown = new HashSet<string>();
        static Vector2 nextDelta;
        internal static Vector2 delta;

        public static void Press(string path)
        {
            if (held.Add(path))
                wentDown.Add(path);
        }

        public static void Release(string path) => held.Remove(path);

        public static void MoveMouse(Vector2 mouseDelta) => nextDelta += mouseDelta;

        internal static Vector2 Axis(string path)
        {
            if (!held.Contains(path))
                return Vector2.zero;
            switch (path)
            {
                case "<Keyboard>/w": return new Vector2(0, 1);
                case "<Keyboard>/s": return new Vector2(0, -1);
                case "<Keyboard>/a": return new Vector2(-1, 0);
                case "<Keyboard>/d": return new Vector2(1, 0);
                default: return Vector2.zero;
            }
        }

        internal static void Update()
        {
            delta = nextDelta;
            nextDelta = Vector2.zero;
            List<InputAction> due = actions.Where(a => wentDown.Any(a.Performs)).ToList();
            wentDown.Clear();
            foreach (InputAction action in due)
                action.Perform();
        }
    }
}
