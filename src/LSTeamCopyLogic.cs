/*
 * Runs a team copy. Active builds the team-copy root state, the team over-condition and a
 * brother-switch logic, plugs all three into the message pipe and hooks scene activation so the
 * over-condition tracks the active scene. Each lockstep frame ticks the base logic, the state and
 * the over-condition. The switch logic gets only messages. When all players finish loading, the
 * camera follows the local visual entity if there is one.
 */
namespace BattleLogic
{
    class LSTeamCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSTeamCopyOverCondition copyOverCondition;
        private LSCopySwitchBortherLogic swithBrotherLogic;

        public LSTeamCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            base.Active(copyID);
            // State ID 1 with no parent makes this the root state; it is initialized before it
            // joins the message pipe.
            copyState = new LSTeamCopyMainState(game, 1, null);
            copyState.Init();
            this.PlugInMsgPipe(copyState);

            copyOverCondition = new LSTeamCopyOverCondition(game, copyID, 1);
            this.PlugInMsgPipe(copyOverCondition);

            swithBrotherLogic = new LSCopySwitchBortherLogic(game);
            this.PlugInMsgPipe(swithBrotherLogic);

            game.GameDelegate.OnSceneActived += OnSceneActived;
        }

        public override void Deactive()
        {
            game.GameDelegate.OnSceneActived -= OnSceneActived;
        }

        public override void UpdateLockstep()
        {
            base.UpdateLockstep();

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
        /// Reads copyOverCondition directly, so it relies on Active having run; it is subscribed
        /// only between Active and Deactive.
        /// </summary>
        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
        }

        //开启战场
        public override void OnAllPlayerLoadFinish()
        {
            if (game.Visual_EntityWorld.EntitySelf != null)
            {
                // Only EntitySelf is null-checked; its Visual is used directly.
                var mainObj = game.Visual_EntityWorld.EntitySelf.Visual.MainObj;
                CameraManager.Instance.SetCameraTarget(mainObj);
            }
        }
    }
}
