namespace BattleLogic
{
    /// <summary>
    /// Brings engine-side values into lockstep units.
    /// </summary>
    public static class LockStepImporter
    {
        /// <summary>
        /// Seconds to logic frames at LSDefine.LS_FRAME_RATE, truncated (3 seconds at 30 fps are
        /// 90 frames).
        /// </summary>
        public static int TimeToFrame(float seconds)
        {
            return (int)(seconds * LSDefine.LS_FRAME_RATE);
        }
    }
}
