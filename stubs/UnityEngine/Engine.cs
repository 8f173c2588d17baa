// A stand-in for the Unity engine, not the engine: time, input, saved settings, scenes, resources
// and the console, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static float time;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;

        /// <summary>
        /// Only button 0 can report here; Unity also reports buttons 1 and 2, which this stub
        /// always answers false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static Object Load(string path) => registered.TryGetValue(path, out var o) ? o : null;
    }

    public static class Application
    {
        /// <summary>
        /// Quit and OpenURL only print a line here, where Unity would close the player or open the
        /// address.
        /// </summary>
        public static void Quit() => Console.WriteLine("Application.Quit");
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type required;
        public RequireComponent(Type requiredComponent) => required = requiredComponent;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.Load(sceneBuildIndex, false);
        /// <summary>
        /// This returns nothing, unlike Unity's LoadSceneAsync, which returns an AsyncOperation.
        /// </summary>
        public static void LoadSceneAsync(int sceneBuildIndex) => Host.Load(sceneBuildIndex, true);
    }
}
