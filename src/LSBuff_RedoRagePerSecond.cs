/*
 * Buff that changes the team's current rage by a flat amount on enter and on every tick. One
 * parameter is multiplied by overlayCount. Several parameters form a per-stack table indexed by
 * overlayCount - 1 and clamped to the last entry. The chosen entry is kept in value, which
 * Overwrite copies together with the raw parameters.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoRagePerSecond : LSBuffComponent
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
            RedoRagePerSecond();
        }

        public override void OnExit()
        {
            
        }

        public override void OnTick()
        {
            RedoRagePerSecond();
        }

        void RedoRagePerSecond()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: value 15 with 2 stacks adds 30 rage per application.
                finValue = value * Parent.overlayCount;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    // With the table 5;10;20, three stacks give 20, and so do seven stacks because
                    // the last entry is reused. A non-numeric entry gives 0.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = value;
            }
            EntityLogic.Attribute.ModifyTeamCurRage(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoRagePerSecond)
            {
                var o = other as LSBuff_RedoRagePerSecond;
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
