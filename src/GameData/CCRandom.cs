namespace GameData
{
    /// <summary>
    /// A small deterministic random stream (linear congruential). Every new stream starts from the
    /// same seed, so all clients draw the same numbers; Overwrite copies the position.
    /// </summary>
    [DeepCopy.Snapshot]
    public class CCRandom
    {
        private const uint DefaultSeed = 0x2545F491;
        private uint m_state;

        public CCRandom()
        {
            m_state = DefaultSeed;
        }

        public CCRandom(uint seed)
        {
            m_state = seed;
        }

        /// <summary>A number in [min, max); min when max is not above min.</summary>
        public int NextInt(int min, int max)
        {
            m_state = m_state * 1664525u + 1013904223u;
            if (max <= min)
                return min;
            uint range = (uint)(max - min);
            return min + (int)((m_state >> 8) % range);
        }

        public void Overwrite(CCRandom other)
        {
            m_state = other.m_state;
        }
    }
}
