/*
 * Changes the owner's horizontal velocity ratio while the buff is active, using one integer
 * parameter. The entry is keyed by the buff ID so that OnExit can clear exactly that entry.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 使LSEntity减速或加速
    /// </summary>
    [Snapshot]
    public class LSBuff_ChangeSpeed : LSBuffComponent
    {
        private int value = 0;
        public override void OnInit(LSGame game, string[] param)
        {
            base.OnInit(game, param);
            if (param != null)
            {
                value = int.Parse(param[0]);
            }
            else
            {
                throw new System.Exception(string.Format("buffid:{0} AttributeEff字段配置错误", Parent.buffId));
            }
        }

        public override void OnEnter()
        {
            // The ratio passed is (100 - value) * 10: value 30 gives 700 and value -20 gives 1200,
            // so positive values lower the ratio and negative ones raise it.
            EntityLogic.Transform.ModifyTransVelXRatio(Parent.buffId, (100 - value) * 10);
        }

        public override void OnExit()
        {
            // Cleared under the same buff ID that OnEnter used.
            EntityLogic.Transform.ClearTransVelXRatio(Parent.buffId);
        }

        /// <summary>
        /// 继承覆盖函数
        /// </summary>
        /// <param name="other">Other.</param>
        public override void Overwrite(LSBase_Entity other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSBuff_ChangeSpeed otherZ = other as LSBuff_ChangeSpeed;
            if (otherZ != null)
            {
                this.value = otherZ.value;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
