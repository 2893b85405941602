/*
 * Sets up and drives a single-player copy. Active builds the stand-alone copy state machine, a PvM
 * over-condition and the brother-switch logic, plugs all three into the message pipe and
 * subscribes to scene activation. Each lockstep update ticks the base, the state machine and the
 * over-condition. Once all players have loaded, the camera targets the local player's main object.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    internal class LSStandAloneCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSPvmCopyOverCondition copyOverCondition;
        private LSCopySwitchBortherLogic swithBrotherLogic;

        public LSStandAloneCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            base.Active(copyID);
            copyState = new LSStandAloneCopyMainState(game, 1, null);    //单机副本状态机
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSPvmCopyOverCondition(game, copyID, 1);    //单机副本完成
            PlugInMsgPipe(copyOverCondition);

            swithBrotherLogic = new LSCopySwitchBortherLogic(game);
            PlugInMsgPipe(swithBrotherLogic);

            game.GameDelegate.OnSceneActived += OnSceneActived;
        }

        public override void Deactive()
        {
            game.GameDelegate.OnSceneActived -= OnSceneActived;
        }

        public override void UpdateLockstep()
        {
            base.UpdateLockstep();
            if(copyState != null)
            {
                copyState.Update();
            }
            if(copyOverCondition != null)
            {
                copyOverCondition.UpdateLockstep();
            }
        }

        /// <summary>
        /// Subscribed only after copyOverCondition is set in Active, so it is non-null here.
        /// </summary>
        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
        }

        public override void OnAllPlayerLoadFinish()
        {
            // No camera target is set when there is no local player entity.
            if (game.Main_EntityWorld.EntitySelf != null)
            {
                LSSingleton<CameraManager>.Instance.SetCameraTarget(game.Main_EntityWorld.EntitySelf.Visual.MainObj);
            }
        }
    }
}
