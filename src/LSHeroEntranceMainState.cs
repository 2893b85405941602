using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Entrance state machine of a hero. A hero starts in PlayerEntrance (an LSEntityStateType id,
    /// as the player behaviour sends it there), enters a scene in HeroWaitEnter and
    /// HeroEnterFinish, plays a scripted exit in HeroWaitLeave when asked
    /// (INFORMATION_ENTRANCE_REQUEST) and waits in Ready; None is the empty state.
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
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.HeroWaitEnter, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.HeroEnterFinish, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.HeroWaitLeave, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.Ready, this));
            AddSubState(LSEntityEntranceStateFactory.CreateState(game, LSEntityEntranceStateType.None, this));
            base.OnStateInit();
            RegisterMsg<EntranceParam>((int)LSGameState.LSGameEngineTrigger.Trigger_SceneChange, OnSceneChange);
            RegisterMsg<EntranceParam>(LSEntityMsg.INFORMATION_ENTRANCE_REQUEST, OnEntranceRequest);
        }

        /// <summary>
        /// The hero leaves the scene as the entrance tells (a door's exit, AnimProcessEnterDoorNode*):
        /// HeroWaitLeave plays it and goes on to Ready.
        /// </summary>
        private void OnEntranceRequest(EntranceParam entrance)
        {
            GotoSubState((int)LSEntityEntranceStateType.HeroWaitLeave, entrance);
        }

        /// <summary>
        /// The scene logic has put the hero on the stage's entrance (LSPVMSceneLogic.RefreshPlayer):
        /// the hero plays the entrance (HeroWaitEnter) and, entered (HeroEnterFinish), tells the
        /// scene's ready state (DgMsgID.HeroEnterFinished with its player guid).
        /// </summary>
        private void OnSceneChange(EntranceParam entrance)
        {
            GotoSubState((int)LSEntityEntranceStateType.HeroWaitEnter, entrance);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
