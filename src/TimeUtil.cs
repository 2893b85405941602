using System;

namespace BattleLogic
{
    /// <summary>
    /// Wall-clock time for log file names and reports to the server; never for battle logic,
    /// which counts frames. Without a server clock the local UTC clock is used.
    /// </summary>
    public static class TimeUtil
    {
        public static DateTime ServerNow
        {
            get { return DateTime.UtcNow; }
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public static long TimeStamp
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }
    }
}
