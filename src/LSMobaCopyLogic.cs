/*
 * Runs the Moba copy for one match. Active builds the main state and the end condition, plugs both
 * into the message pipe, and subscribes to game-over and scene-activation events. Each lockstep
 * update advances the state first and then checks the end condition. Deactive removes both
 * subscriptions.
 */
namespace BattleLogic
{
    class LSMobaCopyLogic : LSCopyLogic
    {
        LSState copyState;
        LSMobaCopyOverCondition copyOverCondition;

        public LSMobaCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            // The main state is created with ID 1 and no parent, and is initialised before it is
            // plugged into the pipe.
            copyState = new LSMobaCopyMainState(game, 1, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSMobaCopyOverCondition(game, copyID, myTeamCamp);
            PlugInMsgPipe(copyOverCondition);
            game.GameDelegate.OnGameOver += new LSGameDelegate.Delegate_GameOver(OnGameOver);

            game.GameDelegate.OnSceneActived += OnSceneActived;
        }

        public override void Deactive()
        {
            game.GameDelegate.OnSceneActived -= OnSceneActived;

            // A new delegate wrapping the same method and target compares equal, so this removes
            // the handler added in Active.
            game.GameDelegate.OnGameOver -= new LSGameDelegate.Delegate_GameOver(OnGameOver);
        }

        public override void UpdateLockstep()
        {
            if (copyState != null)
            {
                copyState.Update();
            }

            if (copyOverCondition != null)
            {
                copyOverCondition.UpdateLockstep();
            }
        }
        /// <summary>
        /// Passes the activated scene ID to the end condition, so it needs Active to have run
        /// first.
        /// </summary>
        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
        }
        private void OnGameOver(LSGame.GameOverResult result)
        {

        }
    }
}
