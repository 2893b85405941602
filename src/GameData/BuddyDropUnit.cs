using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// One drop rule of a monster: when it drops (stage type and value, at most times times; 0 or
    /// less for no limit), how many, which item (by weight out of probability) and where (a range
    /// around the monster).
    /// </summary>
    public class BuddyDropUnit
    {
        public int stageKey;
        public int stageValue;
        public int times;
        /// <summary>Drops made so far; reset when a monster uses the rule.</summary>
        public int dropedCount;
        public int countMin;
        public int countMax;
        public int probability;
        /// <summary>Item id to weight.</summary>
        public Dictionary<int, int> dropItems = new Dictionary<int, int>();
        public LVector3 rangeMin;
        public LVector3 rangeMax;
    }
}
