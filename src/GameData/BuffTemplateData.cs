using System.Collections.Generic;

namespace GameData
{
    /// <summary>Buff templates (Table/BuffTemplateData.xml), their descriptions by level, and auras.</summary>
    public class BuffTemplateData
    {
        public Dictionary<int, BuffTemplate> dictBuff = new Dictionary<int, BuffTemplate>();
        /// <summary>Description of each buff by level (item 0 is level 1), with "#{key}" placeholders.</summary>
        public Dictionary<int, List<string>> dictBuffDes = new Dictionary<int, List<string>>();
        public Dictionary<int, AuraTblTemplate> dictAura = new Dictionary<int, AuraTblTemplate>();

        public BuffTemplate GetBuffTemp(int buffID)
        {
            BuffTemplate result;
            dictBuff.TryGetValue(buffID, out result);
            return result;
        }

        /// <summary>Description at a level; levels past the last use the last; "" when none.</summary>
        public string GetBuffDes(int buffID, int level = 1)
        {
            List<string> list;
            if (!dictBuffDes.TryGetValue(buffID, out list) || list.Count == 0)
            {
                return "";
            }
            int index = level < 1 ? 0 : (level > list.Count ? list.Count - 1 : level - 1);
            return list[index];
        }

        public AuraTblTemplate GetAura(int auraID)
        {
            AuraTblTemplate result;
            dictAura.TryGetValue(auraID, out result);
            return result;
        }
    }
}
