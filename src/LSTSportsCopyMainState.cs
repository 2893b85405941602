/*
 * Drives a TSports copy through four sub-states built by LSCopyStateFactory: play, slow camera,
 * end showing and score. It starts in the play sub-state and moves on only when messages arrive.
 * The copy-scene-end message leads to slow camera, and the slow-camera-end message leads to end
 * showing. LSTSportsCopyState_EndShowing throws the end-showing-end message up when its sequence
 * finishes, which leads to scoring. The order of these handlers fixes the order of the end-of-copy
 * presentation.
 */
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 组队副本场景状态
    /// </summary>
    public class LSTSportsCopyMainState : LSState
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="game">游戏世界</param>
        /// <param name="stateid">状态枚举</param>
        /// <param name="parent">父状态</param>
        public LSTSportsCopyMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// 状态初始化
        /// </summary>
        protected override void OnStateInit()
        {
            base.OnStateInit();
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TSPORTS_NORMAL, this));//副本进行中
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));//慢镜头
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TSPORTS_ENDSHOWING, this));//胜利展示
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_TSPORTS_SCORE, this));//记分

            base.OnStateInit();

            // Runs after all four sub-states have been added, so the type it selects is already
            // registered with this state.
            SetSubState(LSCopyStateType.CST_TSPORTS_NORMAL); // 从刷新状态开始

            // The handler ignores both entity arguments, so any copy end leads to the slow camera
            // sub-state.
            RegisterMsg<LSEntity, LSEntity>(LSConstValue.MSG_LS_COPY_SCENE_END, OnGameOver);
            RegisterMsg(LSConstValue.MSG_LSSTATE_SLOWCAMERA_END, OnSlowCameraEnd);
            RegisterMsg(LSConstValue.MSG_LSSTATE_ENDSHOWING_END, OnEndShowingEnd);
        }


        /// <summary>
        /// 状态开始
        /// </summary>
        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

        }

        /// <summary>
        /// 状态结束
        /// </summary>
        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        /// <summary>
        /// 状态更新
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public void OnGameOver(LSEntity DeadTag = null, object args = null)
        {
            // GotoSubState switches away from the running sub-state. SetSubState is used only to
            // pick the starting one during init.
            GotoSubState(LSCopyStateType.CST_SLOWCAMERA);
        }

        public void OnSlowCameraEnd()
        {

            GotoSubState(LSCopyStateType.CST_TSPORTS_ENDSHOWING);
        }

        public void OnEndShowingEnd()
        {
            // Scoring is the last step; LSTSportsCopyState_Score ends the game when it begins.
            GotoSubState(LSCopyStateType.CST_TSPORTS_SCORE);
        }


        /// <summary>
        ///  状态覆盖
        /// </summary>
        /// <param name="other">被覆盖的状态</param>
        public override void Overwrite(LSState other)
        {
            // Returns at once when LSBase.HasOverwrite reports this state, which skips both the
            // base and the custom overwrite steps below.
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSTSportsCopyMainState)
            {
                LSTSportsCopyMainState o = other as LSTSportsCopyMainState;
            }

            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
