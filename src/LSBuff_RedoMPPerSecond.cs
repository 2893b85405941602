/*
 * Buff that changes the team's current energy by a flat amount on enter and on each tick. One
 * parameter is multiplied by the stack count. Several parameters form a per-stack table indexed by
 * overlayCount - 1, clamped to the last entry, and the picked entry is stored in value. The amount
 * is applied with ModifyTeamCurEnergy and logged when debug logging is on.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoMPPerSecond : LSBuffComponent
    {
        int value;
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
            RedoMPPerSecond();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoMPPerSecond();
        }

        void RedoMPPerSecond()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: value 20 with 4 stacks adds 80 energy per application.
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
                    // With the table 10;25;40, one stack gives 10 and six stacks reuse 40. A
                    // non-numeric entry makes TryParse set value to 0.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = value;
            }
            // Logging runs only when the global debug flag is set and the game has a logger, and
            // it does not alter finValue.
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"RedoMPPerSecond SeatID {EntityLogic.SeatIndex} TemplateID {EntityLogic.TemplateID} AddEnergy {finValue}", EntityLogic.EntityWorld, GameLogModule.lockstep);
            }
            EntityLogic.Attribute.ModifyTeamCurEnergy(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoMPPerSecond)
            {
                var o = other as LSBuff_RedoMPPerSecond;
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
