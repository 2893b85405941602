/*
 * Top state of a team copy scene, built by LSTeamSceneLogic and updated on each logic frame. It
 * holds a ready sub-state and a play sub-state from LSSceneStateFactory and starts in ready.
 * LSTeamScene_Ready moves to play by going to its brother state once the hero entrance and any
 * countdown are done. It registers no messages of its own.
 */
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 组队副本场景状态
    /// </summary>
    public class LSTeamSceneMainState : LSState
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="game">游戏世界</param>
        /// <param name="stateid">状态枚举</param>
        /// <param name="parent">父状态</param>
        public LSTeamSceneMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// 状态初始化
        /// </summary>
        protected override void OnStateInit()
        {
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_TEAM_READY, this));//副本准备
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_TEAM_NORMAL, this));//副本进行中

            base.OnStateInit();
            // Set after base.OnStateInit, which runs after both AddSubState calls, so the ready
            // sub-state exists when it is chosen.
            this.SetSubState(LSSceneStateType.SST_TEAM_READY); // 从刷新状态开始
        }
        /// <summary>
        /// 状态开始
        /// </summary>
        /// <param name="parameter">参数</param>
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

        /// <summary>
        ///  状态覆盖
        /// </summary>
        /// <param name="other">被覆盖的状态</param>
        public override void Overwrite(LSState other)
        {
            // Returns early when LSBase.HasOverwrite reports this state. Otherwise it copies base
            // data and then runs the custom overwrite hook.
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSTeamSceneMainState)
            {
                LSTeamSceneMainState o = other as LSTeamSceneMainState;
            }

            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
