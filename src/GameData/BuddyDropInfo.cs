using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The drop rules of a monster template, by rule id.
    /// </summary>
    public class BuddyDropInfo
    {
        public Dictionary<int, BuddyDropUnit> BuddyDropUnitDict = new Dictionary<int, BuddyDropUnit>();

        /// <summary>
        /// Copies the rules, each with its own drop count. The copies are made before the rules are
        /// replaced, so overwriting the table's own info with itself keeps its rules.
        /// </summary>
        public void Overwrite(BuddyDropInfo other)
        {
            Dictionary<int, BuddyDropUnit> units = new Dictionary<int, BuddyDropUnit>();
            foreach (KeyValuePair<int, BuddyDropUnit> kv in other.BuddyDropUnitDict)
            {
                BuddyDropUnit u = kv.Value;
                BuddyDropUnit copy = new BuddyDropUnit
                {
                    stageKey = u.stageKey,
                    stageValue = u.stageValue,
                    times = u.times,
                    dropedCount = u.dropedCount,
                    countMin = u.countMin,
                    countMax = u.countMax,
                    probability = u.probability,
                    dropItems = u.dropItems,
                    rangeMin = u.rangeMin,
                    rangeMax = u.rangeMax,
                };
                units[kv.Key] = copy;
            }
            BuddyDropUnitDict = units;
        }
    }
}
