/*
 * Resolves the used skill id to an active skill, compares its slot with the configured slots, and
 * on a match adds the configured buff to the owner itself through its BuffSystem. OnInit fills the
 * slot list that OnUseSkill reads; OnEnter, OnExit and OnUpdate do nothing.
 */
using GameData;
using DeepCopy;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// Using a listed skill slot adds another buff to the owner; params are the buff id, then the
    /// slot numbers.
    /// </summary>
    [Snapshot]
    public class LSBuff_UseSkillAddBuff : LSBuffComponent
    {
        private int buffId = 0;
        /// <summary>
        /// Slots are kept in config order; duplicates do no harm because the scan stops at the
        /// first match.
        /// </summary>
        List<int> lstSkillSorts = new List<int>();

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                buffId = Int32.Parse(param[0]);
                // With only the buff id configured the list stays empty and no skill use matches.
                if(param.Length>1)
                {
                    for (int i = 1; i < param.Length; ++i)
                    {
                        // Each slot entry is parsed with Int32.Parse, so a non-numeric entry
                        // throws during OnInit.
                        lstSkillSorts.Add(Int32.Parse(param[i]));
                    }
                }
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误",Parent.buffId) );
            }
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {

        }
		
        public override void OnUpdate()
        {

        }

        public override void OnUseSkill(int skillid)
        {
            // Skills that are not LSActiveSkill give null and are ignored.
            var skill = EntityLogic.LsSkill.GetActiveSkill(skillid) as LSActiveSkill;
            if(skill != null)
            {
                int curSkillSort = skill.GetSkillSort();
                for (int i = 0; i < lstSkillSorts.Count; ++i)
                {
                    if(curSkillSort == lstSkillSorts[i])
                    {
                        // 附加 技能&&Buff 的效果
                        if (EntityLogic.BuffSystem != null)
                        {
                            SBuffAddContext addContext = new SBuffAddContext();
                            addContext.nBuffID = buffId;
                            addContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                            addContext.eTypeUse = eUseType.eType_Entity;
                            addContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                            addContext.addPath.Add((eSrcPath)eAddType.eAddType_Skill | (eSrcPath)eAddType.eAddType_Buff);
                            // The new buff is credited to the owner's BuddyID, with zeroed damage
                            // fields and bIsAddSelf false.
                            addContext.triggerNetID = EntityLogic.BuddyID;
                            addContext.nBufferDamage = 0;
                            addContext.nOrgAllDamage = 0;
                            addContext.defaultOverlayCount = 0;
                            addContext.nFinalDamage = 0;
                            addContext.bIsAddSelf = false;
                            EntityLogic.BuffSystem.AddBuff(addContext);
                        }
                        // At most one buff is added per skill use.
                        break;
                    }
                }
            }
        }


		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_UseSkillAddBuff)
			{
				var src = other as LSBuff_UseSkillAddBuff; 

				this.buffId  = src.buffId;
				if (src.lstSkillSorts == null)
				{					
					this.lstSkillSorts  = null;
				}
				else
				{
					// The list is reused when present and refilled from the source.
					if (lstSkillSorts == null)
						this.lstSkillSorts  = new System.Collections.Generic.List<int>();				
						this.lstSkillSorts.Overwrite(
							src.lstSkillSorts );
				}
			}

			base.Overwrite (other);
			Overwrite_Custom (other);
		}
    }
}
