using System.Collections.Generic;

namespace GameData
{
    /// <summary>Attribute ratios of one difficulty level, one set for monsters and one for bosses.</summary>
    public class BossAttrRatio
    {
        public Dictionary<AttrID, int> monsterAttr = new Dictionary<AttrID, int>();
        public Dictionary<AttrID, int> bossAttr = new Dictionary<AttrID, int>();

        public Dictionary<AttrID, int> Get(bool isBoss)
        {
            return isBoss ? bossAttr : monsterAttr;
        }
    }
}
