/*
 * Adds to the team's collected energy when the buff enters. OnInit reads an energy amount and an
 * optional stage. OnEnter either adds the amount or, when the total would reach the configured
 * maximum, fills the energy, raises the team stage to the configured stage capped at MaxStage, and
 * calls SetBuffFullEnergy. Overwrite copies both values and the config array.
 */
using System;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// 效果：吸收能量球
    /// 参数：param[0]：恢复个数
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSBuff_RecoverCollectEnergy : LSBuffComponent
    {
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            // Both values are reset first, so entries that are not given leave them at 0; an empty
            // array adds no energy.
            energyValue = 0;
            energyStageValue = 0;
            if (param != null)
            {
                // Kept by reference only so Overwrite can copy it; the values are parsed here.
                strParms = param;
                if (strParms.Length >= 1)
                {
                    energyValue = Int32.Parse(param[0]);
                }

                // A second entry is optional and sets the stage.
                if (strParms.Length > 1)
                {
                    energyStageValue = Int32.Parse(param[1]);
                }
            }
            else
            {
                throw new Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }
        /// <summary>
        /// 施加增益
        /// </summary>
        public override void OnEnter()
        {
            int curCollectEnergy = Parent.entityLogic.Attribute.TeamCurCollectEnergy;
            // Reaching the maximum exactly also counts as full: with a maximum of 100, 70 plus 40
            // and 60 plus 40 both take this branch.
            if (curCollectEnergy + energyValue >= DataLayer.Instance.gameConfigData.m_nCollectEnergyMax)
            {
                Parent.entityLogic.Attribute.TeamCurCollectEnergy = DataLayer.Instance.gameConfigData.m_nCollectEnergyMax;
                // The cap is written back into the field, so later calls use the capped stage: 5
                // with MaxStage 3 becomes 3.
                if (energyStageValue > Parent.entityLogic.CollectEnergyComp.MaxStage)
                    energyStageValue = Parent.entityLogic.CollectEnergyComp.MaxStage;
                
                // The team stage is only raised, never lowered: stage 3 replaces 2 but leaves 4
                // unchanged.
                if(energyStageValue > Parent.entityLogic.Attribute.TeamCurCollectEnergyStage)
                {
                    Parent.entityLogic.Attribute.TeamCurCollectEnergyStage = energyStageValue;
                }

                // Called only when the energy was filled.
                Parent.entityLogic.CollectEnergyComp.SetBuffFullEnergy();
            }
            else
            {
                // Below the maximum the amount is simply added: 50 plus 20 gives 70.
                Parent.entityLogic.Attribute.TeamCurCollectEnergy = curCollectEnergy + energyValue;
            }
        }

        /// <summary>
        /// 移除增益
        /// </summary>
        public override void OnExit()
        {
        }

        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSBuff_RecoverCollectEnergy)
            {
                LSBuff_RecoverCollectEnergy otherT = other as LSBuff_RecoverCollectEnergy;
                // Copies both values and the array before the base state.
                this.energyValue = otherT.energyValue;
                this.energyStageValue = otherT.energyStageValue;
                if (otherT.strParms == null)
                {
                    this.strParms = null;
                }
                else
                {
                    // Reuses the array when the lengths match, then copies the elements.
                    if (this.strParms == null || this.strParms.Length != otherT.strParms.Length)
                        this.strParms = new string[otherT.strParms.Length];
                    this.strParms.Overwrite(otherT.strParms);
                }
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        /// <summary>
        /// Energy added on enter; taken from the first config entry.
        /// </summary>
        private int energyValue = 0;

        /// <summary>
        /// 能量抽取阶数
        /// </summary>
        private int energyStageValue = 0;

        string[] strParms = null;
    }
}
