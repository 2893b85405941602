/*
 * Ready phase before a fight. On entry it resets the camera, raises the refresh-player-enter
 * event, blocks input and resets key-ups, then waits. Message 19 (hero enter finished) starts a
 * countdown of COUNT_DOWN_TIME frames, during which camera follow, the head UI and the fight clock
 * are triggered before the state moves to the normal phase. Leaving re-enables input and signals
 * the countdown off.
 */
using AbstractVisual;
using GameData;
using libLockstep;

namespace BattleLogic
{
    public class LSTSportsScene_Ready : LSState
    {
        private enum ReadyState
        {
            hero_enter = 0,
            countdown,
            finished,
        }

        /// <summary>
        /// Starts as finished so updates do nothing until OnStateBegin sets hero_enter; the timer
        /// only runs in countdown.
        /// </summary>
        private ReadyState state = ReadyState.finished;
        /// <summary>
        /// Five seconds of lockstep frames, for example 75 frames if Config.FRAME_RATE were 15.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = 5 * Config.FRAME_RATE;
        private int elapseTime = 0;

        public LSTSportsScene_Ready(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<long>(19, OnHeroEnterFinished);
        }

        protected override void OnStateBegin(params object[] parameter)
        {
            base.OnStateBegin(parameter);
            elapseTime = COUNT_DOWN_TIME;
            state = ReadyState.hero_enter;
            game.delegateStatic.InitCameraPos();
            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
            }
            game.EnableInputCommand = false;
            game.ResetKeyBoardKeyUp();
            // If a score push is already pending, the countdown is skipped and the normal phase
            // takes over directly.
            if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
            {
                GotoBrotherState((int)LSSceneStateType.SST_TSPORTS_NORMAL);
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            game.EnableInputCommand = true;
            if (game.GameDelegate.OnReqStartFightCountDown != null)
            {
                game.GameDelegate.OnReqStartFightCountDown(false);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Each update subtracts one frame. With COUNT_DOWN_TIME at 75, camera follow starts at
            // 30 frames left, the head UI appears at 15, and at 0 the fight clock starts and the
            // state moves to normal.
            if (state == ReadyState.countdown && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 2 * COUNT_DOWN_TIME / 5)
                {
                    game.delegateStatic.OnCameraFollow(false, 8f);
                }
                else if (elapseTime == COUNT_DOWN_TIME / 5)
                {
                    if (game.GameDelegate.OnReqShowFightHeadUI != null)
                    {
                        game.GameDelegate.OnReqShowFightHeadUI();
                    }
                }
                else if (elapseTime == 0)
                {
                    if (game.GameDelegate.OnBeginFightClock != null)
                    {
                        game.GameDelegate.OnBeginFightClock();
                    }
                    GotoBrotherState((int)LSSceneStateType.SST_TSPORTS_NORMAL);
                }
            }
        }

        public void OnHeroEnterFinished(long playerGuid)
        {
            // Repeated enter messages are ignored once counting has started, so the timer is not
            // restarted.
            if (state == ReadyState.countdown) return;
            state = ReadyState.countdown;
            game.delegateStatic.OnHideAllPanel();
            if (game.GameDelegate.OnReqStartFightCountDown != null)
            {
                game.GameDelegate.OnReqStartFightCountDown(true);
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            LSTSportsScene_Ready t1 = other as LSTSportsScene_Ready;
            // Copies the phase and the remaining frames from another ready state, so a restored
            // state resumes the countdown where that one was.
            if (t1 != null)
            {
                state = t1.state;
                elapseTime = t1.elapseTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
