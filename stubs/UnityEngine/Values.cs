// Stand-in for the Unity engine (not Unity, not a rebuild): vectors, colour, maths, time, input,
// prefs, application and logging, as far as the game's scripts use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float sqrMagnitude { get { return x * x + y * y; } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        /// <summary>
        /// Unity seeds its generator differently at each start. This stub starts from a fixed seed,
        /// so Range gives the same sequence every run unless InitState is called.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Time
    {
        public static float deltaTime { get { return Host.deltaTime; } }
        public static float time { get { return (float)Host.time; } }
        public static float timeScale { get { return Host.timeScale; } set { Host.timeScale = value; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// <summary>Set by the host, as the phone's accelerometer sets it.</summary>
        public static Vector3 acceleration;
        /// <summary>True only on the frame the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }

        /// <summary>Host side: the example keeps the prefs in a file between runs, as a phone does.</summary>
        public static void Load(string path)
        {
            if (!File.Exists(path)) return;
            foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
                ints[pair[0]] = int.Parse(pair[1]);
        }
        public static void Save(string path) { File.WriteAllLines(path, ints.Select(p => p.Key + "=" + p.Value)); }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate;
        public static string identifier = "com.example.rolltheball";
        /// <summary>
        /// Always Android here, unlike Unity, which reports the platform the game runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Only prints the URL, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("[open url] " + url); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout; }

    public static class Debug
    {
        public static void Log(object message) { Host.Print("[log] " + message); }
    }

    public static class Physics2D { public static Vector2 gravity; }
    public static class Physics { public static Vector3 gravity; }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored. Unity adds the required component when the script is
        /// added, but this stub adds nothing.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
