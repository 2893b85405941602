/*
 * Buff that changes the team's current rage by a percentage of the maximum rage from the global
 * game config, not from the entity, once on enter and on each tick. One parameter is multiplied by
 * the stack count. Several parameters form a per-stack table clamped to its last entry. The amount
 * is applied through ModifyTeamCurRage.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoMaxRagePercentSec : LSBuffComponent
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
            RedoMaxRagePercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoMaxRagePercentSec();
        }

        void RedoMaxRagePercentSec()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: m_nMaxRage 1000, value 10 and 2 stacks give 1000 * 10 * 2 / 100 = 200.
                finValue = DataLayer.Instance.gameConfigData.m_nMaxRage * value * Parent.overlayCount / 100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    // TryParse writes the chosen entry into value, where it persists for
                    // Overwrite, and a non-numeric entry gives 0. The result is not multiplied by
                    // stacks.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = DataLayer.Instance.gameConfigData.m_nMaxRage * value / 100;
            }
            EntityLogic.Attribute.ModifyTeamCurRage(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoMaxRagePercentSec)
            {
                var o = other as LSBuff_RedoMaxRagePercentSec;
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
