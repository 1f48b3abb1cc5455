// Stand-in for Unity's Debug: every line goes to Engine.Log (standard output by default).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>True in a development player; the host sets it.</summary>
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) => Engine.Log?.Invoke(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Log("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Log("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Log("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
    }
}
