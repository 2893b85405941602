/*
 * Refreshes the parent buff's duration whenever the owning entity is hit by a normal attack.
 * OnBeHit asks the attacker's skill component for the kind of the skill that dealt the hit, and
 * calls Parent.RefreshDuration only for eSkillKind.Normal. The component keeps no settings of its
 * own, so Overwrite copies nothing beyond what the base class and the custom hook handle.
 */
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSBuff_AttackRefreshDuration:LSBuffComponent
    {
        public override void OnBeHit(LSHitContext context)
        {
            base.OnBeHit(context);
            // A hit with no attacker or no attacker skill component cannot be classified, so it
            // leaves the duration untouched.
            if (context == null || context.attackOwner == null || context.attackOwner.LsSkill == null)
                return;
            GameData.eSkillKind skillType = context.attackOwner.LsSkill.GetSkillKind(context.damageData.nSkillID);
            if (skillType == GameData.eSkillKind.Normal)//目前只刷新普攻
            {
                if (Parent != null)
                {
                    Parent.RefreshDuration();//刷新buff持续时间
                }
            }

        }

        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
        }

        /// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_AttackRefreshDuration otherZ = other as LSBuff_AttackRefreshDuration;
            if (otherZ != null)
            {
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
