// Stand-in for the engine's services (UnityEngine): time, logging to standard output, saved data
// in memory, scene loading through the host's scene registry, input, assets from the host's
// registry, textures, a real HTTP GET (WWW), plain 2D physics, and the inspector attributes.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter; in Unity this value can be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// Loads at the end of the frame; all but DontDestroyOnLoad objects are destroyed.
        /// </summary>
        public static void LoadLevel(string name) { EngineHost.pendingScene = name; }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            // Unity closes the player here; this only prints a line and sets a flag for the host.
            EngineHost.QuitRequested = true;
        }

        /// <summary>
        /// Only prints the address; no browser or store opens, as it would in Unity.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return EngineHost.keysDown.Contains(key); }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return EngineHost.assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Gives a new Shader for any name and never null; Unity returns null when no shader by
        /// that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public byte[] bytes;

        public Texture2D(byte[] bytes) { this.bytes = bytes; }
    }

    /// <summary>
    /// The request is made, and waited for, when the object is made; yielding it resumes the
    /// coroutine on the next frame.
    /// </summary>
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        /// <summary>
        /// True at once because the constructor has already waited for the reply; in Unity it stays
        /// false while the download runs.
        /// </summary>
        public bool isDone { get { return true; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(bytes ?? new byte[0]) { name = url }; } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public enum AndroidActivityIndicatorStyle
    {
        DontShow = -1,
        Large = 0
    }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
    }

    public class Renderer : Component
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// Plain: no level geometry exists here, so a line never hits.
    /// </summary>
    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) { return new RaycastHit2D(); }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate : YieldInstruction
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
