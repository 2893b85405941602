namespace BattleLogic
{
    /// <summary>
    /// The stand-alone scene's idle state (SST_IDLE), which its main state starts in: the scene
    /// is loaded and nothing has begun. On its first update it goes on to the ready state, which
    /// brings the heroes in and goes on to the normal state.
    /// </summary>
    public class LSStandAloneScene_Idle : LSState
    {
        public LSStandAloneScene_Idle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            GotoBrotherState((int)LSSceneStateType.SST_PVM_READY);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
