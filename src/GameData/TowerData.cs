using System.Collections.Generic;

namespace GameData
{
    /// <summary>Challenge tower (Table/TowerData.xml): attribute ratios of each tower level.</summary>
    public class TowerData
    {
        public Dictionary<int, BossAttrRatio> dictLevelAttr = new Dictionary<int, BossAttrRatio>();

        /// <summary>The level's ratios for bosses or for other monsters; null when not configured.</summary>
        public Dictionary<AttrID, int> GetLevelAttrDict(int towerID, bool isBoss)
        {
            BossAttrRatio ratio;
            return dictLevelAttr.TryGetValue(towerID, out ratio) ? ratio.Get(isBoss) : null;
        }
    }
}
