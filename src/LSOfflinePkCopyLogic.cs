/*
 * Offline PK copy logic. Active builds the copy's main state machine and the over condition and
 * plugs both into the message pipe. UpdateLockstep then steps the state machine each lockstep
 * frame.
 */
namespace BattleLogic
{
    /// <summary>
    /// 副本逻辑
    /// </summary>
    class LSOfflinePkCopyLogic : LSCopyLogic
    {
        /// <summary>
        /// 副本状态机
        /// </summary>
        private LSState copyState;

        private LSOfflinePkCopyOverCondition copyOverCondition;

        public LSOfflinePkCopyLogic(LSGame game)
            : base(game)
        {
        }
        public override void Active(int copyID)
        {
            copyState = new LSOfflinePkCopyMainState(game, 1, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            // OnSceneActived uses this object, so Active must run before any scene is activated.
            copyOverCondition = new LSOfflinePkCopyOverCondition(game, copyID);
            PlugInMsgPipe(copyOverCondition);
        }

        public override void Deactive()
        { 
        }

        public override void UpdateLockstep()
        {
            // copyState is null until Active has run, so updates before that do nothing.
            if (copyState != null)
            {
                copyState.Update();
            }
        }

        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
        }
    }
}
