/*
 * Puts a configured buff on targets hit by this entity's basic-type attacks. OnInit reads the buff
 * id. OnHitOther looks up the skill kind of the hit's skill and, for any of the five basic-type
 * kinds, adds the buff to the target through its BuffSystem. Overwrite copies the buff id.
 */
using System;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 普通攻击时给敌人加BUFF
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_HitBuffEnemy : LSBuffComponent
    {
        /// <summary>
        /// Buff id added to each qualifying target; parsed from the first config entry.
        /// </summary>
        int buffid;     // 目标buff
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Throws on a non-numeric entry and, for an empty array, on the index.
                buffid = Int32.Parse(param[0]);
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
            // Hits without an attack owner or without a skill component on it are ignored.
            if (context.attackOwner != null && context.attackOwner.LsSkill != null)
            {
                var skillKind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                // Only these five skill kinds qualify; hits from any other kind add nothing.
                if (skillKind == eSkillKind.BASIC || skillKind == eSkillKind.ACCUMULATE || skillKind == eSkillKind.EXTRA_BASIC || skillKind == eSkillKind.STATK  || skillKind == eSkillKind.CIRCLESTATK)
                {
                    // Targets without a BuffSystem cannot take the buff and are skipped.
                    if (context.target.BuffSystem != null)
                    {
                        // The context is filled and passed to AddBuff, so a hit applies
                        // the buff.
                        SBuffAddContext buffContext = new SBuffAddContext();
                        buffContext.nBuffID = buffid;
                        // Starts on the current frame of this entity's world.
                        buffContext.nStartFrame = EntityLogic.EntityWorld.GetFrameIndex();
                        buffContext.eTypeUse = eUseType.Skill;
                        buffContext.addPath = new System.Collections.Generic.List<eSrcPath>();
                        buffContext.addPath.Add(eSrcPath.Begin);
                        // Records this entity's BuddyID as the trigger on the target's buff.
                        buffContext.triggerNetID = EntityLogic.BuddyID;
                        buffContext.nBufferDamage = 0;
                        buffContext.nOrgAllDamage = 0;
                        // Adds one stack per qualifying hit.
                        buffContext.defaultOverlayCount = 1;
                        buffContext.nFinalDamage = 0;
                        // Marked as not added by the target itself, since the buff comes from this
                        // entity.
                        buffContext.bIsAddSelf = false;
                        context.target.BuffSystem.AddBuff(buffContext);
                    }
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_HitBuffEnemy)
            {
                LSBuff_HitBuffEnemy otherT = other as LSBuff_HitBuffEnemy;
                // Copies the buff id before the base state.
                this.buffid = otherT.buffid;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
