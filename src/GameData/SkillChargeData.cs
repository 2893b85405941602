using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// Charge (蓄力) settings of a skill: the stages with their times, actings, skills and buffs,
    /// what breaks the charge, and what happens on success or failure.
    /// </summary>
    public class SkillChargeData
    {
        /// <summary>One charge stage.</summary>
        public class SkillChargeStageData
        {
            /// <summary>Length of the stage (the charge bar fills 10000 over it).</summary>
            public int ChargeTime;
            public string StageActing;
            /// <summary>Skill used when the charge is released after reaching this stage.</summary>
            public int StageUpSuccessSkill;
            public List<int> StartAddBuffList = new List<int>();
            public List<int> StartRemoveBuffList = new List<int>();
            public List<int> SuccessAddBuffList = new List<int>();
            public List<int> SuccessRemoveBuffList = new List<int>();
            public List<int> FailAddBuffList = new List<int>();
            public List<int> FailRemoveBuffList = new List<int>();
        }

        /// <summary>What breaks the charge and its threshold (hits, or percent of HP lost).</summary>
        public class SkillChargeBreakCondition
        {
            public SkillChargeBreakType ESkillChargeBreakType;
            public int breakParam;
        }

        public string BeginAct;
        public bool IsCanMove;
        /// <summary>1 hides the charge bar.</summary>
        public int HideChargeUI;
        /// <summary>Skill used when the charge ends before the first stage is reached.</summary>
        public int NoStageUpSkill;
        public ChargeSuccessUseSkillType EChargeSuccessUseSkillType;
        public ChargeFailUseSkillType EChargeFailUseSkillType;
        public List<SkillChargeStageData> SkillChargeStageDataList = new List<SkillChargeStageData>();
        public SkillChargeBreakCondition skillChargeBreakCondition = new SkillChargeBreakCondition();
    }
}
