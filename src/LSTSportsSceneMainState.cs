/*
 * Top scene state for this mode. It owns two sub-states created through the scene state factory, a
 * ready phase and a normal phase, and starts in the ready phase.
 */
namespace BattleLogic
{
    public class LSTSportsSceneMainState : LSState
    {
        public LSTSportsSceneMainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_TSPORTS_READY, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_TSPORTS_NORMAL, this));
            base.OnStateInit();
            SetSubState((int)LSSceneStateType.SST_TSPORTS_READY, null);
        }

        protected override void OnStateBegin(params object[] parameter)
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
            // Returns early when HasOverwrite reports this state as already handled; otherwise the
            // base state and the custom data are overwritten from other. This class adds no
            // fields, so nothing more is copied.
            if (HasOverwrite(this)) return;
            LSTSportsSceneMainState t1 = other as LSTSportsSceneMainState;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
