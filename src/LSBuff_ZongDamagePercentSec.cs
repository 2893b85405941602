/*
 * Deals damage over time as a share of the parent buff's nOrgAllDamage, once on enter and again on
 * each interval tick. Every hit is sent as a DamagePerSecondParam game message to this entity's
 * world, carrying the attacker, the buff id and whether the buff was added by the entity itself.
 */
using System;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_ZongDamagePercentSec : LSBuffComponent
    {

        /// <summary>
        /// Share of the total damage, expressed in units of LSDefine.LS_PERCENT_RATE.
        /// </summary>
        int value = 0;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                value = int.Parse(param[0]);
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }
        public override void OnEnter()
        {
            ZongDamagePerSecond();
        }

        public override void OnExit()
        {
        }

        /// <summary>
        /// 间隔生效处理
        /// </summary>
        public override void OnTick()
        {
            ZongDamagePerSecond();
        }

        private void ZongDamagePerSecond()
        {
            int percent = value;
            // Number of intervals in the buff's duration, using integer division: 300 max frames
            // and 30 interval frames give 10 hits, each dealing one tenth of the share.
            int times = Parent.nMaxFrame / Parent.nIntervalFrame;
            int allDamage = Parent.nOrgAllDamage;
            // Multiplying before dividing keeps precision and truncates only at the two divisions.
            int realHurt = allDamage * percent / LSDefine.LS_PERCENT_RATE / times;
            // 作用目标伤害
            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = realHurt;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            game.ProcessGameMsg<DamagePerSecondParam>(EntityLogic.EntityWorld, 536872480, param);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSBuff_ZongDamagePercentSec castOther)
            {
                value = castOther.value;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    } // class

}
