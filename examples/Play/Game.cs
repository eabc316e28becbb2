/*
 * Builds the Menu and Level scenes as plain GameObjects and drives them from text commands. Start
 * subscribes Build to SceneManager.sceneLoaded and requests scene 0. Whenever a scene loads, Build
 * empties the shared built list and refills it through Make, while Add fills each new component's
 * fields by reflection from anonymous objects. Run turns one command into key presses, mouse
 * motion, typed characters, reflected method calls or Engine.Step calls. Screen reads the HUD,
 * pause, map, load panel, cursor, audio and sensitivity state back as one line, and Find and Click
 * see only objects listed in built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays Unity's part: builds the menu and level scenes in code, feeds typed commands in as key presses
// and runs frames. The game's logic stays in the scripts.
public static class Game
{
    /// <summary>
    /// Every object made through Make since the last scene load. Objects created with new
    /// GameObject directly, such as BlankLock, are not in it, so Find and Click cannot reach them.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();
    /// <summary>
    /// One mixer is handed to every AudioManager across scene loads, so a volume set on it in Menu
    /// is still there in Level.
    /// </summary>
    static readonly AudioMixer mixer = new AudioMixer();
    /// <summary>
    /// Name of the scene Build last ran for, printed first by Screen.
    /// </summary>
    static string scene;

    public static void Start()
    {
        SceneManager.scenesInBuild = new[] { "Menu", "Level" };
        // Removing before adding keeps Build subscribed only once, even if Start is called again.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // Index 0 is Menu; LoadScene only records the pending name, so Build does not run during
        // this call.
        SceneManager.LoadScene(0);
        Engine.Step();
        Engine.Step();
    }

    public static GameObject Find(string name) => built.FirstOrDefault(o => o != null && o.name == name);

    public static string Run(string command)
    {
        // Repeated spaces are dropped. An empty line leaves words empty, so FirstOrDefault gives
        // null and the switch falls to default; a command missing an argument throws
        // IndexOutOfRangeException, which Program catches and prints.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "hold":
                // The key stays down for Wait's step count, so "hold w 0.5" keeps w held for 25
                // steps; Press marks a key as newly down only if it was not already held.
                InputSystem.Press("<Keyboard>/" + words[1]);
                Wait(Number(words[2]));
                InputSystem.Release("<Keyboard>/" + words[1]);
                return null;
            case "press":
                // The key is held for exactly one Engine.Step and released before the next
                // command.
                InputSystem.Press("<Keyboard>/" + words[1]);
                Engine.Step();
                InputSystem.Release("<Keyboard>/" + words[1]);
                return null;
            case "mouse":
                // MoveMouse adds to the pending delta, which InputSystem.Update hands to the
                // <Mouse>/delta binding and then clears, so "mouse 10 -5" yields a delta of (10,
                // -5).
                InputSystem.MoveMouse(new Vector2(Number(words[1]), Number(words[2])));
                Engine.Step();
                return null;
            case "type":
                // The words are rejoined with single spaces, so "type 12 34" feeds "12 34" one
                // character per step; characters are lost while PinField is missing or hidden, and
                // the field's own content type may drop more.
                foreach (char c in string.Join(" ", words.Skip(1)))
                {
                    // The field is looked up again for each character, so a field that a step
                    // shows or hides takes effect at once.
                    TMP_InputField field = Find("PinField")?.GetComponent<TMP_InputField>();
                    if (field != null && field.gameObject.activeSelf)
                        field.text += c;
                    Engine.Step();
                }
                return null;
            case "click":
                // The first word must hold a dot, as in Type.Method; every word after it, rejoined
                // with spaces, forms the single argument, so "click Type.Method some text" passes
                // "some text", and nothing after it passes null.
                Click(words[1].Split('.'), words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                Engine.Step();
                return null;
            case "wait":
                Wait(Number(words[1]));
                return null;
            case "gizmos":
                Engine.DrawGizmos();
                // The two arrays pair by index; lines or spheres of any other colour are not
                // counted.
                string[] colours = { "grey", "yellow", "green", "red" };
                Color[] values = { Color.grey, Color.yellow, Color.green, Color.red };
                return string.Join(", ", values.Select((c, i) => $"{colours[i]}: {Gizmos.lines.Count(l => l.color == c)} lines {Gizmos.spheres.Count(s => s.color == c)} spheres"));
            case "world":
                // Find returns null for a name not built, so in the Menu scene this throws
                // NullReferenceException, which Program prints as an error.
                Transform walker = Find("Walker").transform, watcher = Find("Watcher").transform;
                return $"walker {walker.position} yaw {walker.eulerAngles.y:F0} | circler {Find("Circler").transform.position}"
                    + $" | watcher {watcher.eulerAngles} | crate under {Find("Crate").transform.parent?.name}"
                    + $" | pin digits {string.Concat(Find("PinDigits").transform.GetComponentsInChildren<TextMeshPro>().Select(d => d.text))}";
            default:
                return "unknown command: " + command;
        }
    }

    // One line of what the screen shows.
    public static string Screen()
    {
        // Only Level has a Player, so in Menu the line carries just the scene name and the load,
        // cursor, audio and sensitivity parts.
        string line = scene;
        GameObject player = Find("Player");
        if (player != null)
        {
            TMP_InputField pin = Find("PinField").GetComponent<TMP_InputField>();
            line += $" | pos {player.transform.position} yaw {player.transform.eulerAngles.y:F0}"
                + $" | prompt \"{Text("Prompt")}\" | crosshair {(Find("Crosshair").GetComponent<Image>().enabled ? "on" : "off")}"
                + $" | keys Y {Text("YellowKeys")} R {Text("RedKeys")} G {Text("GreenKeys")} F {Text("FinalKeys")}"
                + $" | pin {(pin.gameObject.activeSelf ? "\"" + pin.text + "\"" : "hidden")}"
                + $" | pause {(Find("PausePanel").GetComponent<Animator>().GetBool("isPause") ? "on" : "off")}"
                + $" | map {(Find("Map").activeSelf ? "on" : "off")}";
        }
        // An unset parameter leaves the out value at 0, so both volumes read 0.0 dB until
        // something sets them.
        mixer.GetFloat("ThemeVolume", out float music);
        mixer.GetFloat("SFXVolume", out float sfx);
        // PlayerPrefs.GetFloat gives 0 while Sensitivity has never been set.
        return line + $" | load {(Find("LoadPanel").GetComponent<Animator>().GetBool("OpeningScene") ? "opening" : "-")}"
            + $" | cursor {Cursor.lockState} | music {music:F1} dB sfx {sfx:F1} dB | sensitivity {PlayerPrefs.GetFloat("Sensitivity")}";
    }

    static string Text(string name) => Find(name).GetComponent<TMP_Text>().text;

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any machine locale; text that is not a
    /// number throws FormatException.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Wait(float seconds)
    {
        // Time.deltaTime is 0.02, so "wait 1" runs 50 steps; Math.Round rounds halves to even, so
        // 0.01 s, which is 0.5 steps, runs none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
            Engine.Step();
    }

    // What a button or slider does: calls a public method of a component of the scene.
    static void Click(string[] target, string argument)
    {
        // This walks every built object and its children and takes the first MonoBehaviour whose
        // class name, without namespace, equals the first word. First throws
        // InvalidOperationException when none matches.
        MonoBehaviour component = built.Where(o => o != null)
            .SelectMany(o => o.transform.GetComponentsInChildren<MonoBehaviour>())
            .First(c => c.GetType().Name == target[0]);
        // GetMethod sees only public methods and throws AmbiguousMatchException for an overloaded
        // name; an unknown name gives null, and the next lines then throw.
        MethodInfo method = component.GetType().GetMethod(target[1]);
        Type type = method.GetParameters().FirstOrDefault()?.ParameterType;
        // Only the first parameter is filled: a float parameter gets the parsed number, a Canvas
        // parameter gets the Canvas of the built object named by the argument, such as "Map", and
        // any other type gets the raw string.
        object value = type == typeof(float) ? Number(argument) : type == typeof(Canvas) ? Find(argument).GetComponent<Canvas>() : argument;
        // An exception inside the invoked method arrives wrapped in TargetInvocationException;
        // Program prints its InnerException message, so the script's own error shows.
        method.Invoke(component, type == null ? null : new[] { value });
    }

    static void Build(string name)
    {
        scene = name;
        // Objects of the previous scene are only dropped from the list, after which Find and Click
        // no longer see them.
        built.Clear();
        // These managers and the LoadPanel are built in both scenes; the Level scene then adds the
        // rest.
        Add<DataManager>(Make("DataManager"), new
        {
            musicSlider = Add<Slider>(Make("MusicSlider")),
            sfxSlider = Add<Slider>(Make("SFXSlider")),
            sensitivitySlider = Add<Slider>(Make("SensitivitySlider"))
        });
        Add<AudioManager>(Make("AudioManager"), new
        {
            musicSounds = Sounds("MainTheme", "Waves"),
            sfxSounds = Sounds("DoorLocked", "DoorUnlocked", "KeyTaken", "PinInput", "PinCorrect3", "PinFail", "PixelSFX1", "Movement"),
            mixer,
            MainTheme = "MainTheme",
            WavesTheme = "Waves"
        });
        Add<LevelManager>(Make("LevelManager"));
        Add<Animator>(Make("LoadPanel")).gameObject.tag = "LoadPanel";
        if (name == "Level")
            BuildLevel();
    }

    static void BuildLevel()
    {
        Add<Animator>(Make("PausePanel")).gameObject.tag = "PausePanel";
        // Centred at y -0.5 with height 1, the floor's top lies at y 0. That is where the player's
        // controller, height 2 and centred at y 1, has its bottom.
        Add<BoxCollider>(Make("Floor", 0, -0.5f, 0), new { size = new Vector3(100, 1, 100) });

        GameObject player = Make("Player", 0, 1, 0);
        player.tag = "Player";
        Add<CharacterController>(player);
        Add<Animator>(player);
        Add<Camera>(Make("Camera", 0, 1.6f, 0, player));
        GameObject hud = Make("HUD");
        Add<Canvas>(hud);
        // The map is made before PlayerUI so that Find("Map") below can supply its Canvas; it
        // starts inactive.
        Add<Canvas>(Make("Map", 0, 0, 0, hud)).gameObject.SetActive(false);
        Add<InputManager>(player);
        Add<PlayerMovement>(player);
        Add<PlayerLook>(player);
        Add<PlayerInteract>(player);
        Add<PlayerUI>(player, new
        {
            promptText = Add<TextMeshProUGUI>(Make("Prompt", 0, 0, 0, hud)),
            Y_KeysText = Add<TextMeshProUGUI>(Make("YellowKeys", 0, 0, 0, hud)),
            R_KeysText = Add<TextMeshProUGUI>(Make("RedKeys", 0, 0, 0, hud)),
            G_KeysText = Add<TextMeshProUGUI>(Make("GreenKeys", 0, 0, 0, hud)),
            FINAL_KeysText = Add<TextMeshProUGUI>(Make("FinalKeys", 0, 0, 0, hud)),
            crosshair = Add<Image>(Make("Crosshair", 0, 0, 0, hud)),
            Pin = Add<TMP_InputField>(Make("PinField", 0, 0, 0, hud)),
            map = Find("Map").GetComponent<Canvas>()
        });

        GameObject blank = new GameObject("BlankLock");
        // One anonymous object, applied first to all three doors, sets xyz and points every lock
        // field at the same BlankLock, which is outside built.
        object locks = new { xyz = 'y', YLock = blank, RLock = blank, GLock = blank, FINALLock = blank, PinLock = blank };
        Add<Key>(Box("YellowKey", 0), new { type_key = 'y', promptMessage = "Take the yellow key" });
        Add<Key>(Box("RedKey", 2), new { type_key = 'r', promptMessage = "Take the red key" });
        // Box places its object at (x, 1.6, 3) with a unit collider, so the front face is at z 2.5
        // and each lock transform at z 2.4 sits just in front of it.
        Add<Door>(Box("Container", 4), locks, new { LockMode = Door.LOCKMODE.key, key = "yellow", LockPos = Make("ContainerLock", 4, 1.6f, 2.4f).transform });
        GameObject digits = Make("PinDigits", 6, 2.4f, 2.4f);
        // The four digits stand at x 5.7, 5.9, 6.1 and 6.3, centred on the PinDoor at x 6. As
        // children of PinDigits, they are what the door gets as charsParent and what "world"
        // reads.
        for (int i = 0; i < 4; i++)
            Add<TextMeshPro>(Make("Digit" + i, 5.7f + 0.2f * i, 2.4f, 2.4f, digits));
        Add<Door>(Box("PinDoor", 6), locks, new { LockMode = Door.LOCKMODE.pin, charsParent = digits.transform, promptMessage = "Enter the pin", LockPos = Make("PinDoorLock", 6, 1.6f, 2.4f).transform });
        Add<Key>(Box("FinalKey", 8), new { type_key = 'f', promptMessage = "Take the final key" });
        Add<Door>(Box("Gate", 10), locks, new { LockMode = Door.LOCKMODE.key, key = "final", LockPos = Make("GateLock", 10, 1.6f, 2.4f).transform });
        GameObject keypadDoor = Make("KeypadDoor", 12, 1, 5);
        Add<Animator>(keypadDoor);
        Add<Keypad>(Box("Keypad", 12), new { door = keypadDoor, promptMessage = "Use the keypad" });
        GameObject button = Box("Button", 14);
        UnityEvent onInteract = new UnityEvent();
        // AudioManager.instance is read when the button's event fires, not while the level is
        // built.
        onInteract.AddListener(() => AudioManager.instance.SFXPlay("PixelSFX1"));
        Add<InteractionEvent>(button, new { OnInteract = onInteract });
        Add<EventOnlyInteractable>(button, new { useEvents = true, promptMessage = "Press the button" });

        // Seven path points shared by BezierTest and CurvePainter; Walker starts on the first, at
        // (-6, 0, 8).
        Transform[] vertices = new[] { (-6, 8), (-4, 12), (0, 12), (2, 8), (4, 4), (8, 4), (10, 8) }
            .Select((v, i) => Make("Vertex" + i, v.Item1, 0, v.Item2).transform).ToArray();
        GameObject walker = Make("Walker", -6, 0, 8);
        Add<Animator>(walker);
        Add<BezierTest>(walker, new { Vertices = vertices, speed = 0.5f });
        Add<CurvePainter>(walker, new { Vertices = vertices });
        Add<CircleMovement>(Make("Circler", -6, 0.5f, -6));
        Add<StalkerCamera>(Make("Watcher", 0, 3, 10), new { lookTransform = Make("WatcherAim", 0, 3, 10).transform, min = new Vector3(0, 150, 0), max = new Vector3(45, 210, 0) });
        // Three spawn points at x -4, 0 and 4, all at y 0.5 and z -4, handed to the crate's
        // RandomPos.
        Transform[] spawns = Enumerable.Range(0, 3).Select(i => Make("Spawn" + i, -4 + 4 * i, 0.5f, -4).transform).ToArray();
        Add<RandomPos>(Make("Crate", 0, 0.5f, -8), new { spawns });
    }

    /// <summary>
    /// Every scene object comes through here into built; the position is set before the parent is
    /// assigned.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.SetParent(parent?.transform);
        built.Add(go);
        return go;
    }

    static GameObject Box(string name, float x)
    {
        GameObject box = Make(name, x, 1.6f, 3);
        Add<BoxCollider>(box);
        return box;
    }

    /// <summary>
    /// Each name becomes a Sound with a same-named clip at volume and pitch 1; only the two themes
    /// and Movement loop.
    /// </summary>
    static Sound[] Sounds(params string[] names) => names.Select(n => new Sound
    {
        name = n,
        clip = new AudioClip { name = n },
        volume = 1,
        pitch = 1,
        loop = n == "MainTheme" || n == "Waves" || n == "Movement"
    }).ToArray();

    // Sets the component's fields, private ones too, before its first frame, as Unity's scene loader does.
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        // Each anonymous object's property names must match fields of T or a base class, and a
        // later object in fields overwrites any value an earlier one set.
        T component = go.AddComponent<T>();
        foreach (object set in fields)
            foreach (PropertyInfo p in set.GetType().GetProperties())
                Field(typeof(T), p.Name).SetValue(component, p.GetValue(set));
        return component;
    }

    /// <summary>
    /// The lookup climbs BaseType until the field is found; a name that no class in the chain
    /// declares ends in a call on a null type, which throws NullReferenceException.
    /// </summary>
    static FieldInfo Field(Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);
}
