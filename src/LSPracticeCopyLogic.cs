/*
 * Drives a practice copy. Activation builds three parts: a main copy state, a PvM copy-over
 * condition and a brother-switch logic. It plugs each one into the message pipe and subscribes to
 * scene activation, so the over condition learns each newly active scene id. Each lockstep tick
 * runs the base tick, then the state, then the over condition, and Deactive only drops the scene
 * subscription.
 */
using GameData;

namespace BattleLogic
{
    class LSPracticeCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSPvmCopyOverCondition copyOverCondition;
        private LSCopySwitchBortherLogic swithBrotherLogic;

        public LSPracticeCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            base.Active(copyID);
            copyState = new LSPracticeCopyMainState(game, 1, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSPvmCopyOverCondition(game, copyID, 1);
            PlugInMsgPipe(copyOverCondition);

            swithBrotherLogic = new LSCopySwitchBortherLogic(game);
            PlugInMsgPipe(swithBrotherLogic);

            // Deactive removes this handler again; the handler uses copyOverCondition, which is
            // set just above.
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

        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            this.copyOverCondition.ActiveScene(sceneID);
        }

        public override void OnAllPlayerLoadFinish()
        {
            // The camera only gets a target when a local entity exists.
            if (game.Main_EntityWorld.EntitySelf != null)
            {
                LSSingleton<CameraManager>.Instance.SetCameraTarget(game.Main_EntityWorld.EntitySelf.Visual.MainObj);
            }
        }
    }
}
