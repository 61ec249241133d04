// Stands in for the Unity engine: Debug logging to the host's log writer (the console by default).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        internal static System.IO.TextWriter _out = Console.Out;
        internal static readonly System.Collections.Generic.List<Exception> _exceptions = new System.Collections.Generic.List<Exception>();

        static void Write(string kind, object message) { lock (_exceptions) _out?.WriteLine(kind + (message ?? "Null")); }
        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception)
        {
            // Also recorded in _exceptions, which Unity's Debug has no counterpart for.
            lock (_exceptions) _exceptions.Add(exception);
            Write("Exception: ", exception);
        }
    }
}
