// Stand-in for Unity's static services: Time, Input, Screen, Application, SystemInfo, Debug, Random, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float fixedTime { get; internal set; }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            deltaTime = frameTime * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

    public static class Application
    {
        private static string dataPath;

        /// <summary>The save folder; the host sets it before any game type is touched.</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            set
            {
                dataPath = Path.GetFullPath(value);
                Directory.CreateDirectory(dataPath);
            }
        }

        public static int targetFrameRate { get; set; }

        /// <summary>The game runs as the Android player, never as an editor.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>No scene is written: the load finishes at once with nothing to load.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return new AsyncOperation(true);
        }

        public static void Quit() { PlayerLoop.quitRequested = true; }
    }

    public static class SystemInfo
    {
        private static string id;

        /// <summary>A hex id that stays the same on one machine.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string seed = Environment.MachineName;
                    try { if (File.Exists("/etc/machine-id")) seed += File.ReadAllText("/etc/machine-id").Trim(); } catch (IOException) { }
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(seed));
                    id = Convert.ToHexString(hash).ToLowerInvariant().Substring(0, 32);
                }
                return id;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        /// <summary>An int in [min, max); max itself when the range is empty.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        /// <summary>A float in [min, max].</summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            int i = Array.IndexOf(names, layerName);
            return i < 0 || layerName.Length == 0 ? -1 : i;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Return, Escape, Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, Home, Mouse0 }

    /// <summary>Keys, mouse and touches as the host feeds them: each fed press lasts one frame, its release the next.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly Queue<Action> pending = new Queue<Action>();
        private static Touch[] currentTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get { return new Vector3(0, 0, -1); } }
        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>Host: presses the key in the next frame and releases it in the one after.</summary>
        public static void FeedKey(KeyCode key)
        {
            pending.Enqueue(() => { down.Add(key); held.Add(key); });
            pending.Enqueue(() => { held.Remove(key); up.Add(key); });
        }

        /// <summary>Host: one finger (and the left mouse button) down at the point, held still a frame, then lifted.</summary>
        public static void FeedTap(Vector2 point)
        {
            pending.Enqueue(() => SetTouch(point, Vector2.zero, TouchPhase.Began, true));
            pending.Enqueue(() => SetTouch(point, Vector2.zero, TouchPhase.Ended, false));
        }

        private static void SetTouch(Vector2 point, Vector2 delta, TouchPhase phase, bool pressed)
        {
            currentTouches = new[] { new Touch { position = point, deltaPosition = delta, phase = phase, deltaTime = Time.deltaTime } };
            mousePosition = point;
            if (pressed) { down.Add(KeyCode.Mouse0); held.Add(KeyCode.Mouse0); }
            else { held.Remove(KeyCode.Mouse0); up.Add(KeyCode.Mouse0); }
        }

        public static bool idle { get { return pending.Count == 0 && currentTouches.Length == 0 && held.Count == 0; } }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            if (currentTouches.Length > 0 && currentTouches[0].phase == TouchPhase.Ended) currentTouches = new Touch[0];
            if (pending.Count > 0) pending.Dequeue()();
        }
    }

    public enum EventType { MouseDown }

    /// <summary>IMGUI event: there is no IMGUI pass here, so there is never a current event.</summary>
    public sealed class Event
    {
        public static Event current { get { return null; } }
        public bool isMouse { get { return false; } }
        public EventType type { get { return EventType.MouseDown; } }
        public int clickCount { get { return 0; } }
    }
}
