using System;

namespace libLockstep
{
    /// <summary>
    /// Output of the lockstep library's own log (frame sync records, console echo). Shutdown
    /// flushes and closes what the logger opened.
    /// </summary>
    public interface Logger
    {
        void Shutdown();

        void LogInfo(string log);

        void LogDebug(string log);

        void LogDebug(string log, ConsoleColor color);

        void LogWarning(string log);

        void LogError(string log);
    }
}
