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
        /// state that it has entered (DgMsgID.HeroEnterFinished with its buddy id, as a direct entry
        /// tells it, LSDelegateStatic.ActiveEntityEnter; the kof round ready waits for its replacer's).
        /// </summary>
        private void OnSceneChange(EntranceParam entrance)
        {
            GotoSubState((int)LSEntityEntranceStateType.Ready);
            game.ProcessGameMsg<long>(Parent.EntityWorld, (int)DgMsgID.HeroEnterFinished, Parent.BuddyID);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
