/*
 * Runs the end of a Kof round as a chain of sub-states, messages and frame countdowns.
 * OnStateBegin enters the slow-camera sub-state, and its MSG_SLOW_END starts a KO or time-over
 * countdown, after which the end-showing sub-state runs. Its MSG_END_SHOWING_END then either moves
 * to the score brother state when the match is over, or closes the curtain and, after another
 * countdown, swaps players and sends READY_GO for the next round. The game delegate must be an
 * LSDelegate_Kof, because each lookup is dereferenced without a null check.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSKofCopyState_RoundOver : LSCopyState
    {
        private enum RoundOverState
        {
            none,
            slow_camera,
            ko_animtion,
            timeover_animation,
            endshowing,
            curtain_close,
            finished
        }

        /// <summary>
        /// Current phase of the round-over flow; in none or finished, OnUpdate does nothing.
        /// </summary>
        private RoundOverState state = RoundOverState.none;

        private readonly int TIME_CurtainClose = Config.FRAME_RATE;
        private readonly int TIME_TimeOver = 2 * Config.FRAME_RATE;
        private readonly int TIME_KO = 2 * Config.FRAME_RATE;
        private int elapseTime = 0;
        private sFightResult fightResult;

        public LSKofCopyState_RoundOver(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_SLOWCAMERA, this));
            AddSubState(LSCopyStateFactory.CreateState(game, LSCopyStateType.CST_KOF_ENDSHOWING, this));
            // These handlers drive the phase changes after each sub-state reports back.
            RegisterMsg((int)LSStateMsgType.MSG_SLOW_END, OnSlowCameraEnd);
            RegisterMsg((int)LSStateMsgType.MSG_END_SHOWING_END, OnEndShowingEnd);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            // parameter[0] must hold the round's sFightResult. If it has no winner, the state
            // stays at none and the round-over flow never starts.
            fightResult = (sFightResult)parameter[0];
            if (fightResult.winner == null)
            {
                LSLog.LogFilterError(LSLogTag.Copy, "KofRoundOver失败，fightResult is null");
                return;
            }


            state = RoundOverState.slow_camera;
            GotoSubState((int)LSCopyStateType.CST_SLOWCAMERA);

            // The 0.1 default is always replaced: 0.2 when the whole match is over, 0.3 between
            // rounds. On a time-over no flash is requested at all.
            float red_white_time = 0.1f;
            if (fightResult.allOver)
            {
                red_white_time = 0.2f;
            }
            else
            {
                red_white_time = 0.3f;

            }
            if (fightResult.reson != eResultReason.eResultReason_TimeOver)
            {
                LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
                if (d.OnRedWhiteShowing != null)
                {
                    d.OnRedWhiteShowing(red_white_time);
                }
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (state == RoundOverState.none || state == RoundOverState.finished)
                return;

            // Each countdown decrements only while it is positive and acts once, on the frame it
            // reaches zero. For example, at a frame rate of 30, TIME_KO gives 60 frames of KO
            // animation before end-showing starts.
            if (state == RoundOverState.ko_animtion && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    GotoSubState((int)LSCopyStateType.CST_KOF_ENDSHOWING);
                }
            }

            if (state == RoundOverState.timeover_animation && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    GotoSubState((int)LSCopyStateType.CST_KOF_ENDSHOWING);
                }
            }

            if (state == RoundOverState.curtain_close && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    OnCurtainFullScreen();
                }
            }
        }

        /// <summary>
        /// The fight's result reason picks the animation: a time-over gets its own, and every other
        /// reason plays the KO animation. Both use a countdown of two seconds' worth of frames.
        /// </summary>
        public void OnSlowCameraEnd()
        {
            LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
            if (fightResult.reson == eResultReason.eResultReason_TimeOver)
            {
                state = RoundOverState.timeover_animation;
                elapseTime = TIME_TimeOver;
                if (d.OnAnimation_TimeIsOver != null)
                {
                    d.OnAnimation_TimeIsOver();
                }
            }
            else
            {
                state = RoundOverState.ko_animtion;
                elapseTime = TIME_KO;
                if (d.OnAnimation_KO != null)
                {
                    d.OnAnimation_KO();
                }

            }
        }

        /// <summary>
        /// A finished match goes straight to scoring. Otherwise the curtain covers the screen for
        /// one second's worth of frames before OnCurtainFullScreen runs.
        /// </summary>
        public void OnEndShowingEnd()
        {
            if (fightResult.allOver)
            {
                state = RoundOverState.finished;
                GotoBrotherState((int)LSCopyStateType.CST_SCORE);
            }
            else
            {
                state = RoundOverState.curtain_close;
                elapseTime = TIME_CurtainClose;
                LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
                if (d.OnCurtainCoverUp != null)
                {
                    d.OnCurtainCoverUp();
                }
            }
        }

        /// <summary>
        /// Runs once the curtain fully covers the screen. The head UI is hidden and players are
        /// swapped while out of view, and then READY_GO is sent, which LSKofSceneMainState handles
        /// by entering its round-ready sub-state.
        /// </summary>
        private void OnCurtainFullScreen()
        {
            state = RoundOverState.finished;
            LSDelegate_Kof d = game.GameDelegate as LSDelegate_Kof;
            if (d.OnReqHideFightHeadUI != null)
            {
                d.OnReqHideFightHeadUI();
            }
            if (d.OnChangePlayerEntity != null)
            {
                d.OnChangePlayerEntity();
            }
            game.ProcessGameMsg(null, (int)LSMsgType.MSG_TYPE_READY_GO);
        }
    }
}
