/*
 * Sets up and drives the PvP copy. Active builds the PvP main state machine and an over-condition
 * object and plugs both into the message pipe. It also subscribes to scene activation, so each
 * activated scene ID reaches the over-condition. Only the state machine is ticked each lockstep
 * update, and Deactive just drops the subscription.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    internal class LSPVPCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSPvpCopyOverCondition copyOverCondition;

        public LSPVPCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            copyState = new LSPvpCopyMainState(game, 1, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSPvpCopyOverCondition(game, copyID);
            PlugInMsgPipe(copyOverCondition);

            game.GameDelegate.OnSceneActived += OnSceneActived;
        }

        public override void Deactive()
        {
            game.GameDelegate.OnSceneActived -= OnSceneActived;
        }

        public override void UpdateLockstep()
        {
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
