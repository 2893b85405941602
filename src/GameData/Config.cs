namespace GameData
{
    /// <summary>
    /// Settings the game client sets before a battle: debug switches and what it knows of the
    /// device (written into the battle log). The defaults are those of a plain offline run.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// Debug mode: LSLogger then writes its debug log without reading its own settings.
        /// </summary>
        public static bool ENABLE_DEBUG = false;

        /// <summary>
        /// Adds the call stack to the damage lines of the lockstep log.
        /// </summary>
        public static bool bLockStepLogStack = false;

        public static string deviceModel = string.Empty;
        public static string deviceName = string.Empty;
        public static string deviceType = string.Empty;

        /// <summary>
        /// Processor frequency in MHz, 0 when unknown.
        /// </summary>
        public static int processorFrequency = 0;

        /// <summary>
        /// 1 when the player is logged in as a guest.
        /// </summary>
        public static int bGuest = 0;

        /// <summary>
        /// Whether the login goes through the real-name authenticated service.
        /// </summary>
        public static bool m_bUseIxvovelLogin = false;

        protected Config() { }
    }
}
