// Stands in for Unity's Time, Input, Application, PlayerPrefs, Debug, Resources and ScriptableObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    // Advances only through EngineHost.Step.
    public static class Time
    {
        private static double now, unscaledNow, fixedNow;
        private static float delta;
        internal static bool inFixed;

        public static float time { get { return (float)(inFixed ? fixedNow : now); } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)unscaledNow; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            delta = dt * timeScale;
            unscaledNow += dt;
            now += delta;
        }

        // Moves fixed time on by one step while it stays within the frame's time; FixedUpdate runs inside.
        internal static bool NextFixedStep()
        {
            inFixed = fixedNow + fixedDeltaTime <= now + 1e-6;
            if (inFixed) fixedNow += fixedDeltaTime;
            return inFixed;
        }

        internal static void Reset()
        {
            now = unscaledNow = fixedNow = 0;
            delta = unscaledDeltaTime = 0f;
            inFixed = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        RightArrow = 275,
        LeftArrow = 276
    }

    // A key or button the host pressed counts as pressed (down this frame) during the next frame only.
    public static class Input
    {
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static HashSet<int> pendingButtons = new HashSet<int>(), buttons = new HashSet<int>();

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }

        internal static void BeginFrame()
        {
            (keys, pendingKeys) = (pendingKeys, keys);
            (buttons, pendingButtons) = (pendingButtons, buttons);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            pendingButtons.Clear();
            EndFrame();
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    // An Android player.
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string streamingAssetsPath { get; internal set; } = "";
        /// <summary>
        /// Fixed at Android in this stub, whereas Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Always false here, while Unity returns true inside the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// This identifier and the version below are fixed strings, whereas Unity returns the
        /// values set for the built application.
        /// </summary>
        public static string identifier { get { return "com.example.mascotdunks"; } }
        public static string version { get { return "1.0"; } }

        /// <summary>
        /// Only prints a line through the host, where Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Print("OpenURL " + url); }

        /// <summary>
        /// Only sets a flag that the host reads, while Unity shuts the player down.
        /// </summary>
        public static void Quit() { EngineHost.QuitRequested = true; }
    }

    // Kept in one file in the data folder, written on every change.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            // Every change rewrites the file at once, whereas Unity writes on Save or at quit;
            // nothing is written while persistentDataPath is empty.
            Save();
        }

        // Each value is stored as its type letter and its text: "i12", "f0.5", "sabc".
        public static void Save()
        {
            if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
            var stored = new Dictionary<string, string>();
            foreach (var pair in values)
                stored[pair.Key] = pair.Value is int i ? "i" + i.ToString(CultureInfo.InvariantCulture)
                    : pair.Value is float f ? "f" + f.ToString("R", CultureInfo.InvariantCulture) : "s" + pair.Value;
            string path = Path.Combine(Application.persistentDataPath, FileName);
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(stored));
            File.Move(path + ".tmp", path, true);
        }

        internal static void Load()
        {
            values.Clear();
            if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
            string path = Path.Combine(Application.persistentDataPath, FileName);
            if (!File.Exists(path)) return;
            foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
            {
                string text = pair.Value.Substring(1);
                values[pair.Key] = pair.Value[0] == 'i' ? int.Parse(text, CultureInfo.InvariantCulture)
                    : pair.Value[0] == 'f' ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
            }
        }
    }

    // Every line goes to EngineHost.Print; warnings and errors are marked as such.
    public static class Debug
    {
        /// <summary>
        /// Always false here, where Unity returns true in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { EngineHost.Print(Text(message)); }

        public static void LogWarning(object message) { EngineHost.Print("Warning: " + Text(message)); }

        public static void LogError(object message) { EngineHost.Print("Error: " + Text(message)); }

        /// <summary>
        /// The context object is dropped, whereas in Unity it links the message to that object.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }

        public static void LogException(Exception exception)
        {
            string stack = exception.StackTrace;
            EngineHost.Print("Exception: " + exception.GetType().Name + ": " + exception.Message + (stack == null ? "" : Environment.NewLine + stack));
        }

        // Pauses the editor; a player goes on.
        public static void Break() { }

        private static string Text(object message) { return message == null ? "null" : message.ToString(); }
    }

    public static class Resources
    {
        // The asset the host registered under path, or null.
        public static T Load<T>(string path) where T : Object
        {
            // Looks only in what the host registered, not in Resources folders as Unity does.
            return EngineHost.assets.TryGetValue(path, out var asset) ? asset as T : null;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
