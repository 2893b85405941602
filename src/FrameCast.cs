namespace BattleLogic
{
    /// <summary>
    /// A configured time in milliseconds cast to lockstep frames once (skill cool downs). The
    /// second argument is the time used when the configured one is 0 or less.
    /// </summary>
    [DeepCopy.Snapshot]
    public class FrameCast
    {
        private int m_nValue;
        private int m_nSrcValue;

        /// <summary>A new zero time (a fresh instance each time, since Overwrite changes it).</summary>
        public static FrameCast Empty
        {
            get { return new FrameCast(); }
        }

        public FrameCast()
        {
        }

        public FrameCast(int milliseconds, int defaultMilliseconds = 0)
        {
            int ms = milliseconds > 0 ? milliseconds : defaultMilliseconds;
            m_nSrcValue = ms;
            m_nValue = ms * LSDefine.LS_FRAME_RATE / LSDefine.LS_THOUSAND_RATE;
        }

        /// <summary>The time in frames.</summary>
        public int Value
        {
            get { return m_nValue; }
        }

        /// <summary>The time in milliseconds it was cast from.</summary>
        public int SRC_Value
        {
            get { return m_nSrcValue; }
        }

        public void Overwrite(FrameCast other)
        {
            m_nValue = other == null ? 0 : other.m_nValue;
            m_nSrcValue = other == null ? 0 : other.m_nSrcValue;
        }
    }
}
