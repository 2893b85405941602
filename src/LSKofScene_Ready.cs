/*
 * Opens a Kof match. On begin it raises the round counter, locks input and touch, and raises the
 * player-refresh event. The first MSG_SCENE_AUDIENCE_ENTER_FINISHED raises OnRoundReadyGo with the
 * round number and starts a three-second countdown. When the countdown ends, the state stops
 * camera follow, shows the fight UI and clock, and moves to the normal sub-state; input and touch
 * are re-enabled when the state ends.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSKofScene_Ready : LSState
    {
        private enum ReadyState
        {
            hero_enter,
            ready_go,
            finished
        }

        /// <summary>
        /// Starts as finished, so updates do nothing before OnStateBegin.
        /// </summary>
        private ReadyState state = ReadyState.finished;
        /// <summary>
        /// Length of the ready-go countdown in frames, for example 90 at a frame rate of 30.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = 3 * Config.FRAME_RATE;
        private int elapseTime = 0;

        public LSKofScene_Ready(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<long>((int)LSSceneMsgType.MSG_SCENE_AUDIENCE_ENTER_FINISHED, OnHeroEnterFinished);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            elapseTime = COUNT_DOWN_TIME;
            state = ReadyState.hero_enter;
            game.Main_EntityWorld.MatchFightRecord.KofRound++;
            game.delegateStatic.InitCameraPos();
            game.EnableInputCommand = false;
            game.delegateStatic.OnEnableTouch(false);

            // Raises the event that LSKofSceneLogic subscribes to, which enters every player into
            // the scene with AI off.
            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
            }

            game.ResetKeyBoardKeyUp();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            game.EnableInputCommand = true;
            game.delegateStatic.OnEnableTouch(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Nothing counts down during hero_enter; that wait ends only when the
            // entering-finished message arrives.
            if (state == ReadyState.ready_go && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    game.delegateStatic.OnCameraFollow(false, 8f);
                    if (game.GameDelegate.OnReqShowFightHeadUI != null)
                    {
                        game.GameDelegate.OnReqShowFightHeadUI();
                    }
                    if (game.GameDelegate.OnBeginFightClock != null)
                    {
                        game.GameDelegate.OnBeginFightClock();
                    }
                    game.delegateStatic.ShowFightControlUI();
                    GotoBrotherState((int)LSSceneStateType.SST_KOF_NORMAL);
                }
            }
        }

        public void OnHeroEnterFinished(long buddyId)
        {
            // Only the first finished message acts. Its buddy ID is ignored, so any entering
            // entity triggers ready-go.
            if (state != ReadyState.ready_go)
            {
                state = ReadyState.ready_go;
                game.delegateStatic.OnHideAllPanel();
                if ((game.GameDelegate as LSDelegate_Kof).OnRoundReadyGo != null)
                {
                    (game.GameDelegate as LSDelegate_Kof).OnRoundReadyGo(game.Main_EntityWorld.MatchFightRecord.KofRound);
                }
            }

        }

        /// <summary>
        /// Copies the phase and the remaining countdown from the other state, so a restored
        /// snapshot resumes in the middle of the countdown.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSKofScene_Ready)
            {
                LSKofScene_Ready o = other as LSKofScene_Ready;
                state = o.state;
                elapseTime = o.elapseTime;

            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
