// Stand-in for the Unity engine, which does not run here: time, input, saved preferences, resources,
// the application and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The last frame's length in seconds, times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>Scaled seconds since the scene began.</summary>
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    /// <summary>The pointer, as the host sets it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int touchCount;
    }

    /// <summary>Saved values, kept in a file that the host names, so that they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void UseFile(string path)
        {
            file = path;
            values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            values[key] = value;
            if (file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>
    /// Prefabs that the host registers by path, and text files read from the Resources folder beside
    /// the build; an unknown path gives null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static GameObject shelf;

        /// <summary>Keeps the prefab under an inactive holder, so that it never runs itself.</summary>
        public static void Register(string path, GameObject prefab)
        {
            if (shelf == null)
            {
                shelf = new GameObject("Prefabs");
                shelf.SetActive(false);
            }
            prefab.transform.SetParent(shelf.transform, false);
            prefabs[path] = prefab;
        }

        internal static void Clear()
        {
            prefabs.Clear();
            shelf = null;
        }

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out var prefab))
                return prefab as T ?? prefab.GetComponent<T>();
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static string version = "1.0";
    }

    public static class Debug
    {
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }
}
