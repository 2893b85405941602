/*
 * Looks up a monster template's drop rules in dictDrop.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>Monster drops (Table/BuddyDropData.xml) by monster template id.</summary>
    public class BuddyDropData
    {
        public Dictionary<int, BuddyDropInfo> dictDrop = new Dictionary<int, BuddyDropInfo>();

        /// <summary>
        /// Returns null for a template id with no entry, because TryGetValue leaves result at its
        /// default.
        /// </summary>
        public BuddyDropInfo GetBuddyDropInfo(int templateID)
        {
            BuddyDropInfo result;
            dictDrop.TryGetValue(templateID, out result);
            return result;
        }
    }
}
