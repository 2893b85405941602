/*
 * Holds the global tuning numbers that the battle logic reads, as plain public fields, small
 * nested records and a few lists and dictionaries. Most getters hand back a field or a shared
 * object as it is, so callers see and can change the same instance. Frame counts come in as text
 * through FrameValue.Parse. Two private helpers back the table lookups: GetStepValue picks a
 * threshold step for a count, and GetClamped reads a list by index, holding the index to the
 * list's ends.
 */
using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The game's global tuning values (Table/GameConfigData.xml): combat formula constants,
    /// energy, rage, protection times and a few small lookup lists.
    /// </summary>
    public class GameConfigData
    {
        /// <summary>A configured count of frames; value and Value are the same number.</summary>
        public class FrameValue
        {
            public int value;

            public int Value
            {
                get { return value; }
            }

            /// <summary>
            /// int.Parse throws on null text, on text that is not a whole number and on values
            /// outside the int range, so a bad entry fails the load instead of giving 0; "30" gives
            /// value 30.
            /// </summary>
            public static FrameValue Parse(string text)
            {
                FrameValue result = new FrameValue();
                result.value = int.Parse(text);
                return result;
            }
        }

        /// <summary>Longest fight, in seconds, of each arena-like match.</summary>
        public class ArenaConfig
        {
            public int nFreePKMaxWarTime;
            public int nArenaPKMaxWarTime;
            public int nGuildPrelimMaxWarTime;
        }

        /// <summary>Blue energy added when a combo reaches nComboNum hits.</summary>
        public class ComboConfig
        {
            public int nComboNum;
            public int nAddEnergy;
        }

        /// <summary>A value that applies from a count upwards, e.g. from the 10th combo hit.</summary>
        public class CountStep
        {
            /// <summary>
            /// count is a threshold compared with &gt;=, and value is the result once it is
            /// reached; GetStepValue takes the last entry in list order that qualifies, so with
            /// counts in rising order it gives the highest step reached.
            /// </summary>
            public int count;
            public int value;
        }

        // 怒气 / 能量
        public int m_nMaxRage;
        /// <summary>
        /// Starts at 1, while the other int fields start at 0, so it reads 1 when nothing sets it.
        /// </summary>
        public int m_nMaxRagePoint = 1;
        public int m_nMaxEnergy;
        public int m_nCollectEnergyMax;
        public int m_nCollectEnergyOnKill;
        public int m_nBeHitAddEnergy;
        public int m_nTimeAddEnergyValue;
        /// <summary>
        /// The FrameValue fields start as empty instances holding 0, so reading Value on them works
        /// before anything fills them in.
        /// </summary>
        public FrameValue m_nAddEnergyTimeValue = new FrameValue();
        public int m_nFitBodyCost;
        public int m_nSwopCostEnergy;
        public FrameValue m_nSwopProtectTime = new FrameValue();
        public FrameValue g_nCommonSwopCDTime = new FrameValue();
        public FrameValue g_nSwopTriedCDTime = new FrameValue();
        public FrameValue m_nComboOverTime = new FrameValue();
        public int m_nCollectEnergyVel_Lv_Min;
        public int m_nCollectEnergyVel_Lv_Max;
        public int m_nFullEnergyKeepTime_Lv_Min;
        public int m_nFullEnergyKeepTime_Lv_Max;
        public int m_nNotFullEnergyDropVel_Lv_Min;
        public int m_nNotFullEnergyDropVel_Lv_Max;
        public int m_nMoveSpeed_Lv_Min;
        public int m_nMoveSpeed_Lv_Max;
        public int m_nSkillSpeed_Lv_Min;
        public int m_nSkillSpeed_Lv_Max;

        // 爆气
        public FrameValue g_nExplodeContinueTime = new FrameValue();
        public FrameValue g_nExplodeProtectAddTime = new FrameValue();
        public int g_nExplodeMoveRatio;

        // 暴击 / 命中 / 闪避
        public int _m_nBaoJiChangShu;
        public int _m_nBaoJiMaxRatio;
        public int m_nBaoJiHBRatio;
        public int m_nBaoJiHChangShu;
        public int m_nBaoJiHMRatio;
        public int m_nBaoJiHShuaiRatio;
        public int m_nBaoJiIBRatio;
        public int m_nBaoJiIChangShu;
        public int m_nBaoJiIMRatio;
        public int m_nBaoJiIShuaiRatio;
        public int m_nMaxBaoJiDamage;
        public int m_nMaxBaoJiLv;
        public int _m_nMingZhongBaseRatio;
        public int _m_nMingZhongChangShu;
        public int _m_nMingZhongMaxRatio;
        public int m_nMingZhongConstant_1;
        public int m_nMingZhongConstant_2;
        public int m_nMinMingZhong;
        public int m_nMaxMingZhong;
        public int m_nShanBiConstant_1;
        public int m_nDivisionDefendConstant_1;
        public int _m_HPRegenerate_a;
        public int _m_HPRegenerate_b;

        // 五行
        public int m_nDamageFiveConst;
        public int m_nDamageFiveDivisor;
        public int m_nDamageIgnoreFiveConst;
        public int m_nDamageIgnoreFiveDivisor;
        public int m_nFiveEleBorn;
        public int m_nFiveEleBornBeRestrained;
        public int m_nFiveEleBornEqual;
        public int m_nFiveEleBornNone;
        public int m_nFiveEleRecoverTimer;
        public int m_nFiveEleShieldValue;

        // 僵直 / 压制
        public int m_nJiangzhiLimit;
        public int m_nJiangzhiParam;
        public int m_nPveConfrontRatio;
        public int m_nPveConfrontRatioMin;
        public int m_nPveConfrontRatioMax;
        public int m_nPvpConfrontRatio;
        public int m_nPvpConfrontRatioMin;
        public int m_nPvpConfrontRatioMax;
        public int m_floatingCoefficient;

        // 受击 / 保护
        public int m_nLayFreedomTime;
        public int m_nGroundAttackTime;
        public int m_nGroundAttackCount;
        public int m_standProtectTimes;
        public int m_nHpProtectValuePvp;
        public int m_nStandUpAlphaTwinkleID;
        public int m_nBoxingAlphaTwinkleID;
        public int m_nBoxing_ProtectTime;
        public int m_nMaxBoxingTimes;
        public float m_fBoxingDeltaClearTime;
        public int m_nJumpDeltaXZRatio;
        public int m_nDownJumpHeight;
        public int m_nWatcherActingCd;
        public int m_nWatcherActingPercent;
        public int m_nRecoverRation;
        public int m_nExitCombatTimer;
        public int m_nMobaMaxFightTime;

        /// <summary>
        /// The lists and dictionaries start empty rather than null, so the lookups below see Count
        /// 0 and fall back to their defaults.
        /// </summary>
        public List<int> m_listAnimalTplID = new List<int>();
        /// <summary>Price of each picked item template, for the exp level drop score.</summary>
        public Dictionary<int, int> expDropPriceDict = new Dictionary<int, int>();
        public Dictionary<eGameConfig, int> attrDict = new Dictionary<eGameConfig, int>();
        public List<CountStep> comboRatioList = new List<CountStep>();
        /// <summary>Exp drop ratio in thousandths from a combo count upwards.</summary>
        public List<CountStep> expDropRatioList = new List<CountStep>();
        /// <summary>Revive wait in seconds by revive count; counts past the end use the last.</summary>
        public List<int> mobaReviveWaitTimeList = new List<int>();
        /// <summary>Swop cooldown in frames by swop round; rounds past the end use the last.</summary>
        public List<int> swopRoundCDList = new List<int>();
        public List<ComboConfig> comboConfigList = new List<ComboConfig>();
        /// <summary>
        /// steadyConfig and mobaMvpGrade have no initializer, so they are null until set and their
        /// getters can return null, unlike godConfig and arenaConfig.
        /// </summary>
        public SteadyConfig steadyConfig;
        public int m_nSteadyBeAttackColorID;
        public int m_nSteadyBeAttackDuration;
        public GodConfig godConfig = new GodConfig();
        public Moba_mvp_grade mobaMvpGrade;
        public ArenaConfig arenaConfig = new ArenaConfig();

        public int GetAttrById(eGameConfig id)
        {
            int value;
            // TryGetValue leaves value at 0 when the id is missing, so an absent entry reads the
            // same as a configured 0.
            attrDict.TryGetValue(id, out value);
            return value;
        }

        /// <summary>Extra score ratio (ten-thousandths) for a combo count; 0 below the first step.</summary>
        public int GetComboRatio(int combo)
        {
            // With steps {10: 50} and {20: 120}, combo 5 gives 0, combo 15 gives 50 and combo 25
            // gives 120.
            return GetStepValue(comboRatioList, combo, 0);
        }

        /// <summary>Drop ratio for a combo count; 1 below the first step.</summary>
        public float GetExpDropRatio(int comboCount)
        {
            // The default 1000 becomes 1.0 after dividing by 1000f; a step value of 1500 gives
            // 1.5.
            return GetStepValue(expDropRatioList, comboCount, 1000) / 1000f;
        }

        public int GetMobaReviveWaitTime(int reviveTimes)
        {
            // reviveTimes is a 0-based index: with {5, 10, 20}, 1 gives 10, 7 gives the last value
            // 20, -2 gives 5, and an empty list gives 0.
            return GetClamped(mobaReviveWaitTimeList, reviveTimes);
        }

        public int GetSwopRoundCD(int round)
        {
            // Same clamping as the revive wait: with {60, 90}, round 0 gives 60 and any round from
            // 1 up gives 90.
            return GetClamped(swopRoundCDList, round);
        }

        public int GetExitCombatTimer()
        {
            return m_nExitCombatTimer;
        }

        public int GetFiveEleRecoverTimer()
        {
            return m_nFiveEleRecoverTimer;
        }

        public int GetFiveEleShieldValue()
        {
            return m_nFiveEleShieldValue;
        }

        public int GetRecoverRation()
        {
            return m_nRecoverRation;
        }

        public int GetMobaMaxFightTime()
        {
            return m_nMobaMaxFightTime;
        }

        public List<ComboConfig> GetGameConfigComboConfig()
        {
            // Returns the stored list itself, not a copy, so a caller's changes reach every later
            // reader.
            return comboConfigList;
        }

        public SteadyConfig GetSteadyConfig()
        {
            return steadyConfig;
        }

        public int GetSteadyBeAttackColorID()
        {
            return m_nSteadyBeAttackColorID;
        }

        public int GetSteadyBeAttackDuration()
        {
            return m_nSteadyBeAttackDuration;
        }

        public GodConfig GetGodConfig()
        {
            return godConfig;
        }

        public Moba_mvp_grade GetMobaMVPGrade()
        {
            return mobaMvpGrade;
        }

        public ArenaConfig GetArenaConfigData()
        {
            return arenaConfig;
        }

        /// <summary>
        /// Every step is checked and a later match overwrites an earlier one, so list order
        /// decides: unsorted {20: 120}, {10: 50} with count 25 gives 50, not 120.
        /// </summary>
        private static int GetStepValue(List<CountStep> steps, int count, int defaultValue)
        {
            int result = defaultValue;
            for (int i = 0; i < steps.Count; i++)
            {
                if (count >= steps[i].count)
                {
                    result = steps[i].value;
                }
            }
            return result;
        }

        private static int GetClamped(List<int> list, int index)
        {
            // An empty list gives 0 rather than throwing on list[0].
            if (list.Count == 0)
            {
                return 0;
            }
            if (index < 0)
            {
                // Negative indexes are raised to 0, so they read the first entry.
                index = 0;
            }
            // Indexes at or past the end read the last entry, so the last value holds for every
            // higher count.
            return list[index < list.Count ? index : list.Count - 1];
        }
    }
}
