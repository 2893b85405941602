using System.Collections.Generic;

namespace GameData
{
    /// <summary>Abyss copies (Table/AbyssData.xml): attribute ratios by copy id then level.</summary>
    public class AbyssData
    {
        public Dictionary<int, Dictionary<int, BossAttrRatio>> dictCopyLevelAttr = new Dictionary<int, Dictionary<int, BossAttrRatio>>();

        /// <summary>The copy level's ratios for bosses or for other monsters; null when not configured.</summary>
        public Dictionary<AttrID, int> GetCopyLevelAttrDict(int copyID, int levelID, bool isBoss)
        {
            Dictionary<int, BossAttrRatio> levels;
            BossAttrRatio ratio;
            if (dictCopyLevelAttr.TryGetValue(copyID, out levels) && levels.TryGetValue(levelID, out ratio))
            {
                return ratio.Get(isBoss);
            }
            return null;
        }
    }
}
