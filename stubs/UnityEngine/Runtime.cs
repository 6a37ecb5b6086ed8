// Plain stand-in for the Unity engine: Time, Screen, Input, Debug, PlayerPrefs, Application and
// Resources, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime
        {
            get { return Engine.step * timeScale; }
        }
    }

    /// <summary>
    /// The screen size in pixels; the host sets it.
    /// </summary>
    public static class Screen
    {
        public static int width = 480;
        public static int height = 854;
    }

    public enum KeyCode
    {
        Escape
    }

    /// <summary>
    /// True for the one frame after the host presses the key or releases the button.
    /// </summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return Engine.buttonsUp.Contains(buttonName);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// One line on standard output; the engine keeps it for the tests too.
        /// </summary>
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Engine.log.Add(line);
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Kept in memory; Load and Save keep them in a file between launches, as Unity does.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string file;

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is string text ? text : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int number ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// Not Unity's: reads the prefs file, one "key, s or i, value" line each, tab-separated.
        /// </summary>
        public static void Load(string path)
        {
            file = path;
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                values[parts[0]] = parts[1] == "i" ? int.Parse(parts[2]) : parts[2];
            }
        }

        public static void Save()
        {
            if (file == null)
            {
                return;
            }
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "i" : "s") + "\t" + pair.Value);
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            Engine.pendingScene = name;
        }

        /// <summary>
        /// Progress climbs over a few frames to 0.9; the scene loads once allowSceneActivation is
        /// true.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation load = new AsyncOperation(name);
            Engine.loads.Add(load);
            return load;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset from Resources/ beside the program (path.txt), or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
            {
                return null;
            }
            return new TextAsset(File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) } as T;
        }
    }
}
