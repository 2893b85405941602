// Stands in for the behaviac runtime's behaviac.RandomGenerator: the trees' shared random source.
namespace behaviac
{
    /// <summary>
    /// One generator for all trees, seeded from the battle seed so every lockstep client draws the
    /// same numbers. The stand-in's node kinds draw none, so only the seed is kept.
    /// </summary>
    public class RandomGenerator
    {
        private static RandomGenerator s_instance;
        private uint m_seed;

        public static RandomGenerator GetInstance()
        {
            if (s_instance == null)
                s_instance = new RandomGenerator();
            return s_instance;
        }

        public void SetSeed(uint seed)
        {
            m_seed = seed;
        }
    }
}
