/*
 * Drives the Kof copy. Active builds and initialises a main state and an end condition and plugs
 * both into the message pipe. UpdateLockstep ticks the state each lockstep frame, and
 * OnSceneActived forwards scene activation to the end condition.
 */
namespace BattleLogic
{
    class LSKofCopyLogic : LSCopyLogic
    {
        LSState copyState;

        private LSKofCopyOverCondition copyOverCondition;

        public LSKofCopyLogic(LSGame game)
            :base(game)
        {

        }

        public override void Active(int copyID)
        {
            copyState = new LSKofCopyMainState(game, 1, null);
            copyState.Init();
            PlugInMsgPipe(copyState);

            copyOverCondition = new LSKofCopyOverCondition(game, copyID);
            PlugInMsgPipe(copyOverCondition);
        }

        public override void Deactive()
        {
        }

        public override void UpdateLockstep()
        {
            if (copyState != null)
            {
                copyState.Update();
            }
        }

        /// <summary>
        /// Active must run first, because copyOverCondition is only created there.
        /// </summary>
        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            copyOverCondition.ActiveScene(sceneID);
       }
    }
}
