/*
 * Applies a configured buff to each target the owner hits with a skill of an accepted kind. OnInit
 * reads that buff ID from the first parameter and puts the remaining parameters into
 * lstOverlayBuffs. OnHitOther checks the skill kind and sends an add request to the target's buff
 * system. Overwrite copies both settings.
 */
using GameData;
using System.Collections.Generic;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 诅咒叠加
    /// </summary>
    [Snapshot]
    public class LSBuff_Curse : LSBuffComponent
    {
        private int buffid;
        private List<int> lstOverlayBuffs = new List<int>();
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // An empty parameter array or a non-numeric value throws here.
                buffid = int.Parse(param[0]);
                for (int i = 1; i < param.Length; ++i)
                {
                    lstOverlayBuffs.Add(int.Parse(param[i]));
                }
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }
        public override void OnHitOther(LSHitContext context)
        {         
            // A hit whose attacker has no skill component is ignored.
            if (context.attackOwner != null && context.attackOwner.LsSkill!= null)
            {
                eSkillKind skillType = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                // Normal, Unite, Special, Bomb and NormalJump hits qualify; any other kind adds
                // nothing.
                if (skillType == eSkillKind.Normal || skillType == eSkillKind.Unite || skillType == eSkillKind.Special 
                    || skillType == eSkillKind.Bomb || skillType == eSkillKind.NormalJump)//add Special ,解决trap无法触发诅咒的问题，NormalJump同样
                {
                    if (context.target.BuffSystem != null)
                    {
                        // Each qualifying hit adds one stack (defaultOverlayCount 1) with no
                        // damage values, stamped with the current frame and credited to the owner
                        // through its BuddyID.
                        SBuffAddContext buffContext = new SBuffAddContext();
                        buffContext.nBuffUID = 0;
                        buffContext.nBuffID = buffid;
                        buffContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                        buffContext.eTypeUse = eUseType.AddBuff;
                        buffContext.addPath = new List<eSrcPath>();
                        // The source path is tagged eSrcPath.Count, and bIsAddSelf is false.
                        buffContext.addPath.Add(eSrcPath.Count);
                        buffContext.triggerNetID = EntityLogic.BuddyID;
                        buffContext.nBufferDamage = 0;
                        buffContext.nOrgAllDamage = 0;
                        buffContext.defaultOverlayCount = 1;
                        buffContext.nFinalDamage = 0;
                        buffContext.bIsAddSelf = false;
                        context.target.BuffSystem.AddBuff(buffContext);
                    }
                }
            }
        }
        /// <summary>
        /// 继承覆盖函数
        /// </summary>
        /// <param name="other">Other.</param>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_Curse otherZ = other as LSBuff_Curse;
            if (otherZ != null)
            {
                this.buffid = otherZ.buffid;
                if (otherZ.lstOverlayBuffs == null)
                    this.lstOverlayBuffs = null;
                else
                {
                    if (this.lstOverlayBuffs == null)
                        this.lstOverlayBuffs = new List<int>();
                    this.lstOverlayBuffs.Overwrite(otherZ.lstOverlayBuffs);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
