/*
 * Runs the PvM copy layer of a battle. Active builds the copy's main state machine, an
 * over-condition tracker and the brother-switch logic, plugs each into the message pipe, and hooks
 * scene activation so the over-condition learns each new scene id. Each lockstep tick updates the
 * base logic first, then the state machine, then the over-condition.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    class LSPVMCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        public LSPvmCopyOverCondition copyOverCondition;
        private LSCopySwitchBortherLogic swithBrotherLogic;

        public LSPVMCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            base.Active(copyID);

            copyState = new LSPvmCopyMainState(game, (int)LSCopyStateType.CST_PVM, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSPvmCopyOverCondition(game, copyID, 1);
            PlugInMsgPipe(copyOverCondition);

            swithBrotherLogic = new LSCopySwitchBortherLogic(game);
            PlugInMsgPipe(swithBrotherLogic);

            // Subscribed only after copyOverCondition exists, because OnSceneActived dereferences
            // it without a null check; Deactive removes the same handler.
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
            copyOverCondition.ActiveScene(sceneID);
        }

        /// <summary>
        /// 当所有玩家加载战斗场景完成时调用
        /// </summary>
        public override void OnAllPlayerLoadFinish()
        {
            //摄像机刚体跟随
            if(game.Main_EntityWorld.EntitySelf != null)
                LSSingleton<CameraManager>.Instance.SetCameraTarget(game.Main_EntityWorld.EntitySelf.Visual.MainObj);
        }
    }
}
