/*
 * Buff that changes the team's current energy by a percentage of that same current energy, once on
 * enter and again on each tick. With one parameter, the percentage is multiplied by the stack
 * count. With several, the entry matching overlayCount is taken from the table, clamped to the
 * last entry, and is not multiplied. The result goes through ModifyTeamCurEnergy and is logged
 * when debug logging is enabled.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoCurMPPercentSec : LSBuffComponent
    {
        int value;
        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Keeping the whole array lets each application pick a table entry for whatever
                // stack count the buff has at that moment.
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
            RedoCurMPPercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoCurMPPercentSec();
        }

        void RedoCurMPPercentSec()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Integer arithmetic: TeamCurEnergy 400, value 10 and 3 stacks give 400 * 10 * 3 /
                // 100 = 120, and any remainder is dropped.
                finValue = EntityLogic.Attribute.teamAttr.TeamCurEnergy * value * Parent.overlayCount / 100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    // The index is overlayCount - 1, so one stack reads the first entry. TryParse
                    // stores the pick in value, and a non-numeric entry gives 0.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = EntityLogic.Attribute.teamAttr.TeamCurEnergy * value / 100;
            }
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"RedoCurMPPercentSec SeatID {EntityLogic.SeatIndex} TemplateID {EntityLogic.TemplateID} AddEnergy {finValue}", EntityLogic.EntityWorld, GameLogModule.lockstep);
            }
            EntityLogic.Attribute.ModifyTeamCurEnergy(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoCurMPPercentSec)
            {
                var o = other as LSBuff_RedoCurMPPercentSec;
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
