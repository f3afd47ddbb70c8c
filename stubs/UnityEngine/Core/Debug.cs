// Stand-in for the Unity engine: Debug, one line per message on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(string prefix, string text)
        {
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
        }

        public static void Log(object message) { Write("", Text(message)); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", Text(message)); }
        public static void LogError(object message) { Write("Error: ", Text(message)); }
        public static void LogException(Exception exception)
        {
            if (exception == null) { Write("Exception: ", "Null"); return; }
            // Type and message on the first line, inner exceptions and the stack after it.
            Write("Exception: ", exception.ToString());
        }
    }
}
