// Stand-in for the Unity engine: Time, Debug, Application, PlayerPrefs, SystemInfo, Input and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double start, last;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)(Engine.clock.Elapsed.TotalSeconds - start); } }

        internal static void Advance()
        {
            double now = Engine.clock.Elapsed.TotalSeconds - start;
            deltaTime = (float)(now - last);
            time = (float)now;
            last = now;
        }

        internal static void Restart()
        {
            start = Engine.clock.Elapsed.TotalSeconds;
            last = 0;
            time = deltaTime = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class Application
    {
        // Set by the host.
        public static string version { get; set; }
        public static string productName { get; set; }
        public static string identifier { get; set; }

        public static bool runInBackground { get; set; }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

        public static void Quit() { Engine.QuitRequested = true; }

        /// <summary>
        /// This stub only logs the URL, while Unity opens it in the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    // Kept as JSON in a file under the user's home, written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity3d", Application.productName ?? "", "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        internal static void Unload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Tab = 9,
        Return = 13,
        Escape = 27,
        C = 99,
        D = 100,
        I = 105,
        L = 108,
        R = 114,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    // Fed by the host through Engine.PressKey.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            up = down;
            down = new HashSet<KeyCode>(pending);
            pending.Clear();
        }

        internal static void Clear()
        {
            pending.Clear();
            down.Clear();
            up.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// This stub gives the same result as GetKeyDown, so a key reads as held only on the frame
        /// after it was pressed, while Unity reports true on every frame the key stays down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>
        /// Only KeyCode member names in any case, plus "enter", are accepted here, so Unity key
        /// names such as "up" for the up arrow make Enum.Parse throw.
        /// </summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(name == "enter" ? KeyCode.KeypadEnter : Enum.Parse<KeyCode>(name, true)); }
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }
}
