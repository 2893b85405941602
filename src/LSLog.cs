using System;

namespace BattleLogic
{
    /// <summary>
    /// The battle code's console log. Ordinary lines go to standard output as "[Tag] message";
    /// warnings and errors go to standard error with "[Warning]" or "[Error]" in front. The game's
    /// log files are written by GameLogManager, not here.
    /// </summary>
    public static class LSLog
    {
        public static void Log(LSLogTag tag, object message)
        {
            Console.Out.WriteLine("[" + tag + "] " + message);
        }

        public static void LogFormat(LSLogTag tag, string format, params object[] args)
        {
            Log(tag, Format(format, args));
        }

        /// <summary>
        /// An important line that is always wanted in the output.
        /// </summary>
        public static void LogImp(object message)
        {
            Console.Out.WriteLine("[Imp] " + message);
        }

        /// <summary>
        /// Like Unity's Debug.LogWarning, the second argument is context and is not formatted in.
        /// </summary>
        public static void LogWarning(object message, object context = null)
        {
            Console.Error.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[Error] " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(Format(format, args));
        }

        /// <summary>
        /// An error with its subject tag.
        /// </summary>
        public static void LogFilterError(LSLogTag tag, object message)
        {
            Console.Error.WriteLine("[Error][" + tag + "] " + message);
        }

        /// <summary>
        /// An error set off by marker lines so it stands out in a long log.
        /// </summary>
        public static void LogErrorEmphasis(object message)
        {
            Console.Error.WriteLine("[Error] !!!!!!!!!!\n[Error] " + message + "\n[Error] !!!!!!!!!!");
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("[Exception] " + e);
        }

        /// <summary>
        /// A format string that does not match its arguments is printed as it is, followed by the
        /// arguments, rather than throwing from a log call.
        /// </summary>
        private static string Format(string format, object[] args)
        {
            if (format == null)
                return string.Empty;
            if (args == null || args.Length == 0)
                return format;
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", args);
            }
        }
    }
}
