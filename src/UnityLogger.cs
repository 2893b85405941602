/*
 * Adapts the ILogger interface to LSLog: debug calls go out with the Info tag, errors and warnings
 * go to the matching LSLog calls, and exceptions are logged as errors prefixed with
 * "[Exception]:".
 */
using System;

namespace BattleLogic
{
    public class UnityLogger : ILogger
	{
		public override void LogDebug(string log)
		{
            LSLog.Log(LSLogTag.Info, log);
		}

		public override void LogDebugFormat(string format, params object[] args)
		{
            LSLog.LogFormat(LSLogTag.Info, format, args);
		}

		public override void LogError(string log)
		{
            LSLog.LogError(log);
		}

		public override void LogErrorFormat(string format, params object[] args)
		{
            LSLog.LogErrorFormat(format, args);
		}

        public override void LogException(string exception)
        {
            LSLog.LogError(string.Format("[Exception]:{0}", exception));
        }

        public override void LogWarning(string log)
		{
            LSLog.LogWarning(log);
		}

		public override void LogWarningFormat(string format, params object[] args)
		{
            LSLog.LogWarning(format, args);
		}


        /// <summary>
        /// Holds no resources, so shutdown does nothing.
        /// </summary>
        public override void Shutdown()
        {
            
        }
    }

}
