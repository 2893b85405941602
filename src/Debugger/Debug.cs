using BattleLogic;

namespace Debugger
{
    /// <summary>
    /// Stands in for UnityEngine.Debug in files that alias Debug to it, so their log lines go to
    /// LSLog like the rest of the battle code.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            LSLog.Log(LSLogTag.Default, message);
        }

        public static void LogWarning(object message)
        {
            LSLog.LogWarning(message);
        }

        public static void LogError(object message)
        {
            LSLog.LogError(message);
        }
    }
}
