namespace libLockstep
{
    /// <summary>
    /// Timing of the lockstep loop: 30 logic frames a second, so one frame lasts 1/30 s (33 ms;
    /// LSFramework.DelayFrame counts with these).
    /// </summary>
    public class Config
    {
        public const int FRAME_RATE = 30;

        /// <summary>
        /// Seconds per logic frame.
        /// </summary>
        public const double FRAME_TIME = 1.0 / FRAME_RATE;

        protected Config() { }
    }
}
