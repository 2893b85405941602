/*
 * Sets up a mount's behavior by creating an LSVehicleMainState, registering it as the Main state,
 * initialising it and plugging it into the message pipe, in that order. Pool reuse, recycling and
 * Overwrite add nothing beyond the base class.
 */
using UnityEngine;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// 座骑表现
    /// </summary>
    [Snapshot]
    public class LSVehicleBehavior:LSBehavior
    {
        public LSVehicleBehavior():base()
        {
        }
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            // 初始化主状态机
            LSState rStateMain = new LSVehicleMainState(game, 0, null, this);
            // The state is registered before Init is called and before it joins the message pipe;
            // LSRuderBehavior sets up its main state in the same order.
            base.AddEntityState(LSStateType.Main, rStateMain);
            rStateMain.Init();
            PlugInMsgPipe(rStateMain);
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        /// <param name="param">Parameter.</param>
        public override void InitOnGetFromPool(object param)
        {
            base.InitOnGetFromPool(param);
        }
        /// <summary>
        /// 重置
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            base.ResetOnRecycleByPool();
        }
        /// <summary>
		/// 继承覆盖函数
		/// </summary>
		/// <param name="other">Other.</param>
		public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this))
                return;
            LSVehicleBehavior otherZ = other as LSVehicleBehavior;
            if (otherZ != null)
            {
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
