/*
 * When a skill whose slot is in the configured list is used, draws a roll from the world's
 * GameRandom and returns the skill's cooldown when the roll is at or below prob. OnInit fills prob
 * and the slot list; OnEnter and OnExit do nothing.
 */
using GameData;
using DeepCopy;
using System;
using System.Collections.Generic;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_UseSkillEndCD : LSBuffComponent
    {
        /// <summary>
        /// Compared with a roll from GameRandom.Range(0, 100); higher values pass more rolls.
        /// </summary>
        private int prob = 0;
        List<int> lstSkillSorts = new List<int>();

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                prob = Int32.Parse(param[0]);
                if (param.Length > 1)
                {
                    for (int i = 1; i < param.Length; ++i)
                    {
                        lstSkillSorts.Add(Int32.Parse(param[i]));
                    }
                }
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {

        }

        public override void OnExit()
        {

        }
       
        public override void OnUseSkill(int skillid)
        {
            var skill = EntityLogic.LsSkill.GetActiveSkill(skillid) as LSActiveSkill;
            if (skill != null)
            {
                int curSkillSort = skill.GetSkillSort();
                for (int i = 0; i < lstSkillSorts.Count; ++i)
                {
                    if (curSkillSort == lstSkillSorts[i])
                    {

                        // Rolled only for a matching slot, so other skills do not draw from
                        // GameRandom.
                        int curRand = EntityLogic.EntityWorld.GameRandom.Range(0, 100);
                        // e.g. prob 30 passes a roll of 25 and fails a roll of 40.
                        if(prob >= curRand)
                        {
                            skill.ReturnCoolDown();
                        }
                        // One roll per skill use, even if the slot is listed twice.
                        break;
                    }
                }
            }
        }

		public override void Overwrite(LSBase_Entity other)
		{
			if (LSBase.HasOverwrite(this)) return;

			if(other is LSBuff_UseSkillEndCD)
			{
				var src = other as LSBuff_UseSkillEndCD; 

				this.prob  = src.prob;
				if (src.lstSkillSorts == null)
				{					
					this.lstSkillSorts  = null;
				}
				else
				{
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
