namespace BattleLogic
{
    /// <summary>
    /// The battle's seeded random numbers. The whole state is one 64-bit number (xorshift64*),
    /// derived from the battle seed, so two worlds built from one seed draw the same sequence, and
    /// a snapshot (Overwrite) carries the sequence over to the predicted world.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSRandom : GFramework.ISnapshotData
    {
        private ulong m_state;

        /// <summary>
        /// Empty, to be filled by Overwrite.
        /// </summary>
        public LSRandom()
        {
            m_state = Mix(0);
        }

        /// <summary>
        /// owner is the game or world that draws from it; only seed decides the numbers.
        /// </summary>
        public LSRandom(IMsgPipe owner, long seed)
        {
            m_state = Mix((ulong)seed);
        }

        /// <summary>
        /// A whole number from min up to but not including max; min when max is not above min.
        /// pid names the drawing player for callers that track it and does not change the result.
        /// </summary>
        public int Range(int min, int max, int pid = -1)
        {
            if (max <= min)
                return min;
            ulong span = (ulong)((long)max - min);
            return (int)(min + (long)(Next() % span));
        }

        /// <summary>
        /// A point inside the unit circle, in fixed point (radius 10000).
        /// </summary>
        public LSVector2 insideUnitCircle
        {
            get
            {
                const long r = 10000;
                while (true)
                {
                    long x = Range(-(int)r, (int)r + 1);
                    long y = Range(-(int)r, (int)r + 1);
                    if (x * x + y * y <= r * r)
                        return new LSVector2(x, y);
                }
            }
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Destroy()
        {
        }

        public virtual void Overwrite(LSRandom other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            m_state = other.m_state;
            Overwrite_Custom(other);
        }

        public virtual void VerifyOverwrite(string path, LSRandom other)
        {
            if (m_state != other.m_state) OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_state", path), m_state.ToString(), other.m_state.ToString());
        }

        private ulong Next()
        {
            m_state ^= m_state >> 12;
            m_state ^= m_state << 25;
            m_state ^= m_state >> 27;
            return m_state * 2685821657736338717UL;
        }

        /// <summary>
        /// SplitMix64 finaliser: spreads the seed over all bits and never gives 0, which xorshift
        /// cannot leave.
        /// </summary>
        private static ulong Mix(ulong seed)
        {
            ulong z = seed + 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            return z == 0 ? 0x9E3779B97F4A7C15UL : z;
        }
    }
}
