/*
 * Buff that changes the owner's current HP by a percentage of its base maxHP on enter and on each
 * tick, then scales the result by the healBonus attribute. A single parameter is multiplied by the
 * stack count. Several parameters act as a per-stack table clamped to its last entry. A boss owner
 * broadcasts the result along with curMaxHP, which is read only for that message.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoMaxHPPercentSec : LSBuffComponent
    {
        int value = 0;
        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                strParms = param;
                value = int.Parse(param[0]);
                return;
            }
            else
            {
                throw new Exception($"buffid:{Parent.buffId} AttributeEff字段配置错误");
            }
        }

        public override void OnEnter()
        {
            RedoMaxHPPercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoMaxHPPercentSec();
        }

        void RedoMaxHPPercentSec()
        {
            long maxHP = EntityLogic.Attribute.GetAttr(AttrID.maxHP);
            long curMaxHP = EntityLogic.Attribute.GetAttr(AttrID.curMaxHP);
            long finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: maxHP 5000, value 10 and 1 stack give 5000 * 10 * 1 / 100 = 500 before
                // the bonus.
                finValue = maxHP * this.value * Parent.overlayCount / 100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    // The entry for overlayCount is parsed into value and persists there, and a
                    // non-numeric entry gives 0. In this branch it is not multiplied by stacks.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = maxHP * value / 100;
            }
            var healBonus = EntityLogic.Attribute.GetAttr(AttrID.healBonus);
            // healBonus is in thousandths: 500 with a bonus of 200 becomes 500 * 1200 / 1000 =
            // 600, and a bonus of -1000 reduces it to 0.
            finValue = finValue * (1000 + healBonus) / 1000;
            EntityLogic.Attribute.ChangeCurHp(finValue);
            if (EntityLogic.Attribute.IsBoss)
                Broadcast(DgMsgID.DGMSG_ID_HURTBOSS_SYN, EntityLogic.BuddyID, curMaxHP, (int)finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoMaxHPPercentSec)
            {
                var o = other as LSBuff_RedoMaxHPPercentSec;
                value = o.value;
                if (o.strParms == null)
                {
                    strParms = null;
                }
                else
                {
                    if (strParms == null || strParms.Length != o.strParms.Length)
                        strParms = new string[o.strParms.Length];
                    strParms.Overwrite(o.strParms);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
