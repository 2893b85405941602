/*
 * Launches a configured missile at targets hit by this entity's basic-type attacks, with a
 * configured chance. OnInit reads the missile id and the chance. OnHitOther filters on skill kind,
 * draws from the world's GameRandom, and fires through this entity's launcher at the hit target.
 * Overwrite copies both values.
 */
using System;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 命中发射子弹
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_HitLaunchMissile : LSBuffComponent
    {
        private int missileId;
        private int prob;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Both entries are required; a short array or a non-numeric entry throws.
                missileId = Int32.Parse(param[0]);
                prob = Int32.Parse(param[1]);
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

        public override void OnHitOther(LSHitContext context)
        {
            if (context.attackOwner != null && context.attackOwner.LsSkill != null)
            {
                var skillKind = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
                // Uses the same five basic-type skill kinds as LSBuff_HitBuffEnemy.
                if (skillKind == eSkillKind.BASIC || skillKind == eSkillKind.ACCUMULATE || skillKind == eSkillKind.EXTRA_BASIC || skillKind == eSkillKind.STATK || skillKind == eSkillKind.CIRCLESTATK)
                {
                    // A draw equal to prob still launches. The draw happens before the missile id
                    // and launcher checks, so it is taken even when no missile is fired.
                    if (Parent.EntityWorld.GameRandom.Range(0, 100) <= prob)
                    {
                        // A missile id of 0 or less turns launching off.
                        if (missileId > 0)
                        {
                            // Entities without a launcher skip the launch.
                            if (EntityLogic.MissileLauncher != null)
                                EntityLogic.MissileLauncher.LaunchMissile(missileId, context.target);
                        }
                    }
                }
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_HitLaunchMissile)
            {
                LSBuff_HitLaunchMissile otherT = other as LSBuff_HitLaunchMissile;
                // Both values are copied before the base state.
                this.missileId = otherT.missileId;
                this.prob = otherT.prob;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
