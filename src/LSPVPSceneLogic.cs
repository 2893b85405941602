/*
 * Runs the PvP scene. Active stores the scene IDs, builds the PvP scene state machine (ready, then
 * normal) and a scene AI behaviour from the current scene's tree. It also subscribes to the
 * delegate's OnRefreshPlayerEnter, which the ready states invoke. Each lockstep update ticks the
 * state machine and AI; Deactive unsubscribes and destroys the AI.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    internal class LSPVPSceneLogic : LSSceneLogic
    {
        private int curSceneID;
        private int lastSceneID;
        private LSState state;

        public LSPVPSceneLogic(LSGame game) : base(game)
        {
        }

        public override void Active(int lastSceneID, LSScene activeScene)
        {
            game.GameDelegate.OnRefreshPlayerEnter += OnRefreshPlayerEnter;
            this.lastSceneID = lastSceneID;
            this.curSceneID = activeScene.SceneID;

            state = new LSPVPSceneMainState(game, 1, null);
            PlugInMsgPipe(state);
            state.Init();

            // Without a current scene no AI behaviour is made, which is why the update and
            // Deactive null-check it.
            if (game.CurScene != null)
            {
                AISceneBehavior = new LSAISceneBehavior(game);
                AISceneBehavior.Init(game.CurScene.strBehaviorTree, game.CurScene.nTBparamId);
            }
        }

        public override void UpdateLockstep()
        {
            state.Update();
            if (AISceneBehavior != null)
                AISceneBehavior.UpdateLockstep();
        }

        public override void Deactive()
        {
            game.GameDelegate.OnRefreshPlayerEnter -= OnRefreshPlayerEnter;
            if(AISceneBehavior != null)
                AISceneBehavior.Destroy();
        }

        /// <summary>
        /// Rather than touching entities directly, builds a logic command and sends it as an
        /// OnLogicCommand message. Its callback receives the entity world to act on and is tagged
        /// for the next frame, e.g. 101 when the current frame is 100.
        /// </summary>
        private void OnRefreshPlayerEnter()
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = null;
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = (LSEntityWorld entityWorld, object[] args) =>
            {
                var players = entityWorld.EntityCollection.Player;
                // Camp of the local player in that world, used to colour other camps' names red
                // and its own white.
                int selfCamp = entityWorld.EntitySelf.Camp;
                for (int i = 0; i < players.Count; i++)
                { 
                    var player =  players[i];
                    if(player == null)
                        continue;

                    // Each non-null player enters with AI off and the pvp behaviour, and every one
                    // of its switch brothers is hidden, disabled and has AI turned off.
                    game.delegateStatic.ActiveEntityEnter(player, -1, false);
                    {
                        player.AISystem.SetEnableAI(false);
                        player.Director.SetBehavior("pvp");

                        {
                            if (selfCamp != player.Camp)
                            {
                                player.HudComp.SetNameColor(LColor.red);
                            }
                            else
                            {
                                player.HudComp.SetNameColor(LColor.white);
                            }
                        }

                        var brothers = player.SwitchBrother.GetBrothers();
                        foreach (var kv in brothers)
                        {
                            kv.Value.SetRender(false);
                            kv.Value.Enable = false;
                            kv.Value.AISystem.SetEnableAI(false);
                        }
                    }
                }
                // Name positions use the team manager's entity list rather than the player
                // collection; a null or empty list is skipped.
                var allPlayers = entityWorld.PlayerTeamManager.GetAllEntitys();
                if (allPlayers != null && allPlayers.Count > 0)
                {
                    for (int i = 0; i < allPlayers.Count; i++)
                    {
                        game.delegateStatic.SetPlayerNamePosInfo(allPlayers[i], eNamePosInfoType.Customize);
                    }
                }
                LSSingleton<CameraManager>.Instance.SetCameraSmoothStep();
            };
            game.ProcessGameMsg<LogicCommand>((int)DgMsgID.OnLogicCommand, cmd);

        }
    }
}
