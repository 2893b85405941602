using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Entrance state machine of a hero. A hero starts in PlayerEntrance (an LSEntityStateType id,
    /// as the player behaviour sends it there), plays a scripted entrance in HeroWaitLeave and
    /// then waits in Ready; None is the empty state.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSHeroEntranceMainState : LSEntityEntranceState
    {
        public LSHeroEntranceMainState()
            : base()
        {
        }

        public LSHeroEntranceMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSHeroEntranceMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
            AddSubState(new LSEntityEntranceState(game, (int)LSEntityStateType.PlayerEntrance, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.HeroWaitLeave, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Ready, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.None, this));
            base.OnStateInit();
            RegisterMsg<EntranceParam>((int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange, OnSceneChange);
        }

        /// <summary>
        /// The scene logic has put the hero on the stage's entrance (LSPVMSceneLogic.RefreshPlayer):
        /// the hero has no scripted walk-in, so it is ready at once and tells the scene's ready
        /// state that it has entered (DgMsgID.HeroEnterFinished with its player guid). A team copy holds the hero
        /// in EST_PVM_WAIT while it enters (LSTeamSceneLogic.OnRefreshPlayerEnter); entered, it stands in Idle.
        /// </summary>
        private void OnSceneChange(EntranceParam entrance)
        {
            GotoSubState((int)LSEntityEntranceStateType.Ready);
            if (Parent.Behavior.StateMain.GetCurrentChildStateID() == LSEntityStateType.EST_PVM_WAIT)
                Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.Idle);
            game.ProcessGameMsg<long>(Parent.EntityWorld, (int)DgMsgID.HeroEnterFinished, Parent.PlayerGUID);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
