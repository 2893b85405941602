using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A buddy's awakening (觉醒) data: the damage ratios it gives magic items, by item kind.
    /// </summary>
    public class BuddyJH
    {
        public Dictionary<int, int> magicItemDamageRatioDict = new Dictionary<int, int>();
    }
}
