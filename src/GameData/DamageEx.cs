using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Damage values of a hit: its element and the damage attributes (id to level-growing value).
    /// </summary>
    public class DamageEx
    {
        public FiveElements eEleType;
        public Dictionary<int, SectionAttrValue> dictAttr = new Dictionary<int, SectionAttrValue>();
    }
}
