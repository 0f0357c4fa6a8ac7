// The engine's part of the start: options, the build list, the frame loop and the player's head
// and hands as typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Set by the "quit" command, or after any command once Application.HasQuit is true; Program
    /// stops reading input when it is set, and Command ignores lines from then on.
    /// </summary>
    public bool Ended { get; private set; }

    public Host(string[] args)
    {
        string scene = null;
        bool demo = false, debug = false;
        string obb = Path.Combine(AppContext.BaseDirectory, "obb"), device = "daydream";
        Application.systemLanguage = SystemLanguage.English;
        // Options that take a value read the next argument with args[++i], so a value-taking
        // option given last throws IndexOutOfRangeException; any unknown word throws
        // ArgumentException.
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--scene": scene = args[++i]; break;
                case "--demo": demo = true; break;
                // Parsing ignores case, so "--lang french" selects SystemLanguage.French; a name
                // outside the enum throws.
                case "--lang": Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
                case "--obb": obb = args[++i]; break;
                case "--device": device = args[++i]; break;
                case "--debug": debug = true; break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        Engine.Reset();
        GooglePlayDownloader.ExpansionFilePath = obb;
        UnityEngine.VR.VRSettings.loadedDeviceName = device;
        GvrController.State = GvrConnectionState.Disconnected;
        Scenes.Register(demo);
        // Subscribed before Engine.Start, so any scene load that Start triggers is printed as
        // well.
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Without --scene the build list's first entry is used; FindIndex returns -1 for an
        // unknown name, which the next check rejects.
        int index = scene == null ? 0 : Engine.Scenes.FindIndex(s => s.Name == scene);
        if (index < 0)
            throw new ArgumentException("no scene " + scene + " in the build list");
        if (debug)
            Scenes.DebugCheats(index);
        Engine.Start(index);
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Console.WriteLine("scene: " + scene.name + " (" + scene.buildIndex + ")");
    }

    /// <summary>
    /// Stops early once the application has quit, so a long run never steps past the quit.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.HasQuit; i++)
            Engine.Frame();
    }

    static float Number(string s)
    {
        // The invariant culture makes "0.5" parse the same on every machine locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public void Command(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || Ended)
            return;
        // Everything after the command word, with its inner spaces kept, so "look  Aims/Back"
        // gives "Aims/Back" and object paths may contain spaces.
        string rest = line.Trim().Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "look": Look(rest); break;
            case "wait": Engine.Run(Number(words[1])); break;
            case "click": Click(words.Length > 1 ? Number(words[1]) : 0f); break;
            case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length > 2 ? Number(words[2]) : 0f); break;
            case "controller": GvrController.State = words[1] == "on" ? GvrConnectionState.Connected : GvrConnectionState.Disconnected; Frames(1); break;
            case "swipe": Swipe(Number(words[1]), Number(words[2])); break;
            case "mouse": Mouse(Number(words[1]), Number(words[2])); break;
            // AppButtonUp is raised for exactly one frame and then cleared, so scripts see a
            // single release.
            case "app": GvrController.AppButtonUp = true; Frames(1); GvrController.AppButtonUp = false; Frames(1); break;
            case "show": Console.WriteLine(Show(rest)); break;
            case "prefs": foreach (var pair in PlayerPrefs.All) Console.WriteLine(pair.Key + " = " + pair.Value); break;
            case "scene": Console.WriteLine("scene: " + SceneManager.GetActiveScene().name + " (" + SceneManager.GetActiveScene().buildIndex + ")"); break;
            // The pause is reported, one frame runs, then the resume is reported, followed by
            // another frame.
            case "pause": Engine.Broadcast("OnApplicationPause", true); Frames(1); Engine.Broadcast("OnApplicationPause", false); Frames(1); break;
            case "quit": Ended = true; break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
        if (Application.HasQuit)
            Ended = true;
    }

    // Turns the head (and the controller when connected) to the object.
    void Look(string path)
    {
        GameObject target = GameObject.Find(path);
        Camera head = Camera.main;
        if (target == null || head == null)
        {
            Console.WriteLine("look: nothing found at " + path);
            return;
        }
        Vector3 dir = target.transform.position - head.transform.position;
        // When the head is already at the target, the direction is zero, so +z is used instead.
        Quaternion rotation = Quaternion.LookRotation(dir.sqrMagnitude > 0f ? dir : Vector3.forward);
        head.transform.rotation = rotation;
        if (GvrController.State == GvrConnectionState.Connected)
            GvrController.Orientation = rotation;
        // Two frames run so that scripts reading the new rotation get to react to it.
        Frames(2);
    }

    // Presses, holds for the given seconds (one frame when 0), then releases.
    void Click(float seconds)
    {
        // With the controller disconnected, only the mouse button is pressed; the touchpad centre
        // is still set but not touched.
        bool controller = GvrController.State == GvrConnectionState.Connected;
        // the controller's click button is its touchpad: the thumb touches its centre through the click
        Input.SetMouseButton(0, true);
        GvrController.ClickButton = controller;
        GvrController.IsTouching = controller;
        GvrController.TouchPos = new Vector2(0.5f, 0.5f);
        Hold(seconds);
        Input.SetMouseButton(0, false);
        GvrController.ClickButton = false;
        // ClickButtonUp stays set for one frame only. The touch ends a frame later, so the release
        // is seen while the thumb is still on the touchpad.
        GvrController.ClickButtonUp = controller;
        Frames(1);
        GvrController.ClickButtonUp = false;
        GvrController.IsTouching = false;
        Frames(1);
    }

    // Runs the given seconds, or one frame when 0.
    void Hold(float seconds)
    {
        if (seconds > 0f)
            Engine.Run(seconds);
        else
            Frames(1);
    }

    /// <summary>
    /// Holds the key like Click: held for the given seconds (or one frame), then released, then one
    /// more frame so the key-up is seen.
    /// </summary>
    void Key(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Hold(seconds);
        Input.SetKey(key, false);
        Frames(1);
    }

    // Touches the touchpad at its centre, slides by dx, dy over a few frames, then lets go.
    void Swipe(float dx, float dy)
    {
        const int steps = 6;
        var start = new Vector2(0.5f, 0.5f);
        GvrController.IsTouching = true;
        // i runs from 0 to 6, which gives seven frames. With dx 0.3 the touch goes 0.5, 0.55, ...
        // up to 0.8; TouchPos keeps that last value after the finger lifts.
        for (int i = 0; i <= steps; i++)
        {
            GvrController.TouchPos = start + new Vector2(dx, dy) * ((float)i / steps);
            Frames(1);
        }
        GvrController.IsTouching = false;
        Frames(1);
    }

    // Moves the mouse by dx, dy (the "Mouse X" and "Mouse Y" axes) for one frame.
    void Mouse(float dx, float dy)
    {
        Input.SetAxis("Mouse X", dx);
        Input.SetAxis("Mouse Y", dy);
        Frames(1);
        // The axes go back to zero after one frame, so the motion is a single-frame delta rather
        // than a constant drift.
        Input.SetAxis("Mouse X", 0f);
        Input.SetAxis("Mouse Y", 0f);
        Frames(1);
    }

    public static string Show(string path)
    {
        // When GameObject.Find returns null, Engine.FindAny is tried before the object is reported
        // as not found.
        GameObject go = GameObject.Find(path) ?? Engine.FindAny(path);
        if (go == null)
            return path + ": not found";
        Transform t = go.transform;
        var parts = new System.Collections.Generic.List<string>
        {
            path + ": " + (go.activeInHierarchy ? "active" : "inactive"),
            "position " + t.position,
            "rotation " + t.eulerAngles
        };
        var text = go.GetComponent<Text>();
        var mesh = go.GetComponent<TextMesh>();
        if (text != null)
            parts.Add("text \"" + text.text + "\"");
        if (mesh != null)
            parts.Add("text \"" + mesh.text + "\"");
        var sprite = go.GetComponent<SpriteRenderer>();
        var image = go.GetComponent<Image>();
        var renderer = go.GetComponent<Renderer>();
        // Only one colour is shown, taken from the first of sprite, image, text or the renderer's
        // shared material that is present.
        if (sprite != null)
            parts.Add("colour " + sprite.color);
        else if (image != null)
            parts.Add("colour " + image.color);
        else if (text != null)
            parts.Add("colour " + text.color);
        else if (renderer != null && renderer.sharedMaterial != null)
            parts.Add("colour " + renderer.sharedMaterial.color);
        foreach (AudioSource source in go.GetComponents<AudioSource>())
            parts.Add("sound " + (source.clip != null ? source.clip.name : "none") + (source.isPlaying ? " playing" : " stopped") + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture));
        var animator = go.GetComponent<Animator>();
        if (animator != null)
            parts.Add("animator " + animator.CurrentState);
        // Lists the type names of enabled Behaviours only. The result looks like "Block: active;
        // position (…); rotation (…); …; components A,B".
        parts.Add("components " + string.Join(",", go.GetComponents<Behaviour>().Where(b => b.enabled).Select(b => b.GetType().Name)));
        return string.Join("; ", parts);
    }
}
