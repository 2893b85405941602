/*
 * Buff that changes the owner's current HP by a percentage of its current max HP, once on enter
 * and again on every tick. With a single parameter, that percentage is multiplied by the stack
 * count. With several parameters, they form a per-stack table: the entry for the current
 * overlayCount is used, clamped to the last entry. A boss owner also broadcasts the change
 * together with its current max HP.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoCurHPPercentSec : LSBuffComponent
    {
        int value = 0;
        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // The raw array is kept so the per-stack table can be read again on each
                // application, since overlayCount may change between ticks.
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
            RedoCurHPPercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoCurHPPercentSec();
        }

        void RedoCurHPPercentSec()
        {
            long curMaxHP = EntityLogic.Attribute.GetAttr(AttrID.curMaxHP);
            long finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: curMaxHP 10000, value 3 and 2 stacks give 10000 * 3 * 2 / 100 = 600,
                // computed in long.
                finValue = curMaxHP * value * Parent.overlayCount /100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    // TryParse writes straight into the value field, so the chosen entry persists
                    // and is what Overwrite copies; a non-numeric entry yields 0. Example: with
                    // three entries, overlayCount 5 uses the third and overlayCount 2 uses the
                    // second.
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = curMaxHP * value / 100;
            }
            EntityLogic.Attribute.ChangeCurHp(finValue);
            if (EntityLogic.Attribute.IsBoss)
                Broadcast(DgMsgID.DGMSG_ID_HURTBOSS_SYN, EntityLogic.BuddyID, curMaxHP, (int)finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoCurHPPercentSec)
            {
                var o = other as LSBuff_RedoCurHPPercentSec;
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
