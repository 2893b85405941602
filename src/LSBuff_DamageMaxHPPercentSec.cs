/*
 * Deals damage at intervals equal to a percentage of the value EntityLogic holds under
 * AttrID._3003. OnInit stores the config array and parses its first entry, throwing on bad input.
 * OnEnter and OnTick both run DamageMaxHPPercentSec, which selects a percentage by the parent
 * buff's stack count and sends the result as a DamagePerSecond message. Overwrite copies value and
 * strParms from a matching instance.
 */
using System;
using GFramework;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_DamageMaxHPPercentSec : LSBuffComponent
    {
        /** 参数3006属性参数表示, 支持buff层数的分段百分比: 
        * 扣自身最大血量*x% , x是1个数时，一个floor一直生效
        * 扣自身最大血量*x% , x是多个数时，按层数不同x不同； 1层时等于x[0],第n层时，buff的层数大于n x取x[n-1] , 层数大于数组元素时，取最大的x值
        */
        private int value = 0;

        string[] strParms = null;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);

            if (param != null)
            {
                // The caller's array is stored by reference.
                strParms = param;
                // Throws on a non-numeric first entry and, for an empty array, on the index.
                value = Int32.Parse(param[0]);
            }
            else
            {
                // A null config throws, so no instance is left half set up.
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            DamageMaxHPPercentSec();
        }

        /// <summary>
        /// Does nothing per update; damage comes only from OnEnter and OnTick.
        /// </summary>
        public override void OnUpdate()
        {
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            DamageMaxHPPercentSec();
        }

        private void DamageMaxHPPercentSec()
        {
            // Read again on each tick, so a change to this attribute changes later ticks.
            long maxHP = EntityLogic.Attribute.GetAttr(AttrID._3003);

            long finalDamage = 0;
            // Null only when Overwrite copied a null array; the message is then sent with 0
            // damage.
            if (strParms != null)
            {
                if (strParms.Length == 1)
                {
                    Int32.TryParse(strParms[0], out value);
                    // One entry times stacks: maxHP 5000, value 3, overlayCount 2 give
                    // 5000*3*2/100 = 300.
                    finalDamage = maxHP * value * Parent.overlayCount / 100;
                }
                else
                {
                    // With "3,5,9", stack 1 takes 3, stack 2 takes 5, and stacks 3 and above stay
                    // at 9.
                    if (Parent.overlayCount >= strParms.Length)
                    {
                        Int32.TryParse(strParms[strParms.Length - 1], out value);
                    }
                    else
                    {
                        Int32.TryParse(strParms[Parent.overlayCount - 1], out value);
                    }

                    // Not multiplied by overlayCount, so 5000 at 5 gives 250.
                    finalDamage = (maxHP * value) / 100;
                }
            }

            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = finalDamage;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            // Dispatched to the entity's world with this entity as the target.
            game.ProcessGameMsg<DamagePerSecondParam>(EntityLogic.EntityWorld, LSGameMsgID.DamagePerSecond, param);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_DamageMaxHPPercentSec)
            {
                LSBuff_DamageMaxHPPercentSec otherT = other as LSBuff_DamageMaxHPPercentSec;
                this.value = otherT.value;
                if (otherT.strParms == null)
                {
                    this.strParms = null;
                }
                else
                {
                    // Reuses the array when the length matches, otherwise allocates before the
                    // element copy.
                    if (this.strParms == null || this.strParms.Length != otherT.strParms.Length)
                        this.strParms = new string[otherT.strParms.Length];
                    this.strParms.Overwrite(otherT.strParms);
                }
            }
            // Own fields first, then base state, then Overwrite_Custom.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
