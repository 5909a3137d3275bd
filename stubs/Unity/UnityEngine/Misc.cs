// Engine stand-in: Debug, Application, Time, Input, Screen, Cursor, SystemInfo, Event and small enums.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Debug, Application, Time, Input, Screen, SystemInfo, Event and clipboard
    /// classes for a host with no window. Log lines go to the console and then to Application's
    /// events. Time advances once per BeginFrame. Input replays keys and clicks that the host
    /// queues, rather than reading devices.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
    public enum CursorLockMode { Locked = 1 }
    public enum FontStyle { Normal = 0, Bold = 1 }
    public enum TouchPhase { Began = 0, Ended = 3, Canceled = 4 }

    public static class Debug
    {
        static readonly object gate = new object();

        static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (gate) Console.Out.WriteLine(prefix + text.Replace("\r\n", "\\n").Replace("\n", "\\n"));
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, "", message);
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", message);
        public static void LogError(object message) => Write(LogType.Error, "Error: ", message);
        public static void LogException(Exception exception)
        {
            var frames = exception.StackTrace?.Split('\n') ?? new string[0];
            var at = new List<string>();
            // Only the first three nonblank stack frames are kept, joined to the message on one
            // line, whereas Unity logs the exception with its whole stack trace.
            for (int i = 0; i < frames.Length && at.Count < 3; i++) if (frames[i].Trim().Length > 0) at.Add(frames[i].Trim());
            Write(LogType.Exception, "Exception: ", exception.GetType().FullName + ": " + exception.Message + (at.Count > 0 ? " | " + string.Join(" | ", at) : ""));
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        internal static void RaiseLog(string text, LogType type)
        {
            // Both events always get an empty stack trace here, unlike Unity, which passes the
            // call stack of the log call.
            logMessageReceivedThreaded?.Invoke(text, "", type);
            if (System.Threading.Thread.CurrentThread == Engine.mainThread) logMessageReceived?.Invoke(text, "", type);
        }

        public static string version { get; set; } = "1.0";     // set by the Host
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static void Quit() => Engine.Quit();
        /// <summary>
        /// This only logs the URL, where Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrame = -1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        public static double realtimeSinceStartupAsDouble => clock.Elapsed.TotalSeconds;

        internal static void BeginFrame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float dt = lastFrame < 0 ? 1f / 60f : (float)Math.Min(now - lastFrame, maximumDeltaTime);
            lastFrame = now;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset()
        {
            lastFrame = -1; time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The Host has no touch screen. Its keys come from the Host's `key` command: a key is held from the next frame for
    // the seconds given (at least a frame), then released; the axes read the arrow and WASD keys. Its `mouse x y`
    // command (Click) puts the mouse at that screen point and presses the left button on the next frame, releasing it
    // on the one after.
    public static class Input
    {
        public static Vector3 mousePosition { get; private set; }
        public static string inputString => "";
        /// <summary>
        /// This is always false, unlike Unity, even on a frame where Hold makes GetKeyDown true,
        /// and inputString above is likewise always empty.
        /// </summary>
        public static bool anyKeyDown => false;
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static bool GetKey(KeyCode key) => held.TryGetValue(key, out var k) && k.down <= Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out var k) && k.down == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && Time.frameCount == mouseDown;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == mouseDown + 1;
        /// <summary>
        /// This returns only -1, 0 or 1 with no smoothing, unlike Unity's gradual axes. It gives 0
        /// for an unknown axis name, where Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow)
            : axisName == "Vertical" ? Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow) : 0f;

        static float Axis(KeyCode key, KeyCode arrow) => GetKey(key) || GetKey(arrow) ? 1f : 0f;
        static readonly Dictionary<KeyCode, (int down, float until)> held = new Dictionary<KeyCode, (int, float)>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static int mouseDown = -2;

        // Stand-in only: the Host's `key` and `mouse` commands.
        public static void Hold(KeyCode key, float seconds) => held[key] = (Time.frameCount + 1, Time.time + seconds);

        public static void Click(Vector3 position)
        {
            mousePosition = position;
            mouseDown = Time.frameCount + 1;
        }

        internal static void NextFrame()
        {
            released.Clear();
            foreach (var pair in new List<KeyValuePair<KeyCode, (int down, float until)>>(held))
                if (pair.Value.down < Time.frameCount && Time.time >= pair.Value.until) { held.Remove(pair.Key); released.Add(pair.Key); }
        }

        internal static void Reset() { held.Clear(); released.Clear(); mouseDown = -2; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable here and fixed at 1920 by 1080 unless set, whereas in Unity they are
        /// read-only and report the real window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    public static class SystemInfo
    {
        static string id;
        /// <summary>
        /// The identifier is a hash of the machine and user names, so it differs between user
        /// accounts on one machine, unlike Unity's device-based identifier.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id != null) return id;
                using (var sha = SHA1.Create())
                    id = Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
                return id;
            }
        }
    }

    public sealed class Event
    {
        public KeyCode keyCode { get; set; }
        public char character { get; set; }
        // Parses Unity's key strings: a single character, or a KeyCode name ("return", "[enter]" for keypad enter, "tab" ...).
        public static Event KeyboardEvent(string key)
        {
            var e = new Event();
            if (string.IsNullOrEmpty(key)) return e;
            if (key == "[enter]") { e.keyCode = KeyCode.KeypadEnter; e.character = '\n'; return e; }
            if (key.Length == 1)
            {
                e.character = key[0];
                var c = char.ToLowerInvariant(key[0]);
                if (c >= 'a' && c <= 'z') e.keyCode = KeyCode.A + (c - 'a');
                else if (c >= '0' && c <= '9') e.keyCode = KeyCode.Alpha0 + (c - '0');
                else if (c == ' ') e.keyCode = KeyCode.Space;
                return e;
            }
            if (Enum.TryParse(key.Trim('[', ']'), true, out KeyCode k)) e.keyCode = k;
            if (e.keyCode == KeyCode.Return) e.character = '\n';
            return e;
        }
    }

    public class GUIContent
    {
        public GUIContent() { }
    }

    // Clipboard helper: Copy puts the text on the stand-in's clipboard.
    public class TextEditor
    {
        public static string clipboard { get; private set; } = "";
        public string text { get; set; } = "";
        bool all;
        public void SelectAll() => all = true;
        /// <summary>
        /// The text goes only to the static clipboard property here, and the system clipboard is
        /// never written, unlike in Unity.
        /// </summary>
        public void Copy() { if (all) clipboard = text; }
    }
}
