/*
 * Root state of stand-alone scene play. It builds ready, normal and idle sub-states through the
 * scene state factory and starts in idle. Begin, end and update defer to LSState, and Overwrite
 * copies another state only once, guarded by HasOverwrite.
 */
namespace BattleLogic
{
	/// <summary>
	/// 场次状态机
	/// </summary>
	public class LSStandAloneSceneMainState : LSState
    {
        public LSStandAloneSceneMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            // 准备
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PVM_READY, this));

            // 正常
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NORMAL, this));

            // 空闲
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_IDLE, this));

            // Sub-states are added before the base init runs; after it, the idle sub-state is
            // entered, so the scene waits in idle until something switches it.
            base.OnStateInit();

            // 进入正常状态
            SetSubState((int)LSSceneStateType.SST_IDLE);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

        public override void Overwrite(LSState other)
        {
            // Returns early if this state was already overwritten, so one copy never runs twice.
            if (HasOverwrite(this)) return;

            if(other is LSStandAloneSceneMainState)
            {
                LSStandAloneSceneMainState otherState = other as LSStandAloneSceneMainState;
            }

            base.Overwrite(other);
            Overwrite_Custom(other); //利用自身方法【重复开启】
        }
    }
}
