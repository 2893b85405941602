/*
 * Scene logic for an offline PK scene. Active hooks RefreshPlayer to the OnRefreshPlayerEnter
 * callback and builds the scene main state machine, plus the AI scene behaviour when a current
 * scene exists. UpdateLockstep steps both, and Deactive unhooks the callback and destroys the
 * behaviour. RefreshPlayer runs when the ready state raises that callback.
 */
using System.Collections.Generic;
using libLockstep;
using GameData;

namespace BattleLogic
{
    class LSOfflinePkSceneLogic : LSSceneLogic
    {
        private int curSceneID;
        private int lastSceneID;
        LSState state;

        public LSOfflinePkSceneLogic(LSGame game)
            : base(game)
        {
        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            game.GameDelegate.OnRefreshPlayerEnter += new System.Action(OnRefreshPlayerEnter);
            game.GameModel.ENABLE_SWOPBUDDY = false;
            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;

            state = new LSOfflinePkSceneMainState(game, 1, null);
            PlugInMsgPipe(state);
            state.Init();

            if (null != game.CurScene)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
        }


        public override void UpdateLockstep()
        {
            // Requires Active first, since state is only created there.
            state.Update();

            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();
        }

        public override void Deactive()
        {
            // A new delegate over the same method compares equal, so this removes the handler
            // added in Active.
            game.GameDelegate.OnRefreshPlayerEnter -= new System.Action(OnRefreshPlayerEnter);

            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        private void OnRefreshPlayerEnter()
        {
            RefreshPlayer();
        }

        #region 刷新player

        private void RefreshPlayer()
        {
            List<LSEntity> playerList = game.Main_EntityWorld.EntityCollection.Player;
            int tempPlayCamp = -1;
            int index = 1;
            for (int i = 0; i < playerList.Count; i++)
            {
                LSEntity entity = playerList[i];
                if(null == entity)
                {
                    continue;
                }
                // Numbering restarts at 1 whenever the camp differs from the previous non-null
                // player. Camps 1,1,2,1 give indices 1,2,1,1, so indices are unique per camp only
                // when a camp's players are adjacent.
                if (entity.Camp != tempPlayCamp)
                {
                    tempPlayCamp = entity.Camp;
                    index = 1;
                }
                NamePositionInfo namePos22 = game.CurScene.GetNamePositionInfo((eCampKind)entity.Camp, index);
                game.delegateStatic.ActiveEntityEnter(playerList[i], index++, true);
                // AI is turned off for each entering player, and its name position is set to
                // NPI_WAIT.
                entity.AISystem.SetEnableAI(false);
                game.delegateStatic.SetPlayerNamePosInfo(playerList[i], eNamePosInfoType.NPI_WAIT);
            }

            LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
        }
        #endregion
    }
}
