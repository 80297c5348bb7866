// Stand-in for Unity's runtime statics: Time (from the frame loop), Input (what the host feeds),
// Debug, Application, Screen, Cursor, and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Equals time here and never restarts, unlike Unity, where it counts from the last scene
        /// load.
        /// </summary>
        public static float timeSinceLevelLoad { get { return time; } }
        /// <summary>
        /// Advances only by the frame's dt in Advance, so it stays fixed within a frame, unlike
        /// Unity, which reads the real clock on each call.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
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
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    /// <summary>Input as the host feeds it: keys and buttons held for frames, the wheel, the pointer position.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        private static Vector2 wheel;

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get { return wheel; } }

        /// <summary>Host: holds a key (or mouse button, as Mouse0..) for the next frame only.</summary>
        public static void PressForOneFrame(KeyCode key)
        {
            held.Add(key);
            releaseAfterFrame.Add(key);
        }

        /// <summary>Host: the wheel turned by this much during the next frame.</summary>
        public static void ScrollForOneFrame(float delta) { wheel = new Vector2(0, delta); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldLastFrame.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        /// <summary>The default virtual buttons of a new Unity project.</summary>
        private static KeyCode[] Button(string name)
        {
            switch (name)
            {
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Fire3": return new[] { KeyCode.Mouse2, KeyCode.LeftShift };
                case "Jump": return new[] { KeyCode.Space };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                default: throw new ArgumentException("Input Button " + name + " is not setup.");
            }
        }

        public static bool GetButtonDown(string name)
        {
            bool any = false, before = false;
            foreach (KeyCode k in Button(name)) { any |= GetKey(k); before |= heldLastFrame.Contains(k); }
            return any && !before;
        }

        public static float GetAxis(string name)
        {
            switch (name)
            {
                case "Mouse ScrollWheel": return wheel.y;
                // Reads the arrow keys only and gives -1, 0 or 1 at once, while Unity's default
                // Horizontal and Vertical axes also read A/D and W/S and ease toward their value.
                case "Horizontal": return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
                case "Vertical": return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
                // An unknown axis gives 0 here, while Unity throws an ArgumentException for an
                // axis that is not set up.
                default: return 0f;
            }
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            foreach (KeyCode k in held) heldLastFrame.Add(k);
            foreach (KeyCode k in releaseAfterFrame) held.Remove(k);
            releaseAfterFrame.Clear();
            wheel = Vector2.zero;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    internal sealed class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    /// <summary>Logs go to standard error, so that the host's standard output stays its own.</summary>
    public static class Debug
    {
        private static readonly Logger logger = new Logger();

        public static ILogger unityLogger { get { return logger; } }

        private static void Write(string kind, object message)
        {
            // Errors and exceptions are written even with logEnabled off, unlike Unity, where
            // turning it off silences every message.
            if (logger.logEnabled || kind != "Log") Console.Error.WriteLine(kind + ": " + message);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
    }

    public static class Application
    {
        private static string dataFolder = "Assets";

        /// <summary>Host: where the game's data lies (Unity's Assets folder).</summary>
        public static string dataPath { get { return dataFolder; } set { dataFolder = value; } }
        public static string streamingAssetsPath { get { return dataFolder + "/StreamingAssets"; } }

        /// <summary>Host: Unity's folders for the company and product.</summary>
        public static string persistentDataPath { get; set; }
        public static string temporaryCachePath { get; set; }

        public static int targetFrameRate { get; set; } = -1;

        public static void Quit() { EngineHost.Quit(); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }

        public static void SetResolution(int w, int h, bool full)
        {
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { }
}
