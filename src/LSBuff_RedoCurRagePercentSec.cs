/*
 * Buff that changes the team's current rage by a percentage of the current rage, once on enter and
 * again on each tick. A single parameter is a percentage multiplied by the stack count. Several
 * parameters form a per-stack table indexed by overlayCount and clamped to its last entry. The
 * amount is applied through ModifyTeamCurRage and written to the debug log when that is enabled.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoCurRagePercentSec : LSBuffComponent
    {
        int value = 0;
        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Stored so the table lookup can run again on every tick with the stack count
                // current at that time.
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
            RedoCurRagePercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoCurRagePercentSec();
        }

        void RedoCurRagePercentSec()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: TeamCurRage 500, value 4 and 2 stacks give 500 * 4 * 2 / 100 = 40,
                // truncated as integer division.
                finValue = EntityLogic.Attribute.TeamCurRage * value * Parent.overlayCount / 100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    // Past the end of the table the last entry is reused, so stacks beyond the
                    // configured count do not raise the amount further; the entry is parsed into
                    // value, with 0 for a non-numeric string.
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = EntityLogic.Attribute.TeamCurRage * value / 100;
            }
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"RedoCurRagePercentSec SeatID {EntityLogic.SeatIndex} TemplateID {EntityLogic.TemplateID} AddEnergy {finValue}", EntityLogic.EntityWorld, GameLogModule.lockstep);
            }
            EntityLogic.Attribute.ModifyTeamCurRage(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoCurRagePercentSec)
            {
                var o = other as LSBuff_RedoCurRagePercentSec;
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
