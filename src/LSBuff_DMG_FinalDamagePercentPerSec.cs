/*
 * Deals damage at intervals worth a percentage of the parent buff's nFinalDamage to EntityLogic.
 * OnInit reads the percentage list into m_percent and a cloned strParms. OnEnter and each OnTick
 * then run DamagePerSecond, which picks a percentage by stack count, computes the damage and sends
 * it as a DamagePerSecond game message. Overwrite copies both fields from another instance of this
 * type before the base class copies its own state.
 */
using GameData;
using System;

namespace BattleLogic
{
	/// <summary>
	/// 按照最终伤害的百分比 持续伤害
	/// </summary>
	[DeepCopy.Snapshot]
	public class LSBuff_DMG_FinalDamagePercentPerSec : LSBuffComponent
	{
		/// <summary>
		/// Percentage applied to nFinalDamage; on multi-entry configs each tick rewrites it with
		/// the stage value chosen.
		/// </summary>
		private int m_percent;

		public override void OnInit(LSGame game, string[] param)
		{
			base.OnInit(game, param);
			// A null, empty or non-numeric first entry only logs, so strParms stays null and a
			// fresh instance keeps m_percent at 0, because TryParse writes 0 when it fails.
			if(param == null || param.Length == 0 || !Int32.TryParse(param[0], out m_percent) )
			{
				LSLog.LogError(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
			}
			else
			{
				// Cloned so that this component keeps its own array.
				strParms = (string[])param.Clone();
			}
        }

		public override void OnEnter()
		{
			DamagePerSecond();
        }

		public override void OnExit()
		{
        }

		public override void OnTick()
		{
			base.OnTick();
            DamagePerSecond();
        }

		public override string ParamString()
		{
			// Reports m_percent, which after a multi-entry tick is the last stage percentage
			// chosen.
			return m_percent.ToString();
		}

        private void DamagePerSecond()
        {
			if (Parent == null)
				return;

			long finalDamage = 0;
            // strParms is assigned in OnInit when the config is valid.
            // Otherwise the final branch is used.
            if (strParms != null)
            {
                if (strParms.Length == 1)
                {
                    // One entry scales with stacks: nFinalDamage 1000, m_percent 5 and
                    // overlayCount 3 give 1000*5*3/100 = 150.
                    finalDamage = Parent.nFinalDamage * m_percent * Parent.overlayCount / 100;
                }
                else
                {
                    // Several entries give one percentage per stack: with "5,8,10", 2 stacks use 8
                    // and 4 stacks clamp to the last entry, 10.
                    if (Parent.overlayCount >= strParms.Length)
                    {
                        Int32.TryParse(strParms[strParms.Length - 1], out m_percent);
                    }
                    else
                    {
                        Int32.TryParse(strParms[Parent.overlayCount - 1], out m_percent);
                    }

                    // The stage percentage is not multiplied by overlayCount again, so 1000 at 8
                    // gives 80.
                    finalDamage = (Parent.nFinalDamage * m_percent) / 100;
                }
            }
            else
            {
                finalDamage = Parent.nFinalDamage * m_percent * Parent.overlayCount / 100;
            }

            DamagePerSecondParam param = new DamagePerSecondParam();
            param.target = EntityLogic;
            param.damageValue = finalDamage;
            param.attackerNetID = Parent.triggerNetID;
            param.isAddBySelf = Parent.bIsAddSelf;
            param.buffID = Parent.buffId;
            // The message targets this entity and carries the buff id and the trigger's net id for
            // attribution.
            game.ProcessGameMsg<DamagePerSecondParam>(EntityLogic.EntityWorld, LSGameMsgID.DamagePerSecond, param);

        }

        public override void Overwrite(LSBase_Entity other)
        {
			if (HasOverwrite(this))
				return;

            if (other is LSBuff_DMG_FinalDamagePercentPerSec)
			{
                var otherT = other as LSBuff_DMG_FinalDamagePercentPerSec;
				this.m_percent = otherT.m_percent;
                if (otherT.strParms == null)
                {
                    this.strParms = null;
                }
                else
                {
                    // The existing array is reused when the lengths match, and its elements are
                    // then copied in place.
                    if (this.strParms == null || this.strParms.Length != otherT.strParms.Length)
                        this.strParms = new string[otherT.strParms.Length];
                    this.strParms.Overwrite(otherT.strParms);
                }
            }
            // Base state is copied after this type's own fields, and the custom hook runs last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        string[] strParms = null;
    }
}
