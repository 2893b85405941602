// Stands in for the Unity engine's UnityEngine.Debug: log lines go to the console.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Writes log lines to the console: messages to standard output, warnings and errors to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }
}
