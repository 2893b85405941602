using System.Collections.Generic;

namespace GameData
{
    /// <summary>Buddy (hero) star talents (Table/BuddyStarData.xml) by talent id.</summary>
    public class BuddyStarData
    {
        /// <summary>
        /// One talent: a skill-triggered buff (bSkillBuffy), an always-on buff (nAutoBuffID), or a
        /// skill replacement (nOldSkillID by nNewSkillID).
        /// </summary>
        public class BuddyTalenTpl
        {
            public int nTalenID;
            public bool bSkillBuffy;
            public int nTriggerSKill;
            public int nActiveBuffyID;
            public int nAutoBuffID;
            public int nOldSkillID;
            public int nNewSkillID;
        }

        public Dictionary<int, BuddyTalenTpl> dictTalen = new Dictionary<int, BuddyTalenTpl>();

        public BuddyTalenTpl GetBuddyTalenTpl(int talenID)
        {
            BuddyTalenTpl result;
            dictTalen.TryGetValue(talenID, out result);
            return result;
        }
    }
}
