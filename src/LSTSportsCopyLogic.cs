/*
 * Copy-level logic for this mode. Activation builds and initializes a top state and a PvP
 * copy-over condition, and plugs both into the message pipe. It also subscribes to scene
 * activation so the condition learns each new scene ID. Each lockstep tick then advances the
 * state.
 */
using GameData;
using System;

namespace BattleLogic
{
    internal class LSTSportsCopyLogic : LSCopyLogic
    {
        private LSState copyState;

        private LSPvpCopyOverCondition copyOverCondition;

        public LSTSportsCopyLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int copyID)
        {
            this.copyState = new LSTSportsCopyMainState(this.game, 1, null);
            this.copyState.Init();
            this.PlugInMsgPipe(this.copyState);
            this.copyOverCondition = new LSPvpCopyOverCondition(this.game, copyID);
            this.PlugInMsgPipe(this.copyOverCondition);
            this.game.GameDelegate.OnSceneActived += new Action<int, LSScene>(this.OnSceneActived);
        }

        public override void Deactive()
        {
            // A fresh delegate removes the handler added in Active, because delegates for the same
            // instance and method compare equal.
            this.game.GameDelegate.OnSceneActived -= new Action<int, LSScene>(this.OnSceneActived);
        }

        public override void UpdateLockstep()
        {
            if (this.copyState != null)
            {
                this.copyState.Update();
            }
        }

        public void OnSceneActived(int sceneID, LSScene activeScene)
        {
            this.copyOverCondition.ActiveScene(sceneID);
        }
    }
}
