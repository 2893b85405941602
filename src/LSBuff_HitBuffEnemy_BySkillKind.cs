/*
 * Puts a configured buff on targets hit by skills of one configured kind. OnInit reads the skill
 * kind and the buff id with TryParse. OnHitOther checks the hit's skill kind against that kind and
 * adds the buff through the target's BuffSystem. Overwrite copies both values.
 */
using System;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 命中指定的技能对敌人加buff
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_HitBuffEnemy_BySkillKind : LSBuffComponent
    {
        /// <summary>
        /// Stays NONE until OnInit runs.
        /// </summary>
        private eSkillKind m_kind = eSkillKind.NONE;
        /// <summary>
        /// A value of 0 or less turns the hit handler off.
        /// </summary>
        private int m_buffid = 0;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                int skillkind = -1;
                // TryParse writes 0 on failure, so the -1 start value never remains; a non-numeric
                // entry becomes kind 0.
                Int32.TryParse(param[0], out skillkind);
                m_kind = (eSkillKind)skillkind;

                // A non-numeric buff id becomes 0, which the guard in OnHitOther treats as off; an
                // array of fewer than two entries throws on the index.
                Int32.TryParse(param[1], out m_buffid);
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
        }
        
        //给命中的敌人加BUFF
        public override void OnHitOther(LSHitContext context)
        {
            // Returns before any skill lookup when no valid buff id is set.
            if (m_buffid <= 0)
                return;

            if (context.attackOwner != null && context.attackOwner.LsSkill != null)
            {
                var skillKind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                // Needs an exact match with the configured kind.
                if (skillKind == m_kind)
                {
                    if (context.target.BuffSystem != null)
                    {
                        // Built with SBuffAddContext.New(); bIsAddSelf is not set below, so it
                        // keeps whatever New() gives.
                        SBuffAddContext buffContext = SBuffAddContext.New();
                        buffContext.nBuffID = m_buffid;
                        buffContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                        buffContext.eTypeUse = eUseType.Skill;
                        buffContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                        buffContext.addPath.Add(eSrcPath.Begin);
                        buffContext.triggerNetID = EntityLogic.BuddyID;
                        buffContext.nBufferDamage = 0;
                        buffContext.nOrgAllDamage = 0;
                        // One stack for each matching hit.
                        buffContext.defaultOverlayCount = 1;
                        buffContext.nFinalDamage = 0;

                        context.target.BuffSystem.AddBuff(buffContext);
                    }
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_HitBuffEnemy_BySkillKind)
            {
                LSBuff_HitBuffEnemy_BySkillKind otherT = other as LSBuff_HitBuffEnemy_BySkillKind;
                // Both values are copied before the base state.
                this.m_kind = otherT.m_kind;
                this.m_buffid = otherT.m_buffid;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
