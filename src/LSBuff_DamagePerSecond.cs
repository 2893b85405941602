/*
 * Deals a fixed amount of damage at intervals to EntityLogic. OnInit stores the config array and
 * parses its first entry into value. OnEnter and each OnTick call DamagePerSecond, which derives
 * the amount from value and the stack count, lets the parent's nBuffDamage replace it when
 * nonzero, and dispatches a DamagePerSecond message. Overwrite copies value and strParms from a
 * matching instance.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_DamagePerSecond : LSBuffComponent
    {
        /** 参数3007属性参数表示: 
* 每秒固定扣血数值（固定值）：扣血数值 * 增益层数  , 3007属性为一个数值或 N个数值集合(逗号分割), 数组代表BUFF层数需要Aduio表配置的数组长度一致
* 数组类似 dpsHp = (3007 = 10, 10);  层数1的时候 扣血10/s, 层数 > 1的时候 扣血20/s
* 
*/
        private int value = 0;

        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Stored by reference; the caller's array is not copied.
                strParms = param;
                // Int32.Parse throws on a non-numeric entry and an empty array throws on the
                // index.
                value = Int32.Parse(param[0]);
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
            DamagePerSecond();
        }

        /// <summary>
        /// No per-update work; damage happens only on enter and on tick.
        /// </summary>
        public override void OnUpdate()
        {
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            DamagePerSecond();
        }

        private void DamagePerSecond()
        {
            long finalDamage = 0;
            if (strParms != null)
            {
                if (strParms.Length == 1)
                {
                    // A single entry uses value from OnInit without reparsing: value 15 and 2
                    // stacks give 30.
                    finalDamage = value * Parent.overlayCount;
                }
                else
                {
                    // With "10,25,40", stack 2 gives 25 and stacks 3 or more give 40; the amount
                    // is not scaled by stacks.
                    if (Parent.overlayCount >= strParms.Length)
                    {
                        Int32.TryParse(strParms[strParms.Length - 1], out value);
                    }
                    else
                    {
                        Int32.TryParse(strParms[Parent.overlayCount - 1], out value);
                    }

                    finalDamage = value;
                }
            }
            // A nonzero nBuffDamage replaces the configured amount: with nBuffDamage 50 every tick
            // deals 50 whatever the stacks.
            if (Parent.nBuffDamage != 0)
            {
                finalDamage = Parent.nBuffDamage;
            }

            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = finalDamage;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            // Sent on OnEnter and on every OnTick.
            game.ProcessGameMsg<DamagePerSecondParam>(EntityLogic.EntityWorld, LSGameMsgID.DamagePerSecond, param);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_DamagePerSecond)
            {
                LSBuff_DamagePerSecond otherT = other as LSBuff_DamagePerSecond;
                this.value = otherT.value;
                if (otherT.strParms == null)
                {
                    this.strParms = null;
                }
                else
                {
                    // Reuses the array if the lengths match, then copies the elements.
                    if (this.strParms == null || this.strParms.Length != otherT.strParms.Length)
                        this.strParms = new string[otherT.strParms.Length];
                    this.strParms.Overwrite(otherT.strParms);
                }
            }
            // Base state is copied after this type's fields, then Overwrite_Custom runs.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
