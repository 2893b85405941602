/*
 * Adds a fixed amount of collect energy to the owner once when the buff starts and again on every
 * tick. OnInit reads the amount from the first parameter and keeps the raw parameter array, and
 * Overwrite copies both.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 每秒恢复秘能
    /// </summary>
    [Snapshot]
    public class LSBuff_RecoverCollectEnergyPerSecond : LSBuffComponent
    {
        private int energyValue = 0;
        private string[] strParms = null;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // Reset here so that an empty parameter array leaves the amount at 0, and each call
            // then adds nothing.
            energyValue = 0;
            if (param != null)
            {
                strParms = param;
                if (strParms.Length != 0)
                {
                    energyValue = int.Parse((param[0]));
                }
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnTick()
        {
            base.OnTick();
            // Each tick adds the same amount as entry did, so the total over the buff is the
            // amount times one plus the number of ticks.
            AddCollectEnergy();
        }

        public override void OnEnter()
        {
            AddCollectEnergy();
        }
		private void AddCollectEnergy()
		{
			Parent.entityLogic.CollectEnergyComp.OnEnergyChange(energyValue);
		}

        public override void OnExit()
        {
            
        }

        /// <summary>
        /// 继承覆盖函数
        /// </summary>
        /// <param name="other">Other.</param>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_RecoverCollectEnergyPerSecond otherZ = other as LSBuff_RecoverCollectEnergyPerSecond;
            if (otherZ != null)
            {
                this.energyValue = otherZ.energyValue;
                if (otherZ.strParms == null)
                    this.strParms = null;
                else
                {
                    // The array is reallocated only when it is missing or has a different length,
                    // then filled element by element from the source.
                    if (this.strParms == null || this.strParms.Length != otherZ.strParms.Length)
                        this.strParms = new string[otherZ.strParms.Length];
                    this.strParms.Overwrite(otherZ.strParms);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
