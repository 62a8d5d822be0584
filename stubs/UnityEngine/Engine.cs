// Stand-in for Unity's engine services (UnityEngine): time, screen, input, logging, application,
// player prefs, clipboard, render settings, attributes and small components. Unity cannot run
// here; Screen and Input are set by the example and the tests, as a device would set them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s, so deltaTime at timeScale 0.5 is 1/120 and
        /// smoothDeltaTime equals it; Unity measures real frame times.
        /// </summary>
        const float frame = 1f / 60f;
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get { return frame; } }
        public static float deltaTime { get { return frame * timeScale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }

        internal static void Advance()
        {
            time += deltaTime;
            unscaledTime += frame;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static float dpi = 96f;
    }

    public enum KeyCode
    {
        None,
        Escape,
        Q
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressedThisFrame.Contains(key); }

        /// <summary>Stand-in only: the fingers now on the screen.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            touches.Clear();
            foreach (Vector2 p in positions) touches.Add(new Touch { position = p });
        }

        /// <summary>Stand-in only: a key goes down (GetKeyDown for the next frame) or up.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key)) pressedThisFrame.Add(key);
            if (!down) held.Remove(key);
        }

        internal static void EndFrame() { pressedThisFrame.Clear(); }

        internal static void Reset()
        {
            mousePosition = Vector3.zero;
            touches.Clear();
            held.Clear();
            pressedThisFrame.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static bool isMobilePlatform;
        public static string version = "1.0.0";
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "book-persistent-data");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>
        /// Only prints a line and the run goes on, where a Unity player would exit.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit()"); }
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL(" + url + ")"); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class GUIUtility
    {
        /// <summary>
        /// A plain field: reading or writing it never touches the system clipboard, which Unity's
        /// property does.
        /// </summary>
        public static string systemCopyBuffer = string.Empty;
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static bool fog;
        public static Material skybox;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class Collider : Component
    {
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public sealed class Camera : Behaviour
    {
    }

    /// <summary>Only a null camera (Screen Space - Overlay): world units are screen pixels.</summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            // Rotation is ignored and true always comes back. For example, a rect at (100, 50)
            // with scale 2 maps screen point (300, 150) to (100, 50); Unity also applies the
            // rect's rotation.
            localPoint = new Vector2((screenPoint.x - origin.x) / scale.x, (screenPoint.y - origin.y) / scale.y);
            return true;
        }
    }
}
