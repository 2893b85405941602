/*
 * Shortens the cooldowns of skill groups when the buff starts. Each parameter is a
 * "sort,milliseconds" pair, which OnInit turns into a DecreaseData entry with the time converted
 * to frames. OnEnter passes each entry to ResetEndSkillCDBySort as a change measured in frames,
 * and OnExit clears the list.
 */
using System.Collections.Generic;
using GameData;
using GFramework;
using DeepCopy;

namespace BattleLogic
{
    /*
     * 缩减cd数据配置
     */
    public partial class DecreaseData : ISnapshotData
    {
        public int sort;//技能列表
        public int decreaseCd;//指定技能列表缩短的时间

        /// <summary>
        /// Copies both fields from another instance, unless the HasOverwrite check returns true
        /// first.
        /// </summary>
        public virtual void Overwrite(DecreaseData other)
        {
            if (OverwriteManager.HasOverwrite(this))
                return;
            this.sort = other.sort;
            this.decreaseCd = other.decreaseCd;
            Overwrite_Custom(other);
        }
    }

    /*
     * 缩短技能CD
     * 根据技能列表中配置的技能类型，缩减技能列表中的技能的cd
     * 
     */
    [Snapshot]
    public class LSBuff_DecreaseSkillCD : LSBuffComponent
    {
        public List<DecreaseData> decreaseDatas = new List<DecreaseData>();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);

            // Cleared first so that a repeated OnInit does not add to earlier entries.
            decreaseDatas.Clear();
            //[sortNumber1,decreaseCd1, sortNumber2,decreaseCd2, ...] 技能类型number,缩减时间ms
            for (int i = 0; i < param.Length; i++)//循环处理多个技能列表
            {
                DecreaseData decreaseData = new DecreaseData();
                string[] decreaseThings = param[i].Split(',');
                // Each entry must contain a comma; without a second part the index on the next
                // line throws.
                decreaseData.sort = int.Parse(decreaseThings[0]);
                // Milliseconds become frames by multiplying by LS_FRAME_RATE and then dividing by
                // 1000, with truncation: at 30 frames per second, 500 ms is 15 frames and 20 ms is
                // 0.
                decreaseData.decreaseCd = int.Parse(decreaseThings[1])*LSDefine.LS_FRAME_RATE/1000;
                decreaseDatas.Add(decreaseData);
            }
        }

        public override void OnEnter()
        {
            //根据技能类型，缩短相应的技能CD时间
            for (int i = 0; i < decreaseDatas.Count; i++)
            {
                EntityLogic.LsSkill.ResetEndSkillCDBySort(decreaseDatas[i].sort ,GameValueType.EModifyByFrame, decreaseDatas[i].decreaseCd);
            }
        }
        public override void OnExit()
        {
            // After exit the list is empty, so a later OnEnter without a new OnInit changes no
            // cooldowns.
            decreaseDatas.Clear();
        }

        /// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_DecreaseSkillCD otherZ = other as LSBuff_DecreaseSkillCD;
            if (otherZ != null)
            {
                if (otherZ.decreaseDatas == null)
                    this.decreaseDatas = null;
                else
                {
                    if (this.decreaseDatas == null)
                        this.decreaseDatas = new List<DecreaseData>();
                    this.decreaseDatas.Overwrite(otherZ.decreaseDatas);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
