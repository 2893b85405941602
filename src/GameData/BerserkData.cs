using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Boss berserk by level: how the berserk value accumulates (by special acts, combos, big
    /// hits and time), its upper limit, and what berserk gives and how long it lasts.
    /// </summary>
    public class BerserkData
    {
        /// <summary>One berserk level.</summary>
        public class BerserkLevel
        {
            public int UpperLimit;
            public int SpecialAccumulate;
            public int AccumulateAfterComboCount;
            public int ComboAccumulate;
            public int AccumulateByHitExceed;
            public int HitAccumulate;
            public FrameCast AccumulateByLastTime = new FrameCast();
            public int TimeAccumulate;
            public FrameCast KeepTime = new FrameCast();
            public int MoveSpeedRatio;
            public int ActionSpeedRatio;
            public int AbilityID;
            /// <summary>Berserks needed to go up a level.</summary>
            public int UpdateCount;
        }

        public List<BerserkLevel> Level = new List<BerserkLevel>();

        /// <summary>Levels are config data and shared; the list itself is copied.</summary>
        public void Overwrite(BerserkData other)
        {
            Level = new List<BerserkLevel>(other.Level);
        }
    }
}
