using System.Collections.Generic;

namespace GameData
{
    /// <summary>Per-level settings of copies (Table/CopyLevelData.xml), by copy id then level.</summary>
    public class CopyLevelData
    {
        /// <summary>Fight score and fight suppression flags ("1" on) of one copy level.</summary>
        public class SuggestionFight
        {
            public int nFightScore;
            public string m_strFightSuppress_HeroToMonster = "";
            public string m_strFightSuppress_MonsterToHero = "";
        }

        public Dictionary<int, Dictionary<int, SuggestionFight>> dictCopyLevel = new Dictionary<int, Dictionary<int, SuggestionFight>>();
        private List<int> m_levelCopyIDList;

        /// <summary>Ids of the copies that have level settings.</summary>
        public List<int> levelCopyIDList
        {
            get
            {
                if (m_levelCopyIDList == null)
                {
                    m_levelCopyIDList = new List<int>(dictCopyLevel.Keys);
                }
                return m_levelCopyIDList;
            }
        }

        public SuggestionFight GetSuggestionFight(int copyID, int level)
        {
            Dictionary<int, SuggestionFight> levels;
            SuggestionFight result = null;
            if (dictCopyLevel.TryGetValue(copyID, out levels))
            {
                levels.TryGetValue(level, out result);
            }
            return result;
        }

        /// <summary>Fight score of the copy at a level; 0 when not configured.</summary>
        public int GetFightScoreByCopyIdandLevel(int copyID, int level)
        {
            SuggestionFight info = GetSuggestionFight(copyID, level);
            return info != null ? info.nFightScore : 0;
        }
    }
}
