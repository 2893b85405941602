/*
 * Deals damage at intervals equal to a percentage of the value EntityLogic holds under
 * AttrID._3503. OnInit keeps the config array and parses its first entry. OnEnter and each OnTick
 * call DamageCurHPPercentSec, which chooses the percentage by stack count, computes the damage and
 * dispatches a DamagePerSecond message. Overwrite copies value and strParms from a matching
 * instance.
 */
using System;
using GFramework;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_DamageCurHPPercentSec : LSBuffComponent
    {
        /** 参数3006属性参数表示, 支持buff层数的分段百分比: 
        * 扣自身当前血量*x% , x是1个数时，一个floor一直生效
        * 扣自身当前血量*x% , x是多个数时，按层数不同x不同； 1层时等于x[0],第n层时，buff的层数大于n x取x[n-1] , 层数大于数组元素时，取最大的x值
        */
        private int value = 0;

        string[] strParms = null;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);

            if (param != null)
            {
                // The caller's array is kept by reference, not copied.
                strParms = param;
                // Int32.Parse throws on a non-numeric first entry, and an empty array throws on
                // the index.
                value = Int32.Parse(param[0]);
            }
            else
            {
                // Missing config stops initialisation with an exception instead of logging.
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            DamageCurHPPercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            DamageCurHPPercentSec();
        }

        private void DamageCurHPPercentSec()
        {
            // Read fresh on every tick, so the damage follows the attribute as it changes between
            // ticks.
            long CurHP = EntityLogic.Attribute.GetAttr(AttrID._3503);

            long finalDamage = 0;
            // strParms is null only after Overwrite copied a null array; the message is then still
            // sent with 0 damage.
            if(strParms != null)
            {
                if (strParms.Length == 1)
                {
                    Int32.TryParse(strParms[0], out value);
                    // Single entry, reparsed each tick, times stacks: CurHP 8000, value 2,
                    // overlayCount 3 give 8000*2*3/100 = 480.
                    finalDamage = CurHP * value * Parent.overlayCount / 100;
                }
                else
                {
                    // With "1,2,4", stack 2 uses 2 and stacks 3 or more clamp to 4; TryParse
                    // leaves value at 0 for a non-numeric entry.
                    if (Parent.overlayCount >= strParms.Length)
                    {
                        Int32.TryParse(strParms[strParms.Length - 1], out value);
                    }
                    else
                    {
                        Int32.TryParse(strParms[Parent.overlayCount - 1], out value);
                    }
                    // No stack multiplier here, so 8000 at 2 gives 160.
                    finalDamage = (CurHP * value) / 100;
                }
            }

            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = finalDamage;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            // Sent once on OnEnter and once for every OnTick.
            game.ProcessGameMsg<DamagePerSecondParam>(EntityLogic.EntityWorld, LSGameMsgID.DamagePerSecond, param);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_DamageCurHPPercentSec)
            {
                LSBuff_DamageCurHPPercentSec otherT = other as LSBuff_DamageCurHPPercentSec;
                this.value = otherT.value;
                if (otherT.strParms == null)
                {
                    this.strParms = null;
                }
                else
                {
                    // Allocates only when the length differs, then copies element by element.
                    if (this.strParms == null || this.strParms.Length != otherT.strParms.Length)
                        this.strParms = new string[otherT.strParms.Length];
                    this.strParms.Overwrite(otherT.strParms);
                }
            }
            // Base state is copied after this type's fields, and Overwrite_Custom runs last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
