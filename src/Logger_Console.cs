/*
 * Sends every lock-step log line, whatever its level, to LSLog's error channel with a
 * "Logger_Console:" prefix. Shutdown has nothing to release.
 */
using UnityEngine;
using System;
using libLockstep;

namespace BattleLogic
{
    public class Logger_Console : libLockstep.Logger
    {
        public void Shutdown()
        {


        }

        public void LogInfo(string log)
        {
            LogDebug(log);
        }

        public void LogDebug(string log)
        {
            LSLog.LogError("Logger_Console:"+log);
        }

        /// <summary>
        /// The color argument is ignored.
        /// </summary>
        public void LogDebug(string log, ConsoleColor color)
        {
            LSLog.LogError("Logger_Console:" + log);
        }

        public void LogWarning(string log)
        {
            LSLog.LogError("Logger_Console:" + log);
        }

        public void LogError(string log)
        {
            LSLog.LogError("Logger_Console:" + log);
        }


    }
}
