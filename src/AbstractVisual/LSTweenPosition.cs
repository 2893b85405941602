using BattleLogic;

namespace AbstractVisual
{
    /// <summary>
    /// 位置动画缓动，对表现对象 设置持续在3D世界中的位置变化
    /// 通用是是 相对自身位置偏移， 也可以做相对上次技能结束后的 3D世界中的位置变化
    /// </summary>
    public class LSTweenPosition : LSVisualComponent
    {
        # region 接口
        /// <summary> 初始化 </summary>
        /// <param name="game">引擎的指针，同时解决和其它引擎和通信</param>
        /// <param name="obj"> 主体对象 </param>
        public override void Init(LSGame game, object obj)
        {

            // Only the base initialisation runs; the position tween itself is left entirely to an
            // override.
            base.Init(game, obj);
        }

        /// <summary> 组装初始化 </summary>
        /// <param name="obj"> 主体对象 </param>
        public override void InitOnGetFromPool(object obj)
        {
        }

        /// <summary>回收组装</summary>
        public override void ResetOnRecycleByPool()
        {

        }

        /// <summary>逻辑帧刷新</summary>
        public override void Update()
        {
        }
        /// <summary>
        /// Base Destroy is still called so component teardown in the base class keeps happening.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
           
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// World attach, detach and enable are no-ops here even though the region is labelled
        /// private; the methods are public overrides.
        /// </summary>
        public override void AttachToWorld()
        {
        }

        public override void OnEnable(bool bEnable)
        {
        }
        public override void DetachFromWorld()
        {
        }

        #endregion

    }

}
