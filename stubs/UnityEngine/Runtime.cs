// Stand-in for the Unity engine's runtime services (Screen, Time, Input, Debug, Application), its attributes
// and enums. There is no device: the host sets the screen, the input and the data folder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, A, B }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum TouchPhase { Began, Moved }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static ScreenOrientation orientation;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the host sets is what the scripts read; keys pressed last only for the next frame.</summary>
    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static bool[] mouseButtons = new bool[3];
        public static Vector2 mouseScrollDelta;
        public static DeviceOrientation deviceOrientation;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButton(int button) { return mouseButtons[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        static void Write(LogType type, object message)
        {
            string text = message is Object o && o == null ? "null" : message?.ToString() ?? "Null";
            if (Application.logToConsole) Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Report(text, type);
        }

        /// <summary>An exception in a script's message is logged, and the frame goes on, as in the engine.</summary>
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>The folder that the host names for the app's own files.</summary>
        public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "window-simulator");
        public static bool logToConsole = true;
        public static event LogCallback logMessageReceived;

        internal static void Report(string text, LogType type) { logMessageReceived?.Invoke(text, Environment.StackTrace, type); }

        /// <summary>There is no browser: prints the address that it would open.</summary>
        public static void OpenURL(string url) { Console.WriteLine("Opening URL: " + url); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
