/*
 * Buff that changes the owner's current HP by a flat amount on enter and on every tick, with no
 * percentage involved. One parameter gives an amount that is multiplied by overlayCount. Several
 * parameters give a per-stack table indexed by overlayCount - 1 and clamped to the last entry. The
 * chosen entry is stored in value, which Overwrite copies along with the raw parameters.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_RedoHPPerSecond : LSBuffComponent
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
            RedoHPPerSecond();
        }
        
        /// <summary>
        /// Overridden as empty without calling the base, so the HP change happens only through
        /// OnEnter and OnTick.
        /// </summary>
        public override void OnUpdate()
        {
        }

        public override void OnExit()
        {
        }

        public override void OnTick()
        {
            RedoHPPerSecond();
        }

        void RedoHPPerSecond()
        {
            int finValue = 0;
            if (strParms == null || strParms.Length == 1)
            {
                // Example: value 50 with 3 stacks changes HP by 150 per application.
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
                    // With the table 20;40;60, two stacks give 40 and five stacks fall back to 60.
                    // In this branch the amount is not multiplied by stacks.
                    int.TryParse(strParms[Parent.overlayCount - 1], out this.value);
                }
                finValue = value;
            }
            EntityLogic.Attribute.ChangeCurHp(finValue);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite()) return;
            if (other is LSBuff_RedoHPPerSecond)
            {
                var o = other as LSBuff_RedoHPPerSecond;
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
