// Stand-in for Unity's static services and small components: only the members the game's scripts call.
// Nothing is drawn or played; time and input come from Host.cs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, sinceLoad;

        public static float timeScale = 1;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get { return (float)sinceLoad; } }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Moved }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) ? (int)v : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object v) ? (string)v : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            Host.pending = name;
        }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>The sound art is missing: a blank clip named after the path stands for it.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return new AudioClip { name = path };
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake;

        public void Play() { }
    }

    public class Camera : Component { }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
    }

    public class Sprite : Object { }

    public class HideInInspectorAttribute : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A trigger fires when another object's Collider comes within its radius (Host.cs).</summary>
    public class SphereCollider : Collider
    {
        public float radius;
    }
}
