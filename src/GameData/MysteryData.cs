using System.Collections.Generic;

namespace GameData
{
    /// <summary>Secret area (秘境) difficulty (Table/MysteryData.xml): attribute percentages by thrill level.</summary>
    public class MysteryData
    {
        public Dictionary<int, Dictionary<AttrID, int>> dictLevelAttr = new Dictionary<int, Dictionary<AttrID, int>>();

        /// <summary>Attribute percentages of a level; null when not configured.</summary>
        public Dictionary<AttrID, int> GetLevelExtraInfo(int level)
        {
            Dictionary<AttrID, int> result;
            dictLevelAttr.TryGetValue(level, out result);
            return result;
        }
    }
}
