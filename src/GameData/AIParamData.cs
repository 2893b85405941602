/*
 * Keeps AI tuning tables that are filled from outside: PvE parameter records keyed by AI kind
 * name, boss berserk data keyed by template id, and one hero explode record. The getters only
 * read, and a missing key gives the type's default (null for PVEAIParam), so callers check the
 * result before using it.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>AI tuning (Table/AIParamData.xml): PvE AI parameters by AI kind, boss berserk by template, hero explode.</summary>
    public class AIParamData
    {
        /// <summary>Parameters of one PvE AI kind; times in ms, probabilities in percent.</summary>
        public class PVEAIParam
        {
            public int m_nRestStandTime;
            public int m_nRestStandTimeRange;
            public int m_nStandTime;
            public int m_nStandTimeRange;
            public int m_nStandSelectTargetProb;
            public int m_nApproachDist;
            public int m_nApproachDistMax;
            public int m_nApproachOffset;
            public int m_nApproachOffsetMax;
            public int m_nApproachTimeOut;
            public int m_nBeHitCounterProb;
            public int m_nNeedRunDistance;
            public int m_nOppoAttackCheckCycle;
            public int m_nOppoAttackCheckStartDelay;
            public int m_nOppoAttackProb;
            public int m_nPrimeAttackCheckCycle;
            public int m_nPrimeTimeOut;
            public int m_nTargetLastAttackerTime;
            public int m_nWanderDistanceRange;
            public int m_nStandProp;
            public int m_nProvokeProp;
            public int m_nProvokeDis;
            public int m_nPkTargetGroundRunawayProb;
            public int m_nAttackNumMin;
            public int m_nAttackNumMax;
            public int m_nApproachMinTime;
            public int m_nApproachMaxTime;
            public int m_nUseComboProb;
            public int m_nUseFleeSkillWhileBeHitDuration;
            /// <summary>Best attack distance ratios as "min;max".</summary>
            public string m_strBestAttackDistance = "";
        }

        /// <summary>
        /// Keys use the dictionary's default string comparer, so the AI kind must match exactly,
        /// including case.
        /// </summary>
        public Dictionary<string, PVEAIParam> dictAIParam = new Dictionary<string, PVEAIParam>();
        public Dictionary<int, BerserkData> dictBerserk = new Dictionary<int, BerserkData>();
        public CExplodeData explodeParam;

        public PVEAIParam GetAIParam(string aiKind)
        {
            PVEAIParam result = null;
            // Dictionary lookup throws on a null key, so a null kind skips the lookup and returns
            // null instead.
            if (aiKind != null)
            {
                dictAIParam.TryGetValue(aiKind, out result);
            }
            return result;
        }

        public BerserkData GetBerserkParam(int templateID)
        {
            BerserkData result;
            // On a miss, TryGetValue leaves result at BerserkData's default value.
            dictBerserk.TryGetValue(templateID, out result);
            return result;
        }

        public CExplodeData GetExplodeParam()
        {
            // Returns whatever was last assigned to the field; no lookup or fallback applies.
            return explodeParam;
        }
    }
}
