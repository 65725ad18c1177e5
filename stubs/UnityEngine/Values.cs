// Stand-in for the Unity engine's value types and static helpers: vectors, colours, Mathf,
// Random, Debug, Application, Screen, Camera and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public struct Rect
    {
        public float width, height;
    }

    public class Sprite : Object
    {
        public Vector2 pivot;
        public Rect rect = new Rect { width = 1, height = 1 };
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, which stays true until Stop, unlike Unity, where it turns
        /// false when the clip ends. PlayOneShot plays nothing here.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        public bool interactable = true;

        /// <summary>Whether each enabled CanvasGroup on t and its parents passes check, as Unity's
        /// raycaster and Selectable ask them.</summary>
        internal static bool allows(Transform t, System.Func<CanvasGroup, bool> check)
        {
            for (; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is CanvasGroup g && g.enabled && !check(g)) return false;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        static Camera m_main;
        /// <summary>
        /// Unlike Unity, whose Camera.main is the first enabled camera tagged MainCamera, or null
        /// when there is none, this stub makes a camera on first use and keeps it.
        /// </summary>
        public static Camera main => m_main ??= new GameObject("Main Camera").AddComponent<Camera>();
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Returns the world point's x and y unprojected, unlike Unity, which projects the point
        /// through the camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => worldPoint;

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // This stub always returns true and ignores the camera, rotation, scale and pivot,
            // unlike Unity, which returns false when the point misses the rectangle's plane.
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static System.Random rnd = new System.Random();
        /// <summary>Seeds the generator, so that a test can repeat a run.</summary>
        public static void InitState(int seed) { rnd = new System.Random(seed); }
        /// <summary>
        /// NextDouble never gives 1, so value lies in [0, 1) here, while Unity's range includes 1.
        /// The float Range below likewise never returns max, which Unity's can.
        /// </summary>
        public static float value => (float)rnd.NextDouble();
        public static int Range(int min, int max) => max <= min ? min : rnd.Next(min, max);
        public static float Range(float min, float max) => min + (float)rnd.NextDouble() * (max - min);
    }

    public static class Debug
    {
        /// <summary>Every log line goes through here; the console by default.</summary>
        public static Action<string> logHandler = Console.WriteLine;
        public static readonly List<string> errors = new List<string>();
        public static void Log(object message) => logHandler("[Log] " + message);
        public static void LogWarning(object message) => logHandler("[Warning] " + message);

        public static void LogError(object message)
        {
            errors.Add(message?.ToString());
            logHandler("[Error] " + message);
        }

        public static void LogException(Exception e) => LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>The device reports a network; a test may set it otherwise.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Where saves live: $GAME_DATA_PATH, or save/ in the working folder.</summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != "" ? p : Path.GetFullPath("save");
        public static void Quit() { EngineLoop.quitRequested = true; Debug.Log("Application.Quit"); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class Screen { public static int sleepTimeout; }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true)] public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.Networking { }
namespace UnityEngine.SceneManagement { }
namespace CircularBuffer { }
namespace DarkTonic.MasterAudio { }
