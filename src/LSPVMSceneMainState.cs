/*
 * Top scene state for PvM: it owns two sub-states built by the scene state factory, the PvM ready
 * state and the normal state, and starts in the ready state.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSPVMSceneMainState : LSState
    {
        public LSPVMSceneMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        { 
        }

        protected override void OnStateInit()
        {
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PVM_READY, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NORMAL, this));
            base.OnStateInit();
            // The ready sub-state brings the heroes in (OnRefreshPlayerEnter) and goes on to normal.
            SetSubState((int)LSSceneStateType.SST_PVM_READY, null);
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
            // A state already overwritten is skipped; otherwise base data are copied first, then
            // Overwrite_Custom runs.
            if (HasOverwrite(this))
                return;

            if (other is LSPVMSceneMainState)
            {
                var sendInfo = other as LSPVMSceneMainState;

            }
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
