// Stand-in for Unity's Application, Time, Screen, Debug, SystemInfo, GUI and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static readonly List<string> OpenedURLs = new List<string>();
        static string dataPath = Path.Combine(Path.GetTempPath(), "UnityPersistentData");

        public static string loadedLevelName { get; set; } = "";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 2048 by 1536 in this stub, while Unity reports the size of
        /// the actual screen or window.
        /// </summary>
        public static int width { get { return 2048; } }
        public static int height { get { return 1536; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing and hands the text back unchanged; Unity's draws the area and returns what
        /// the user typed.
        /// </summary>
        public static string TextArea(Rect position, string text) { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // Host API: a registered GameObject becomes an asset (a prefab): out of the scene, no messages.
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            if (!(asset is GameObject go)) return;
            go.transform.root.gameObject.isAsset = true;
            EngineHost.RefreshTree(go.transform.root.gameObject);
        }

        internal static void Clear() { assets.Clear(); }

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object o) && o) return o;
            foreach (string ext in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        /// <summary>
        /// Unloads nothing here; Unity frees assets that are no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
