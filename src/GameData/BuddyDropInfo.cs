using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The drop rules of a monster template, by rule id.
    /// </summary>
    public class BuddyDropInfo
    {
        public Dictionary<int, BuddyDropUnit> BuddyDropUnitDict = new Dictionary<int, BuddyDropUnit>();

        /// <summary>Copies the rules, each with its own drop count.</summary>
        public void Overwrite(BuddyDropInfo other)
        {
            BuddyDropUnitDict = new Dictionary<int, BuddyDropUnit>();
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
                BuddyDropUnitDict[kv.Key] = copy;
            }
        }
    }
}
