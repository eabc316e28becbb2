/*
 * Plays the game through its text commands and checks the one-line screen summary, object
 * positions and components, and the lines the game writes to the console. Because xunit makes a
 * new instance for every test, the constructor redirects Console output into a fresh buffer and
 * restarts the game each time. The `Heard` method reads that buffer and empties it. Most tests
 * follow the same order: `Level` loads the play scene, then commands such as hold, press, type,
 * mouse and wait advance the game, then the screen or state is asserted. Parallel runs are
 * switched off because `Game`, `Engine`'s lists, `Console` and `Application` are static and
 * shared. The settings test starts Play.dll as a separate process, so saved values are read back
 * by a fresh run.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game at the menu, as the example does, and plays it with the example's commands.
public class GameTests
{
    /// <summary>
    /// Collects everything written to the console after the constructor, including the game's "♪
    /// name" sound lines and warnings.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// The output is redirected before `Game.Start`, so sounds played during start-up, such as
    /// `MainTheme` and `Waves`, are caught in the buffer.
    /// </summary>
    public GameTests()
    {
        Console.SetOut(output);
        Game.Start();
    }

    /// <summary>
    /// Each command's own return value is discarded, and only the screen after the last command is
    /// returned. Tests that need a command's text, such as world or gizmos, call `Game.Run`
    /// directly.
    /// </summary>
    static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Game.Run(command);
        return Game.Screen();
    }

    /// <summary>
    /// Most tests begin here. The returned screen is the level's first summary, which the aim test
    /// checks directly.
    /// </summary>
    static string Level() => Run("click LevelManager.LoadScene Level", "wait 0.04");

    /// <summary>
    /// `Game.Find` gives null for a missing object, so this throws a NullReferenceException there.
    /// A missing component on an existing object gives default instead, which is how the container
    /// test sees its Door removed.
    /// </summary>
    static T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    static Vector3 Player => Game.Find("Player").transform.position;

    /// <summary>
    /// Passes when the two points lie within 0.01 units of each other. The failure message prints
    /// both points to two decimals.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{expected} != {actual}");

    /// <summary>
    /// Returns the text written since the last call and then empties the buffer. Tests call it once
    /// beforehand to drop older lines, so the next call holds only what one step produced.
    /// </summary>
    string Heard()
    {
        string heard = output.ToString();
        output.GetStringBuilder().Clear();
        return heard;
    }

    [Fact]
    public void WalkingMovesOnTheFloorWithItsSound()
    {
        // The player starts at (0, 1, 0). Holding d for 0.4 s ends at x = 2, which means walking
        // moves 5 units per second.
        Level();
        AudioSource step = AudioManager.instance.sfxSounds.First(s => s.name == "Movement").source;
        Run("hold d 0.4");
        Near(new Vector3(2, 1, 0), Player);
        Assert.True(Get<Animator>("Player").GetBool("isMove"));
        Assert.False(step.mute);
        // About two frames after the key is released, the move flag is false again and the step
        // sound is muted.
        Run("wait 0.04");
        Assert.False(Get<Animator>("Player").GetBool("isMove"));
        Assert.True(step.mute);
    }

    [Fact]
    public void JumpRisesAndLandsOnlyFromTheGround()
    {
        Level();
        // The second space comes 0.3 s into the jump, while the player is in the air. Since the
        // peak still stays near 3, it adds no second rise.
        Run("press space", "wait 0.3", "press space");
        float top = 0;
        // Samples the height every 0.02 s for 1.2 s, so `top` can slightly undershoot the true
        // peak. By the end of the loop the player must be back at rest on the floor.
        for (int i = 0; i < 60; i++)
        {
            Run("wait 0.02");
            top = Math.Max(top, Player.y);
        }
        Assert.InRange(top, 2.8f, 3.2f);
        Near(new Vector3(0, 1, 0), Player);
    }

    [Fact]
    public void CrouchTogglesHeightAndSlowsWalking()
    {
        Level();
        // While crouched, 0.4 s of walking covers 1.2 units, which is 3 units per second, and the
        // controller height is 1.
        Run("press c", "wait 1", "hold d 0.4");
        Assert.Equal(1, Get<CharacterController>("Player").height, 3);
        Assert.Equal(1.2f, Player.x, 3);
        Assert.True(Get<Animator>("Player").GetBool("isCrouch"));
        // After standing up, another 0.4 s moves from 1.2 to 3.2. That is 2 units, back at the
        // walking speed of 5 per second, and the height returns to 2.
        Run("press c", "wait 1", "hold d 0.4");
        Assert.Equal(2, Get<CharacterController>("Player").height, 3);
        Assert.Equal(3.2f, Player.x, 3);
    }

    [Fact]
    public void LookTurnsAndPitchesClampedAtTheSetSensitivity()
    {
        Level();
        Transform camera = Game.Find("Camera").transform;
        // At the default sensitivity of 5 shown on the menu, 100 mouse units give 10 degrees of
        // yaw.
        Assert.Contains("yaw 10", Run("mouse 100 0"));
        // A huge downward swing stops the pitch at 80. The opposite swing stops at 280, which is
        // -80 wrapped into 0..360 by `eulerAngles`.
        Run("mouse 0 -10000");
        Assert.Equal(80, camera.localRotation.eulerAngles.x, 2);
        Run("mouse 0 20000");
        Assert.Equal(280, camera.localRotation.eulerAngles.x, 2);
        // At sensitivity 10, the same 100 units add 20 degrees, bringing the total to 30. Yaw
        // therefore scales as mouse units times sensitivity divided by 50.
        Assert.Contains("yaw 30", Run("click PlayerLook.SetSensitivity 10", "mouse 100 0"));
    }

    [Fact]
    public void AimShowsThePromptOnlyWithinReach()
    {
        // At the level's start the yellow key is within reach of the aim. Backing off for 0.4 s,
        // which is 2 units, clears the prompt and turns the crosshair off.
        Assert.Contains("prompt \"Take the yellow key\" | crosshair on", Level());
        Assert.Contains("prompt \"\" | crosshair off", Run("hold s 0.4"));
    }

    [Fact]
    public void TakingKeysCountsThemAndTheFinalOneStartsTheTheme()
    {
        Level();
        Heard();
        // Pressing e and waiting about six frames counts the key and removes its object.
        Assert.Contains("keys Y 1x R 0x G 0x F 0x", Run("press e", "wait 0.12"));
        Assert.Null(Game.Find("YellowKey"));
        Assert.Contains("♪ KeyTaken", Heard());
        // Walking 8 units (1.6 s at 5 per second) reaches the key counted as F. Taking it plays
        // `MainTheme`.
        Assert.Contains("F 1x", Run("hold d 1.6", "press e"));
        Assert.Contains("♪ MainTheme", Heard());
    }

    [Fact]
    public void ContainerOpensOnlyWithItsKey()
    {
        Level();
        Heard();
        // Without the key, the refusal prompt is still shown 1.9 s after the press. By 2.1 s it
        // has given way to the container's own prompt.
        Assert.Contains("prompt \"You need a yellow key!\"", Run("hold d 0.8", "press e", "wait 1.9"));
        Assert.Contains("♪ DoorLocked", Heard());
        Assert.Contains("prompt \"Open the container\"", Run("wait 0.2"));

        // The test goes back for the yellow key and returns to open the container. The count falls
        // back to 0, so the key is used up, and the lock's rigidbody turns non-kinematic.
        Assert.Contains("keys Y 0x", Run("hold a 0.8", "press e", "hold d 0.8", "press e"));
        Assert.Contains("♪ DoorUnlocked", Heard());
        Assert.False(Get<Rigidbody>("ContainerLock").isKinematic);
        // After 1.1 s the Door component is gone and the container is left turned to a yaw of 60
        // degrees.
        Run("wait 1.1");
        Assert.Null(Get<Door>("Container"));
        Assert.Equal(60, Game.Find("Container").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void PinDoorOpensWithThePinOnTheDigits()
    {
        Level();
        // The world command's text carries the PIN after "pin digits ". The wrong entry changes
        // only the first digit, so "1234" would become "2234" and "4721" would become "1721".
        string pin = Game.Run("world").Split("pin digits ")[1];
        string wrong = (pin[0] == '1' ? "2" : "1") + pin.Substring(1);
        Assert.Contains("pin \"\" | pause off | map off | load - | cursor None", Run("hold d 1.2", "press e"));
        Heard();
        // The letter in "1a" is not entered, and each accepted digit plays `PinInput`.
        Assert.Contains("pin \"1\"", Run("type 1a"));
        Assert.Contains("♪ PinInput", Heard());
        // Escape hides the PIN panel without pausing the game. Interacting again reopens it with
        // an empty entry.
        Assert.Contains("pin hidden | pause off", Run("press escape"));
        Assert.Contains("pin \"\"", Run("press e"));
        // Typing the wrong PIN plays `PinFail`. The extra 5 after it is not added to the shown
        // entry.
        Assert.Contains($"pin \"{wrong}\"", Run("type " + wrong + "5"));
        Assert.Contains("♪ PinFail", Heard());
        Run("press escape", "press e", "type " + pin);
        Assert.Contains("♪ PinCorrect3", Heard());
        Assert.Contains("pin hidden", Game.Screen());
        Assert.False(Get<Rigidbody>("PinDoorLock").isKinematic);
    }

    [Fact]
    public void GateWithTheFinalKeyLeavesForTheMenu()
    {
        Level();
        // The test takes the final key, walks 2 more units to the gate and interacts. After one
        // more frame the exit prompt appears.
        Assert.Contains("prompt \"Press F to Exit\"", Run("hold d 1.6", "press e", "hold d 0.4", "press e", "wait 0.02"));
        Heard();
        Assert.Contains("load opening", Run("press f"));
        Assert.Contains("♪ PixelSFX1", Heard());
        // The return to the menu starts with the f press. The level is still shown after 2.1 s,
        // and the menu appears by 2.3 s.
        Assert.StartsWith("Level", Run("wait 2.1"));
        Assert.StartsWith("Menu | load - | cursor None", Run("wait 0.2"));
    }

    [Fact]
    public void KeypadFlipsItsDoor()
    {
        Level();
        // Each interaction with the keypad flips the door animator's `IsOpen`, first to true and
        // then back to false.
        Run("hold d 2.4", "press e");
        Assert.True(Get<Animator>("KeypadDoor").GetBool("IsOpen"));
        Run("press e");
        Assert.False(Get<Animator>("KeypadDoor").GetBool("IsOpen"));
    }

    [Fact]
    public void InteractionEventRunsOnInteract()
    {
        Level();
        Heard();
        Run("hold d 2.8", "press e");
        Assert.Contains("♪ PixelSFX1", Heard());
    }

    [Fact]
    public void PauseStopsThePlayerUntilEscapeAgain()
    {
        Level();
        // While paused, 0.4 s of walking and a mouse move change neither the position nor the yaw.
        // A second escape locks the cursor again, and walking then works normally.
        Assert.Contains("pause on | map off | load - | cursor None", Run("press escape"));
        Assert.Contains("pos (0.00, 1.00, 0.00) yaw 0", Run("hold d 0.4", "mouse 100 0"));
        Assert.Contains("cursor Locked", Run("press escape"));
        Assert.Contains("pos (2.00, 1.00, 0.00)", Run("hold d 0.4"));
        Assert.Contains("map on", Run("click PlayerUI.TurnOnCanvas Map"));
        Assert.Contains("map off", Run("click PlayerUI.TurnOffCanvas Map"));
    }

    [Fact]
    public void SettingsStartAtDefaultsAndKeepWhatIsSaved()
    {
        // In-process, the sliders start at the values stored in `PlayerPrefs`.
        Assert.Equal(PlayerPrefs.GetFloat("Sensitivity"), Get<Slider>("SensitivitySlider").value);
        Assert.Equal(PlayerPrefs.GetFloat("ThemeVolume"), Get<Slider>("MusicSlider").value);

        Process play = Process.Start(new ProcessStartInfo("dotnet", "Play.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        });
        // Closing standard input ends the command list. Only screen lines beginning with Menu or
        // Level are kept.
        play.StandardInput.Write("click DataManager.ChanceMusicVol 1\nclick DataManager.ChanceSFXVol 0.1\nclick DataManager.ChanceSensitivity 10\n"
            + "click DataManager.SaveData\nclick LevelManager.LoadScene Level\nwait 0.04\nmouse 100 0\nclick LevelManager.LoadMenu\nwait 0.04\n");
        play.StandardInput.Close();
        string[] screens = play.StandardOutput.ReadToEnd().Split('\n').Where(l => l.StartsWith("Menu") || l.StartsWith("Level")).ToArray();
        play.WaitForExit();
        // Counting the start-up menu screen as 0, index 7 follows the mouse command in the level
        // and index 9 follows the last wait back at the menu. Volumes appear in decibels: a
        // setting of 1 shows 0.0 dB, 0.1 shows 20·log10(0.1) = -20 dB, and the default -6.0
        // matches 20·log10(0.5).
        Assert.Equal("Menu | load - | cursor None | music -6.0 dB sfx -6.0 dB | sensitivity 5", screens[0]);
        // At the saved sensitivity of 10, 100 mouse units give 20 degrees of yaw.
        Assert.Contains("yaw 20 ", screens[7]);
        Assert.EndsWith("music 0.0 dB sfx -20.0 dB | sensitivity 10", screens[7]);
        Assert.EndsWith("music 0.0 dB sfx -20.0 dB | sensitivity 10", screens[9]);
    }

    [Fact]
    public void AudioPlaysThemesAndSoundsByName()
    {
        string heard = Heard();
        Assert.Contains("♪ MainTheme", heard);
        Assert.Contains("♪ Waves", heard);
        Assert.All(AudioManager.instance.sfxSounds, s => Assert.Same(s.clip, s.source.clip));
        // Ten distinct AudioSource objects stand behind the music and sound lists.
        Assert.Equal(10, AudioManager.instance.sfxSounds.Concat(AudioManager.instance.musicSounds).Select(s => s.source).Distinct().Count());
        AudioManager.instance.SFXPlay("PinFail");
        AudioManager.instance.MusicPlay("Thunder");
        // An unknown music name writes this exact warning line instead of throwing.
        Assert.Equal("♪ PinFail\nwarning: Sound:Thunderis not found\n", Heard());
        AudioManager.instance.MusicMuting("Waves", true);
        // The check relies on `Waves` being second in `musicSounds`.
        Assert.True(AudioManager.instance.musicSounds[1].source.mute);
    }

    [Fact]
    public void LevelManagerLoadsScenesOpensLinksAndExits()
    {
        // `InvokeLoadLevel` with 1 shows the opening load and is still on the menu after 0.9 s.
        // The level is shown by 1.0 s, whereas `LoadScene` switches by the screen right after its
        // click.
        Assert.Contains("load opening", Run("click LevelManager.InvokeLoadLevel 1", "wait 0.9"));
        Assert.StartsWith("Menu", Game.Screen());
        Assert.StartsWith("Level", Run("wait 0.1"));
        Assert.StartsWith("Menu", Run("click LevelManager.LoadScene Menu"));
        Run("click LevelManager.OpenLink https://example.org/game");
        Assert.Contains("open https://example.org/game", Heard());
        bool quit = false;
        Action onQuit = () => quit = true;
        // `Application.quitting` is static, so the handler is removed again before the assertion
        // to keep it from firing in later tests.
        Application.quitting += onQuit;
        Run("click LevelManager.Exit");
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void WalkerFollowsTheChainBackToItsFirstCurve()
    {
        Level();
        BezierTest walker = Get<BezierTest>("Walker");
        Vector3 V(int i) => Game.Find("Vertex" + i).transform.position;
        // The walker moves along two cubic curves that share Vertex3. After 2.5 s it is on the
        // second curve, and by 4.5 s it has come back to the first. Each expected point is taken
        // 0.01 behind `walker.t`.
        Run("wait 2.5");
        Near(Bezier.GetPoint(V(3), V(4), V(5), V(6), walker.t - 0.01f), walker.transform.position);
        Run("wait 2");
        Near(Bezier.GetPoint(V(0), V(1), V(2), V(3), walker.t - 0.01f), walker.transform.position);
        // The walker faces along the curve, meaning its forward matches the normalized first
        // derivative at the same parameter.
        Near(Bezier.GetFirstDerivative(V(0), V(1), V(2), V(3), walker.t - 0.01f).normalized, walker.transform.forward);
    }

    [Fact]
    public void WalkerFlipsIdleWithinItsDelay()
    {
        Level();
        Animator walker = Get<Animator>("Walker");
        float start = Time.time;
        // Steps the game in 0.02 s frames until the idle flag turns on or 6 s pass. The flip must
        // come between 1.4 s and 5.1 s.
        while (!walker.GetBool("isIdle") && Time.time - start < 6)
            Run("wait 0.02");
        Assert.InRange(Time.time - start, 1.4f, 5.1f);
    }

    [Fact]
    public void CirclerCirclesItsStart()
    {
        Level();
        Vector3 first = Game.Find("Circler").transform.position;
        Run("wait 0.5");
        Vector3 second = Game.Find("Circler").transform.position;
        // Both samples lie 2 units from the centre (-6, 0.5, -6). A chord of 2·2·sin(0.5) after
        // 0.5 s means it swept 1 radian, which is 2 radians per second.
        Assert.Equal(2, (first - new Vector3(-6, 0.5f, -6)).magnitude, 3);
        Assert.Equal(2, (second - new Vector3(-6, 0.5f, -6)).magnitude, 3);
        Assert.Equal(2 * 2 * Mathf.Sin(0.5f), (second - first).magnitude, 2);
    }

    [Fact]
    public void CurvePainterDrawsTheChain()
    {
        Level();
        // Counts the lines and spheres drawn in each colour during one gizmo pass. The last red
        // line ends at Vertex6, the end of the chain.
        Assert.Equal("grey: 6 lines 0 spheres, yellow: 0 lines 3 spheres, green: 0 lines 4 spheres, red: 42 lines 0 spheres", Game.Run("gizmos"));
        Near(Game.Find("Vertex6").transform.position, Gizmos.lines.Last().to);
    }

    [Fact]
    public void RandomPosMovesUnderASpawn()
    {
        Level();
        Transform crate = Game.Find("Crate").transform;
        // The crate is placed under a parent whose name starts with Spawn, at that parent's
        // position.
        Assert.StartsWith("Spawn", crate.parent.name);
        Near(crate.parent.position, crate.position);
    }

    [Fact]
    public void WatcherTurnsTowardThePlayerWithinItsAngles()
    {
        Level();
        Transform watcher = Game.Find("Watcher").transform;
        Assert.Equal(180, watcher.eulerAngles.y, 1);
        // 11.31 degrees is the angle whose tangent is 0.2.
        Assert.Equal(11.31f, watcher.eulerAngles.x, 1);
        // After 10 units of walking (2 s at 5 per second), the yaw reads 150.
        Run("hold d 2");
        Assert.Equal(150, watcher.eulerAngles.y, 1);
        // Once the aim point is moved, two frames bring the pitch down to 0.
        Game.Find("WatcherAim").transform.position = new Vector3(0, 0, 10);
        Run("wait 0.04");
        Assert.Equal(0, watcher.eulerAngles.x, 1);
    }
}
