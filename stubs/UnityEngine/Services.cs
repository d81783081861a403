// Stand-in for the Unity engine's application, time, input, saved preferences and log, written
// from what the game's scripts call; the host sets the input and the network's reachability.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXWebPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate = -1;

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
        /// <summary>
        /// OpenURL and ExternalCall only log the call here, while Unity opens the URL or calls the
        /// page's script.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
        public static void ExternalCall(string functionName, params object[] args) =>
            Debug.Log("ExternalCall " + functionName + "(" + string.Join(", ", args) + ")");
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Numbered from 0 in order here, unlike Unity's KeyCode, where Alpha0 is 48.
        /// </summary>
        None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Q, W, E, R, T, Y, U, I, O, P,
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis or button that was never set gives 0 or false here, while Unity throws for a
        /// name that is not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // For the host: an axis or a button held, a key pressed for the next frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void SetButton(string buttonName, bool held)
        {
            if (held) buttons.Add(buttonName);
            else buttons.Remove(buttonName);
        }

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        internal static void EndFrame() => keysDown.Clear();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key) => prefs.TryGetValue(key, out var value) && value is int i ? i : 0;
        public static string GetString(string key) => prefs.TryGetValue(key, out var value) && value is string s ? s : "";
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        internal static void DeleteAll() => prefs.Clear();

        // The host keeps the prefs in a file across starts, as Unity's player keeps them on the
        // machine; unopened (in tests) they stay in memory.
        public static void Open(string path)
        {
            file = path;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            if (!File.Exists(path)) return;
            foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                prefs[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetInt32() : pair.Value.GetString();
        }

        static void Set(string key, object value)
        {
            prefs[key] = value;
            // The file is rewritten on every Set here, while Unity writes preferences to disk on
            // Save or when the application quits.
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
