using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The level data of a skill: its config row, attack powers by damage index, buffs, trigger
    /// events, shared cooldowns and the attributes it grants.
    /// </summary>
    public class SkillLevelBaseData
    {
        /// <summary>The skill level config row.</summary>
        public class SkillLevelConfig
        {
            public int m_nskillid;
            /// <summary>Skill type, an eSkillType value.</summary>
            public int m_nskilltype;
            public int m_nMaxlevel;
            /// <summary>Cooldown and first cooldown, in milliseconds.</summary>
            public int m_nCD;
            public int m_nInitCD;
            public int m_nCDInterval;
            public int m_nChargeTimes;
            public int m_nChargeId;
            public int m_nCostMp;
            public int m_nCostHp;
            public int m_ncollectEnergy;
            public int m_ncollectEnergyStage;
            public int m_ncostCollectEnergyStage;
            public int m_nCommanderId;
            public int m_nExplorSkillId;
            /// <summary>Greater than 0: the skill goes on when the hero is switched.</summary>
            public int m_nContinueOnSwitchHero;
            public string m_strChangeAction;
            public string m_strIcon;
            public string m_strAtlas;
            public string m_strLanguageDescription;
        }

        /// <summary>A second use of the skill: which skill, and how long it waits (ms).</summary>
        public class SkillUseAgainData
        {
            public int nUseSkillId;
            public int nWaitCd;
        }

        /// <summary>A hit of this skill shortens the cooldown of skill nSkillId by CdTime.</summary>
        public class DecreaseCDData
        {
            public int nSkillId;
            public int CdTime;
        }

        /// <summary>Attributes by id, each growing by level.</summary>
        public class LevelAttrData
        {
            public Dictionary<AttrID, SectionAttrValue> dictAttr = new Dictionary<AttrID, SectionAttrValue>();
        }

        public SkillLevelConfig configData = new SkillLevelConfig();
        /// <summary>Attack powers by damage index (the acting's damage name).</summary>
        public Dictionary<string, SAttackPower> dictAttackPower = new Dictionary<string, SAttackPower>();
        public List<int> m_listBuffID = new List<int>();
        public List<int> m_shareCoolDownList;
        public SkillUseAgainData m_SkillUseAgainData;
        public DecreaseCDData m_nDecreaseCD;
        public LevelAttrData m_paAttr;
        public Dictionary<int, int> m_dictAttr;
        /// <summary>Per trigger index: 1 disappear, 2 die, ...; TriggerEventParam holds its parameter.</summary>
        public List<int> TriggerEventType;
        public List<string> TriggerEventParam;
        /// <summary>Per index: the missile id to find objects with.</summary>
        public List<string> ObjFindCondition;
        public BattleConditionActionData skillAbilityBattleConditionAction;

        /// <summary>The attack power of a damage index, or null if the skill has none for it.</summary>
        public SAttackPower GetAttackPower(string strIndex)
        {
            SAttackPower power;
            if (strIndex != null && dictAttackPower.TryGetValue(strIndex, out power))
                return power;
            return null;
        }
    }
}
