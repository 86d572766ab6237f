// Stand-in for the Unity player and the game's scene: sets the save folder, creates the scene objects the scripts
// find by name and that no script creates (Driver/MainCamera, UI Root/Camera with its Mask, Main, then HUD and
// UmengManager), runs frames at 30 a second in real time, and plays the commands read from standard input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

internal static class Program
{
    /// <summary>Scene components no script adds, added once Main.Start has run: object path, game type.</summary>
    private static readonly (string path, string type)[] SceneComponents =
    {
        ("UI Root/Camera/HUD", "Scripts.Com.Game.Module.HUD.HUDView"),
        ("UmengManager", "UmengManager"),
    };

    private const int MaxInputFrames = 300;
    private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
    private static double nextFrame;
    private static GameObject uiCamera;

    private static int Main(string[] args)
    {
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-game");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else
            {
                Console.Error.WriteLine("usage: Player [--data DIR]");
                return 2;
            }
        }
        // Before any game type is touched: the save classes read the folder in their static initializers.
        Application.persistentDataPath = data;
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Console.InputEncoding = new UTF8Encoding(false);

        BuildScene();
        Type main = Type.GetType("Main, Game");
        if (main == null)
        {
            Console.Error.WriteLine("Player: the Game assembly has no Main component");
            return 2;
        }
        new GameObject("Main").AddComponent(main);
        Frame();
        AddSceneComponents();

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        while (!PlayerLoop.quitRequested)
        {
            int wait = (int)Math.Max(0, Math.Ceiling((nextFrame - clock.Elapsed.TotalSeconds) * 1000));
            if (lines.TryTake(out string line, wait))
            {
                if (!Run(line)) break;
            }
            else if (lines.IsCompleted) break;
            else Frame();
        }
        foreach (GameObject go in PlayerLoop.Objects()) go.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
        Frame();
        return 0;
    }

    /// <summary>The objects the scene held: the game camera, and the NGUI root whose camera holds every panel.</summary>
    internal static void BuildScene()
    {
        GameObject driver = new GameObject("Driver");
        GameObject mainCamera = Child(driver, "MainCamera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0, 8, -8);
        mainCamera.transform.localEulerAngles = new Vector3(45, 0, 0);
        mainCamera.AddComponent<Camera>();

        GameObject root = new GameObject("UI Root");
        root.layer = LayerMask.NameToLayer("UI");
        // NGUI's UIRoot scale: one unit a pixel under an orthographic camera of size 1.
        root.transform.localScale = Vector3.one * (2f / Screen.height);
        uiCamera = Child(root, "Camera");
        Camera camera = uiCamera.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        // NGUI's 2D UI camera sees from 10 units before the UI plane to 10 behind it.
        camera.nearClipPlane = -10f;
        camera.farClipPlane = 10f;
        uiCamera.AddComponent<UICamera>();
        GameObject mask = Child(uiCamera, "Mask");
        mask.SetActive(false);
        mask.AddComponent<UISprite>();
        mask.AddComponent<BoxCollider>();
    }

    internal static void AddSceneComponents()
    {
        foreach (var (path, typeName) in SceneComponents)
        {
            Type type = Type.GetType(typeName + ", Game");
            if (type == null) continue;
            int slash = path.LastIndexOf('/');
            GameObject go = slash < 0 ? new GameObject(path) : Child(GameObject.Find(path.Substring(0, slash)), path.Substring(slash + 1));
            go.AddComponent(type);
        }
    }

    /// <summary>A new child with a reset local transform and the parent's layer.</summary>
    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.layer = parent.layer;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    /// <summary>Runs one frame when its time has come: 30 frames a second of real time, without bursts to catch up.</summary>
    private static void Frame()
    {
        double now = clock.Elapsed.TotalSeconds;
        if (nextFrame > now) Thread.Sleep(TimeSpan.FromSeconds(nextFrame - now));
        else if (now - nextFrame > PlayerLoop.FrameTime) nextFrame = now;
        PlayerLoop.RunFrame();
        nextFrame += PlayerLoop.FrameTime;
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count && !PlayerLoop.quitRequested; i++) Frame();
    }

    private static void FramesUntilIdle()
    {
        for (int i = 0; i < MaxInputFrames && !PlayerLoop.quitRequested; i++)
        {
            Frame();
            if (Input.idle) return;
        }
    }

    /// <summary>Echoes and plays one command line; false at quit.</summary>
    private static bool Run(string line)
    {
        string text = line.Trim();
        if (text.Length == 0) return true;
        Console.Out.WriteLine("> " + text);
        int space = text.IndexOf(' ');
        string verb = space < 0 ? text : text.Substring(0, space);
        string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
        string error;
        try
        {
            error = verb == "quit" ? null : Play(verb, rest);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            error = e.Message;
        }
        if (error != null) Console.Out.WriteLine("! " + error);
        Console.Out.Flush();
        return verb != "quit";
    }

    /// <summary>Plays a command; returns what went wrong, or null.</summary>
    private static string Play(string verb, string rest)
    {
        GameObject go;
        string error;
        switch (verb)
        {
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || !float.IsFinite(seconds) || seconds < 0) return "bad number: " + rest;
                Frames((int)Math.Round(seconds / PlayerLoop.FrameTime));
                return null;
            case "click":
                if ((go = Touchable(rest, out error)) == null) return error;
                UICamera.Press(go);
                Frame();
                UICamera.Release(go, false);
                Frame();
                return null;
            case "drag":
                Match m = Regex.Match(rest, @"^(.+?)\s+(\S+)\s+(\S+)$");
                if (!m.Success) return "usage: drag PATH DX DY";
                if (!float.TryParse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float dx) || !float.IsFinite(dx)) return "bad number: " + m.Groups[2].Value;
                if (!float.TryParse(m.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float dy) || !float.IsFinite(dy)) return "bad number: " + m.Groups[3].Value;
                if ((go = Touchable(m.Groups[1].Value, out error)) == null) return error;
                UICamera.Press(go);
                Frame();
                for (int i = 0; i < 4; i++)
                {
                    UICamera.Drag(go, new Vector2(dx / 4, dy / 4));
                    Frame();
                }
                UICamera.Release(go, true);
                Frame();
                return null;
            case "key":
                string key = Enum.GetNames(typeof(KeyCode)).FirstOrDefault(n => string.Equals(n, rest, StringComparison.OrdinalIgnoreCase));
                if (key == null) return "unknown key: " + rest;
                Input.FeedKey(Enum.Parse<KeyCode>(key));
                FramesUntilIdle();
                return null;
            case "tap":
                return Tap(rest);
            case "show":
                if (rest.Length == 0)
                {
                    foreach (Transform panel in uiCamera.transform) Show(panel.gameObject, 0);
                    return null;
                }
                if ((go = GameObject.Find(rest)) == null) return "no active object at " + rest;
                Show(go, 0);
                return null;
            default:
                return "unknown command: " + verb;
        }
    }

    /// <summary>The active object at the path, if NGUI could send it events (it has an enabled collider).</summary>
    private static GameObject Touchable(string path, out string error)
    {
        GameObject go = path.Length == 0 ? null : GameObject.Find(path);
        error = go == null ? "no active object at " + path
            : !go.GetComponents<Collider>().Any(c => c.enabled) ? "no enabled collider on " + path : null;
        return error == null ? go : null;
    }

    /// <summary>A finger on the screen where the main camera sees the 3D object.</summary>
    private static string Tap(string name)
    {
        GameObject go = PlayerLoop.Objects().Where(o => o.activeInHierarchy && o.name == name)
            .OrderBy(o => o.GetComponents<Collider>().Any(c => c.enabled) ? 0 : 1).FirstOrDefault();
        if (go == null) return "no active object named " + name;
        Camera camera = Camera.main;
        if (camera == null) return "no main camera";
        Collider collider = go.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
        Vector3 p = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
        if (p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) return name + " is not on the screen";
        Input.FeedTap(new Vector2(p.x, p.y));
        FramesUntilIdle();
        Frame();
        return null;
    }

    /// <summary>Prints the object and its active subtree, with what its enabled widgets show.</summary>
    private static void Show(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        foreach (UIWidget w in go.GetComponents<UIWidget>())
        {
            if (!w.enabled) continue;
            if (w is UILabel label) line.Append(" \"").Append(label.text.Replace("\r\n", "\n").Replace("\n", "\\n")).Append('"');
            else if (w is UISprite sprite) line.Append(" [").Append(sprite.spriteName).Append(']');
            else if (w is UITexture texture && texture.mainTexture != null) line.Append(" {").Append(texture.mainTexture.name).Append('}');
        }
        Console.Out.WriteLine(line);
        foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
    }
}
