/*
 * Runs a newbie copy. Active builds the LSNewbieCopyMainState tree and an LSPvmCopyOverCondition
 * for the given copy, plugs both into this logic's message pipe, and listens for scene activation
 * so the over-condition learns each new scene id. UpdateLockstep ticks both once per lockstep
 * frame, and Deactive removes the scene listener.
 */
using GameData;
namespace BattleLogic
{
    class LSNewbieCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSPvmCopyOverCondition copyOverCondition;

        public LSNewbieCopyLogic(LSGame game)
            : base(game)
        {

        }

        public override void Active(int copyID)
        {
            copyState = new LSNewbieCopyMainState(game, 1, null);
            copyState.Init();
            this.PlugInMsgPipe(copyState);

            copyOverCondition = new LSPvmCopyOverCondition(game, copyID, 1);
            this.PlugInMsgPipe(copyOverCondition);

            // This subscription is paired with the removal in Deactive. Active must run before any
            // scene activation reaches OnSceneActived, which uses copyOverCondition without a null
            // check.
            game.GameDelegate.OnSceneActived += this.OnSceneActived;
        }

        public override void Deactive()
        {
            game.GameDelegate.OnSceneActived -= this.OnSceneActived;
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

        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
        }
    }
}
