/*
 * Runs the Kof scene. Active records the scene IDs, subscribes to the delegate's player-refresh
 * event, and builds and initialises the scene main state plus, when a current scene exists, an AI
 * scene behaviour. UpdateLockstep ticks both, and Deactive unsubscribes and destroys the AI
 * behaviour. The refresh event brings each player into the scene with AI off and its brothers
 * hidden.
 */
using System.Collections.Generic;

namespace BattleLogic
{
    class LSKofSceneLogic : LSSceneLogic
    {
        int curSceneID;
        int lastSceneID;
        LSState state;
        public LSKofSceneLogic(LSGame game)
            : base(game)
        {
        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
            this.lastSceneID = lastSceneID;
            curSceneID = activeScene.SceneID;

            state = new LSKofSceneMainState(game, 1, null);
            PlugInMsgPipe(state);
            state.Init();

            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
        }

    
        /// <summary>
        /// Active must run first, because state is only created there.
        /// </summary>
        public override void UpdateLockstep()
        {
            state.Update();
            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();
        }

        public override void Deactive()
        {
            // Unsubscribing here keeps later refresh events from reaching this deactivated logic.
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            if (AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        private void OnRefreshPlayerEnter()
        {
            RefreshPlayer();
        }

        /// <summary>
        /// Null player slots are skipped. Each player is entered with AI disabled, and every
        /// brother it can switch to is hidden with AI disabled too.
        /// </summary>
        private void RefreshPlayer()
        {
            List<LSEntity> selflist = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < selflist.Count; i++)
            {
                LSEntity single = selflist[i];
                if (null == single)
                {
                    continue;
                }
                game.delegateStatic.ActiveEntityEnter(single);
                single.AISystem.SetEnableAI(false);
                Dictionary<int, LSEntity> heroLst = single.SwitchBrother.GetBrothers();
                foreach (var val in heroLst)
                {
                    val.Value.SetRender(false);
                    val.Value.AISystem.SetEnableAI(false);
                }
            }

            LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
        }
    }
}
