// Stands in for Unity's value types (Vector2/3/4, Quaternion, Color, Rect, Touch) and static services (Time, Input, Random, Mathf, Debug, PlayerPrefs, Application, Screen, SystemInfo) and the small Unity namespaces the scripts import.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => string.Format("({0:F2}, {1:F2})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);

        /// <summary>Linear blend, t clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a + (b - a) * t;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>
    /// Unlike Unity's Vector4, which carries x, y, z and w, this stub has no fields at all.
    /// </summary>
    public struct Vector4 { }

    /// <summary>A rotation, kept as its Euler angles.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        /// <summary>
        /// The angles are kept exactly as passed. Unity stores x, y, z and w and reports
        /// eulerAngles wrapped into 0..360.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
        public override string ToString() => eulerAngles.ToString();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color cyan => new Color(0, 1, 1);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum KeyCode
    {
        None = 0,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only the phase is carried here. Unity's Touch also has position, fingerId, deltaPosition and
    /// more.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    /// <summary>The simulated clock that StandIn.Frame advances.</summary>
    public class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>Keys, mouse and touches that the host set for this frame (StandIn.PressKey ...).</summary>
    public class Input
    {
        internal static readonly HashSet<KeyCode> _nextKeys = new HashSet<KeyCode>(), _keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> _nextDown = new HashSet<int>(), _down = new HashSet<int>();
        internal static readonly HashSet<int> _nextUp = new HashSet<int>(), _up = new HashSet<int>();
        internal static readonly List<Touch> _nextTouches = new List<Touch>(), _touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => _down.Contains(button);
        public static bool GetMouseButtonUp(int button) => _up.Contains(button);
        public static int touchCount => _touches.Count;
        public static Touch GetTouch(int index) => _touches[index];

        internal static void BeginFrame()
        {
            EndFrame();
            _keys.UnionWith(_nextKeys);
            _down.UnionWith(_nextDown);
            _up.UnionWith(_nextUp);
            _touches.AddRange(_nextTouches);
            _nextKeys.Clear();
            _nextDown.Clear();
            _nextUp.Clear();
            _nextTouches.Clear();
        }

        internal static void EndFrame()
        {
            _keys.Clear();
            _down.Clear();
            _up.Clear();
            _touches.Clear();
        }

        internal static void Clear()
        {
            BeginFrame();
            EndFrame();
        }
    }

    public class Random
    {
        static System.Random _rng = new System.Random();

        /// <summary>An int in [min, max); min when max &lt;= min.</summary>
        public static int Range(int min, int max) => max > min ? _rng.Next(min, max) : min;

        /// <summary>A float in [min, max], both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (_rng.Next(0, 16777217) / 16777216f);
    }

    public struct Mathf
    {
        public static int Abs(int value) => Math.Abs(value);
    }

    /// <summary>Writes to the console.</summary>
    public class Debug
    {
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
    }

    /// <summary>Preferences kept in memory (cleared by StandIn.Reset).</summary>
    public class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        static bool _unsaved;

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _unsaved |= _values.Remove(key);

        public static void DeleteAll()
        {
            _values.Clear();
            _unsaved = false;
        }

        /// <summary>Marks the values as written (nothing leaves memory).</summary>
        public static void Save() => _unsaved = false;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);
        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => _values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        static void Set(string key, object value)
        {
            _values[key] = value;
            _unsaved = true;
        }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor, LinuxEditor }

    public class Application
    {
        public static RuntimePlatform platform =>
            OperatingSystem.IsAndroid() ? RuntimePlatform.Android :
            OperatingSystem.IsIOS() ? RuntimePlatform.IPhonePlayer :
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer :
            OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        /// <summary>
        /// platform never yields an editor value in this stub, so this is always false, even where
        /// Unity would report the editor.
        /// </summary>
        public static bool isEditor => platform >= RuntimePlatform.WindowsEditor;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
    }

    /// <summary>A landscape screen 1920 wide.</summary>
    public class Screen
    {
        public static int width { get; internal set; } = 1920;
    }

    public class SystemInfo
    {
        public static string deviceUniqueIdentifier => StandIn.DeviceId;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene's event system; the last one enabled is current.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        void OnEnable() { current = this; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset (no sound here).</summary>
    public class AudioMixer : Object { }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message) : base(message) { }
    }
}
