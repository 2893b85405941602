/*
 * Stores three integers from config: a slow buff id, an attacker template id and a frozen buff id.
 * The enter, exit and be-hit hooks are empty here, so these values are only parsed in OnInit and
 * copied by Overwrite.
 */
using System;
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBuff_Frost : LSBuffComponent
    {
        int attacker_templateId;    // 攻击者的id
        int forst_buffid;           // 减速buffid
        int forzen_buffid;          // 冰冻buffid
        /// <summary>
        /// Entries are read in the order slow id, attacker id, frozen id, which differs from the
        /// field order above.
        /// </summary>
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                 // Fewer than three entries throw on the index, and any non-numeric entry throws
                 // from Int32.Parse.
                 forst_buffid        = Int32.Parse(param[0]);
                 attacker_templateId = Int32.Parse(param[1]);
                 forzen_buffid       = Int32.Parse(param[2]);
            }
            else
            {
                // A null config throws and stops initialisation.
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
        }

        public override void OnExit()
        {
        }

        /// <summary>
        /// 攻击命中
        /// </summary>
        public override void OnBeHit(LSHitContext context)
        {
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_Frost)
            {
                LSBuff_Frost otherT = other as LSBuff_Frost;
                // All three values are copied before the base state.
                this.attacker_templateId = otherT.attacker_templateId;
                this.forst_buffid = otherT.forst_buffid;
                this.forzen_buffid = otherT.forzen_buffid;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
