/*
 * Buff that changes the team's current energy by a percentage of the team's maximum energy, once
 * on enter and on each tick. With one parameter, the percentage is multiplied by the stack count.
 * With several, the table entry for overlayCount is used, clamped to the last entry. The amount is
 * applied through ModifyTeamCurEnergy and logged when debug logging is enabled.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoMaxMPPercentSec : LSBuffComponent
    {
        int value = 0;
        string[] strParms = null;

        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                // Stored whole because the table entry is chosen afresh on every application.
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
            RedoMaxMPPercentSec();
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoMaxMPPercentSec();
        }

        void RedoMaxMPPercentSec()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: teamMaxEnergy 1000, value 5 and 3 stacks give 1000 * 5 * 3 / 100 = 150,
                // using integer division.
                finValue = EntityLogic.Attribute.teamAttr.teamMaxEnergy * value * Parent.overlayCount / 100;
            }
            else
            {
                if (Parent.overlayCount >= strParms.Length)
                {
                    int.TryParse(strParms[strParms.Length - 1], out this.value);
                }
                else
                {
                    // The index is overlayCount - 1, so two stacks read the second entry. The
                    // result is stored in value, and a non-numeric entry gives 0.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = EntityLogic.Attribute.teamAttr.teamMaxEnergy * value / 100;
            }
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"RedoMaxMPPercentSec SeatID {EntityLogic.SeatIndex} TemplateID {EntityLogic.TemplateID} AddEnergy {finValue}", EntityLogic.EntityWorld, GameLogModule.lockstep);
            }
            EntityLogic.Attribute.ModifyTeamCurEnergy(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoMaxMPPercentSec)
            {
                var o = other as LSBuff_RedoMaxMPPercentSec;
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
