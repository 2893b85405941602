/*
 * Reduces skill cooldowns or costs in one of two modes. With RightNow, OnEnter applies the change
 * once. For a single slot or for active skills, that resets cooldown through LsSkill and removes
 * the buff at once. For Any, it adds the value to six per-slot attributes, which stay until a
 * skill-use message from this owner or OnExit subtracts them again and removes the buff. With
 * LastTime, OnUpdate applies the change on every update until the duration has passed, and isReset
 * tracks whether the Any attributes still need subtracting.
 */
using GameData;
using System;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_SkillCDCostReduce : LSBuffComponent
    {
        /// <summary>
        /// Slot count; slot numbers from messages must fall in 0 to 5.
        /// </summary>
        private const int SKILL_COUNT = 6;

        private GameValueType valueType = GameValueType.Percent;
        private int value = 0;
        private BuffStatisticType statisticType = BuffStatisticType.RightNow;
        private int durationFrame = 0;
        private long initFrame = 0;

        private BuffSkillTriggerType skillType = BuffSkillTriggerType.ActiveSkill;
        private int skillSort = 0;
        /// <summary>
        /// All true at start so OnceReduceReset has nothing to undo until ChangeVal marks the slots
        /// as applied.
        /// </summary>
        bool[] isReset = new bool[SKILL_COUNT] { true, true, true, true, true, true };

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);

            // Registered before param parsing, so the handler is in place even when params are
            // missing.
            this.RegisterMsg<eAttrSkillUseType, object[]>((eGameMsg)eMsgAttr.eMsg_UseSkill, OnUseSkill);
            // With null or fewer than five params every setting keeps its default: percent, value
            // 0, RightNow, active skills.
            if (param != null && param.Length >= 5)
            {
                valueType = (GameValueType)int.Parse(param[0]);
                value = int.Parse(param[1]);
                statisticType = (BuffStatisticType)int.Parse(param[2]);
                if (statisticType == BuffStatisticType.LastTime)
                {
                    // Only LastTime reads the duration; initFrame marks where the counting starts.
                    durationFrame = LSDefine.MilliSecondToFrame(Int32.Parse(param[3]));
                    initFrame = Parent.EntityWorld.GetFrameIndex();
                }

                for (int i = 0; i < 5; ++i)
                {
                    isReset[i] = true;
                }

                skillType = (BuffSkillTriggerType)int.Parse(param[4]);
                if (skillType == BuffSkillTriggerType.SortSkill)
                {
                    // A SortSkill config without a sixth param targets slot 0.
                    if (param.Length >= 6)
                    {
                        skillSort = int.Parse(param[5]);
                    }
                }
            }
        }

        public override void OnEnter()
        {
            if (statisticType == BuffStatisticType.RightNow)
                ChangeVal();
        }

        public override void OnUpdate()
        {
            if (statisticType == BuffStatisticType.LastTime)
            {
                // ChangeVal runs on each update whose frame is less than durationFrame past
                // initFrame, so the change is applied repeatedly within the window.
                if (EntityLogic.EntityWorld.GetFrameIndex() - initFrame < durationFrame)
                {
                    ChangeVal();
                }
            }
        }

        private void OnceReduceReset(int sort)
        {
            if (sort < 0 || sort >= SKILL_COUNT) //6个技能
                return;
            // Once reverted, a slot is skipped, so the reversal runs at most once per application.
            if (isReset[sort])
                return;

            if (statisticType != BuffStatisticType.RightNow)
                return;
            if (EntityLogic == null)
                return;
            if (EntityLogic.Attribute == null)
                return;

            // The negated value undoes the earlier addition.
            int val = -value;
            // Only the Any branch has attributes to revert; other skill types pass through with no
            // effect.
            if (skillType == BuffSkillTriggerType.Any)
            {
                int modifyType = (int)eAttrModifyType.eAttrMT_ReduceCDSort;
                int attrid = (int)eAttrID.eAttrID_reducedCDSort;
                if (valueType == GameValueType.Value)
                {
                    modifyType = (int)eAttrModifyType.eAttrMT_ReduceCostSort;
                    attrid = (int)eAttrID.eAttrID_reduceCostSort;
                }

                // Reverts all six slots whichever slot triggered it, marks each as reset, then
                // removes the buff.
                for (int i = 0; i < SKILL_COUNT; ++i)
                {
                    isReset[i] = true;
                    // attrid + i relies on the six per-slot attribute ids being consecutive from
                    // the first.
                    EntityLogic.Attribute.ModifyAttrByReaseon((int)eAttrModifySource.eAttrMS_Buffer, attrid + i, val);
                }
                OnRemoveBuff(Parent.buffId);
            }
        }
        private void ChangeVal(bool resetFlag = false)//统一改变值的接口
        {
            if (EntityLogic == null)
                return;
            if (EntityLogic.Attribute == null)
                return;
            int val = value;
            // resetFlag flips the sign; the Any branch then leaves isReset untouched.
            if (resetFlag)
                val = -value;

            if (skillType == BuffSkillTriggerType.SortSkill)
            {
              // Single-slot and active-kind resets act at once, so RightNow removes the buff right
              // after.
              EntityLogic.LsSkill.ResetEndSkillCDBySort(skillSort, valueType, val);
                if (statisticType == BuffStatisticType.RightNow)
                    OnRemoveBuff(Parent.buffId);
            }
            else if (skillType == BuffSkillTriggerType.ActiveSkill)
            {
                EntityLogic.LsSkill.ResetEndSkillCDByKind(eSkillKind.Active, valueType, val);
                if (statisticType == BuffStatisticType.RightNow)
                    OnRemoveBuff(Parent.buffId);
            }
            else if (skillType == BuffSkillTriggerType.Any)
            {
                int modifyType = (int)eAttrModifyType.eAttrMT_ReduceCDSort;
                int attrid = (int)eAttrID.eAttrID_reducedCDSort;
                // Value changes cost attributes; any other valueType changes cooldown attributes.
                if (valueType == GameValueType.Value)
                {
                    modifyType = (int)eAttrModifyType.eAttrMT_ReduceCostSort;
                    attrid = (int)eAttrID.eAttrID_reduceCostSort;
                }

                for (int i = 0; i < SKILL_COUNT; ++i)
                {
                    if (!resetFlag)
                        isReset[i] = false;
                    EntityLogic.Attribute.ModifyAttrByReaseon((int)eAttrModifySource.eAttrMS_Buffer, attrid + i, val);
                }
            }
        }

        public override void OnExit()
        {
            // Only the first slot that still needs reverting does work; it resets all six, so the
            // later iterations return early.
            if (statisticType == BuffStatisticType.RightNow)
            {
                for (int i = 0; i < SKILL_COUNT; ++i)
                    OnceReduceReset(i);
            }
        }

        private void OnUseSkill(eAttrSkillUseType useType, object[] obj)
        {
            // Expects attacker id, owner id and slot index boxed as long, long and int; other
            // boxed types make the unboxing casts throw.
            if (obj == null || obj.Length < 3) //attacker攻击者的ID，owner技能所属Entity的ID，sort技能序号(0,1,2,3,4,5)
                return;

            long attacker = (long)obj[0];
            long owner = (long)obj[1];
            int sort = (int)obj[2];

            if (EntityLogic == null)
                return;
            // Only skill uses where this entity is both attacker and owner count.
            if (EntityLogic.PlayerGUID != attacker || EntityLogic.BuddyID != owner)
                return;

            // Only the UsePreSkill stage triggers the revert.
            if (useType == eAttrSkillUseType.UsePreSkill)
            {
                OnceReduceReset(sort);
            }
        }

		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_SkillCDCostReduce)
			{
				var src = other as LSBuff_SkillCDCostReduce; 

				this.valueType  = src.valueType;
				this.value  = src.value;
				this.statisticType  = src.statisticType;
				this.durationFrame  = src.durationFrame;
				this.initFrame  = src.initFrame;
				this.skillType  = src.skillType;
				this.skillSort  = src.skillSort;
				if (src.isReset == null)
				{					
					this.isReset  = null;
				}
				else
				{
					// The array is reallocated only when it is missing or of a different length,
					// then copied element by element.
					if (isReset == null || isReset.Length != src.isReset.Length)
						this.isReset  = new bool[src.isReset.Length];				
						this.isReset.Overwrite(src.isReset );
				}
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
