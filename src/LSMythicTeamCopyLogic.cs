/*
 * Runs a mythic team copy. Active builds a team-copy root state and a mythic over-condition, plugs
 * both into the message pipe, and hooks scene activation so the over-condition learns each newly
 * active scene. Each lockstep frame ticks the base logic, then the state, then the over-condition.
 * Deactive only unhooks the scene event.
 */
using UnityEngine;

namespace BattleLogic
{
    class LSMythicTeamCopyLogic : LSCopyLogic
    {
        private LSState copyState;
        private LSMythicTeamCopyOverCondition copyOverCondition;

        public LSMythicTeamCopyLogic(LSGame game) : base(game)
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

            copyOverCondition = new LSMythicTeamCopyOverCondition(game, copyID, 1);
            this.PlugInMsgPipe(copyOverCondition);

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
            // Camera setup goes through the game's own self-camera check on the visual world, not
            // through CameraManager as in the plain team copy.
            game.CheckSelfCamera(game.Visual_EntityWorld, false, 0f);
        }
    }
}
