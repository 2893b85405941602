/*
 * Holds the skill template table as plain data with no methods: one StructSkillTemplateNew per
 * skill, plus nested classes for the steady and invincible display settings, the entity states a
 * skill may be used in, video and UI asset names, acting ids, skill changes and the switch made
 * when the user is attacked. The list fields start as empty lists, so readers can loop over them
 * without a null check. The nested object fields start null until they are filled.
 */
using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// 技能模板表。
    /// </summary>
    public class XplSkillTemplateNew
    {
        /// <summary>
        /// 一个技能：类型、动作列表、霸体与无敌等配置。
        /// </summary>
        public class StructSkillTemplateNew
        {
            public VideoData m_oVideoData;
            public int m_nSkillID;
            /// <summary>
            /// Starts empty; nothing here gives the entries any fixed length or order.
            /// </summary>
            public List<int> m_arrExtraData = new List<int>();
            public int m_nRangeMinX;
            public int m_nRangeMaxX;
            public int m_nRangeMinY;
            public int m_nRangeMaxY;
            public eSkillKind m_emType;
            public int m_nRangeBestX;
            public string m_strStateID;
            public eSkillClass m_emSkillClass;
            public bool m_bIsTrickSkill;
            public int m_nSort;
            /// <summary>
            /// Acting ids in list order; each SkillActing holds only an id string.
            /// </summary>
            public List<SkillActing> m_oSkillActings = new List<SkillActing>();
            public UsageCondition m_oUsageCondition;
            public LColor m_cBodyColor;
            public bool m_bPressTrigger;
            public bool m_bLockCamera;
            public List<ChangeSkillData> m_oChangeSkillDatas = new List<ChangeSkillData>();
            /// <summary>
            /// The flag and its settings object are separate fields, and m_oSteadyData stays null
            /// unless it is assigned, so a set flag alone does not guarantee settings.
            /// </summary>
            public bool m_bWholeSteady;
            public SteadyData m_oSteadyData;
            /// <summary>
            /// Same pairing as the steady fields: m_oGodData may be null even when this flag is
            /// true.
            /// </summary>
            public bool m_bWholeGod;
            public GodData m_oGodData;
            public List<int> m_arrUISortGuide = new List<int>();
            public BeAttackSwitchSkillData m_oBeAttackSwitchSkillData;

            /// <summary>
            /// Has the same seven display fields as GodData plus a steady type and level; since
            /// those enums name no 0 member, a default instance reads as no type and no level.
            /// </summary>
            public class SteadyData
            {
                public bool m_bIsUseLocal;
                public int m_nType;
                public int m_nTwinkleID;
                public LColor m_cColor;
                public int m_nDelayTime;
                public int m_nDurationTime;
                public float m_fOutline;
                public lSSteadyType m_emSteadyType;
                public lSSteadyLevel m_emlevel;
            }

            /// <summary>
            /// Matches the first seven fields of SteadyData but has no type or level.
            /// </summary>
            public class GodData
            {
                public bool m_bIsUseLocal;
                public int m_nType;
                public int m_nTwinkleID;
                public LColor m_cColor;
                public int m_nDelayTime;
                public int m_nDurationTime;
                public float m_fOutline;
            }

            /// <summary>
            /// One flag per entity state; a fresh instance has every flag false.
            /// </summary>
            public class UsageCondition
            {
                public bool m_bIdleUse;
                public bool m_bWalkingUse;
                public bool m_bRunningUse;
                public bool m_bJumpingUse;
                public bool m_bJumpAttackingUse;
                public bool m_bStandUp;
                public bool m_bBeAttackNormal;
                public bool m_bBeAttackThrow;
                public bool m_bBeAttackLay;
            }

            /// <summary>
            /// Asset names kept as strings; each is null until set.
            /// </summary>
            public class VideoData
            {
                public string m_strstrVideoAsset;
                public string m_strSkillNameAtlas;
                public string m_strHetiUISound;
            }

            public class SkillActing
            {
                public string m_strActID;
            }

            /// <summary>
            /// Pairs a skill id with an index and nothing more.
            /// </summary>
            public class ChangeSkillData
            {
                public int m_nSkillId;
                public int m_nIndex;
            }

            /// <summary>
            /// Three action indexes and a flag; all are 0 or false by default.
            /// </summary>
            public class BeAttackSwitchSkillData
            {
                public int m_nCommonSkillEndActionIndex;
                public bool m_bIsImmediate;
                public int m_nSwitchSkillBeginActionIndex;
                public int m_nNormalSkillBeginActionIndex;
            }
        }
    }
}
