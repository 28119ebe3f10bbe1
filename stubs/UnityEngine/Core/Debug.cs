// Stand-in for UnityEngine.Debug (the Unity engine is not available here).
using System;

namespace UnityEngine
{
    /// <summary>Log messages go to standard output, one line each; nothing is drawn.</summary>
    public static class Debug
    {
        static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) => Console.WriteLine(Text(message));

        public static void LogWarning(object message) => Console.WriteLine(Text(message));

        public static void LogError(object message) => Console.WriteLine(Text(message));

        /// <summary>The first line Unity shows for an exception: "TypeName: message".</summary>
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
