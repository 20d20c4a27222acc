// Stand-in for Unity's Application, PlayerPrefs, Time, Screen, SystemInfo, Debug, Input, Resources
// and SceneManager: a plain headless replacement, not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Replaces Unity's static engine classes for headless runs: persistentDataPath is a folder
    /// chosen by SetDataPath (by default one under the user's home), PlayerPrefs are kept in a JSON
    /// file next to that folder and written by Save or Quit, and level loads and frame counts go to
    /// Player.
    /// </summary>
    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor }

    public static class Application
    {
        static string data;
        public static string productName = "enhancED";
        public static string persistentDataPath { get { if (data == null) SetDataPath(null); return data; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static int loadedLevel { get { return Player.loadedLevel; } }
        public static string loadedLevelName { get { return Player.loadedLevelName; } }
        public static void LoadLevel(int index) { Player.LoadLevel(index); }
        public static void LoadLevel(string name) { Player.LoadLevel(Player.SceneIndex(name)); }
        public static void Quit() { PlayerPrefs.Save(); Player.QuitRequested = true; }
        /// <summary>
        /// Prints the address to the player's output instead of opening it, which is what Unity
        /// does.
        /// </summary>
        public static void OpenURL(string url) { Player.Output.WriteLine("open url: " + url); }

        /// <summary>Points persistentDataPath at a folder (null: a folder under the user's home) and reloads PlayerPrefs.</summary>
        public static void SetDataPath(string path)
        {
            data = Path.GetFullPath(path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".enhancED")).TrimEnd('/');
            Directory.CreateDirectory(data);
            PlayerPrefs.Load(data + ".prefs.json");
        }
    }

    public static class PlayerPrefs
    {
        class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
        static Store store = new Store();
        static string file;

        internal static void Load(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
        }
        static Store S { get { if (file == null) Application.SetDataPath(null); return store; } }
        public static void Save() { if (file != null) File.WriteAllText(file, JsonConvert.SerializeObject(store, Formatting.Indented)); }
        public static bool HasKey(string k) { return S.ints.ContainsKey(k) || S.strings.ContainsKey(k); }
        public static void DeleteKey(string k) { S.ints.Remove(k); S.strings.Remove(k); }
        public static int GetInt(string k, int d = 0) { return S.ints.TryGetValue(k, out int v) ? v : d; }
        public static string GetString(string k, string d = "") { return S.strings.TryGetValue(k, out string v) ? v : d; }
        public static void SetInt(string k, int v) { DeleteKey(k); S.ints[k] = v; }
        public static void SetString(string k, string v) { DeleteKey(k); S.strings[k] = v ?? string.Empty; }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        public static int frameCount { get { return Player.frameCount; } }
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the real screen or
        /// window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    string machine = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    id = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(machine))).ToLowerInvariant();
                }
                return id;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Output.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Player.Output.WriteLine("log: warning: " + message); }
        public static void LogError(object message) { Player.Output.WriteLine("error: " + message); }
    }

    public static class Input
    {
        static readonly HashSet<string> down = new HashSet<string>();
        /// <summary>Presses a key for the current frame (the console's `key`).</summary>
        public static void Press(string key) { down.Add(key.ToLowerInvariant()); }
        public static bool GetKeyDown(string key) { return down.Contains(key.ToLowerInvariant()); }
        internal static void EndFrame() { down.Clear(); }
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns void in this stub, unlike Unity, which unloads unused assets
        /// and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get { return Player.loadedLevelName; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(); }
        public static void LoadScene(string name) { Application.LoadLevel(name); }
        public static void LoadScene(int index) { Application.LoadLevel(index); }
    }
}
