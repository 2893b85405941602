/*
 * Runs the opening sequence of a MOBA match as the first sub-state of LSMobaSceneMainState. It
 * blocks player input and asks for players to be placed, then waits for the
 * FM_REFRESH_PLAYERS_COMPLETE message. After that it counts down COUNT_DOWN_TIME lockstep frames:
 * the fight head and control UI are requested partway through, and at zero the time clock starts
 * and control passes to the normal sibling state. Leaving the state restores input and stops the
 * countdown display, and Overwrite copies the phase and remaining frames from another instance.
 */
using System.Collections.Generic;
using GameData;
using libLockstep;

namespace BattleLogic
{
    public class LSMobaScene_Ready : LSState
    {
        /// <summary>
        /// Phases advance in declaration order: hero_enter on begin, wait_countdown after the
        /// players-complete message, and countdown on the next update. finished is only the initial
        /// value, and it keeps OnUpdate idle until OnStateBegin runs.
        /// </summary>
        private enum ReadyState
        {
            hero_enter,    //英雄登场表现
            wait_countdown, //等待其他玩家入场完毕
            countdown,      //快速倒计时，显示GO之后，再正常倒计时
            finished,      //等待结束
        }

        private ReadyState state = ReadyState.finished;
        /// <summary>
        /// Counted in lockstep frames, this is three seconds at Config.FRAME_RATE; with a rate of
        /// 10 it would be 30 frames.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = 3 * Config.FRAME_RATE;
        private int elapseTime = 0;

        public LSMobaScene_Ready(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            this.RegisterMsg<long>(FrameMsgType.FM_REFRESH_PLAYERS_COMPLETE, this.OnHeroEnterFinished);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The countdown is reloaded on every entry, so re-entering the state replays the full
            // three seconds.
            elapseTime = COUNT_DOWN_TIME;
            state = ReadyState.hero_enter;

            // Asks the presentation side to place the players; the state then waits in hero_enter
            // until OnHeroEnterFinished runs.
            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
            }

            //禁止玩家输入
            game.EnableInputCommand = false;
            game.ResetKeyBoardKeyUp();

        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Undoes the input block set in OnStateBegin.
            game.EnableInputCommand = true;

            //停止倒计时
            if (game.GameDelegate.OnReqStartFightCountDown != null)
            {
                game.GameDelegate.OnReqStartFightCountDown(false);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // This runs on the first update after OnHeroEnterFinished. Because the countdown check
            // below follows in the same call, the first countdown frame is used up at once.
            if (state == ReadyState.wait_countdown)
            {
                state = ReadyState.countdown;
                //开始倒计时
                if (game.GameDelegate.OnReqStartFightCountDown != null)
                {
                    game.GameDelegate.OnReqStartFightCountDown(true);
                }
            }

            if (state == ReadyState.countdown && elapseTime > 0)
            {
                --elapseTime;
                // elapseTime starts at 3 * FRAME_RATE and is decremented before this test, so the
                // UI request fires after FRAME_RATE countdown frames and the state change after 3
                // * FRAME_RATE. With a rate of 10, the UI request fires at 20 (the 10th frame) and
                // the switch at 0 (the 30th). The else keeps the two from landing on the same
                // frame.
                if (elapseTime == 2 * Config.FRAME_RATE)
                {
                    LSDelegate_Moba delegateMoba = game.GameDelegate as LSDelegate_Moba;
                    if (delegateMoba.OnReqShowFightHeadUI != null)
                    {
                        delegateMoba.OnReqShowFightHeadUI();
                    }
                    if (game.GameDelegate.OnReqShowFightContrlUI != null)
                    {
                        game.GameDelegate.OnReqShowFightContrlUI();
                    }
                }
                else if (elapseTime == 0)
                {
                    //开始ai,游戏状态开始
                    game.delegateStatic.BeginTimeClock();
                    GotoBrotherState((int)LSSceneStateType.SST_MOBA_NORMAL);


                }
            }

        }

        public void OnHeroEnterFinished(long playerGuid)
        {
            // Only the first completion message received during hero_enter moves the phase on;
            // messages that arrive earlier or later have no effect.
            if (state == ReadyState.hero_enter)
            {
                state = ReadyState.wait_countdown;

                // Once the players are ready, every panel except the loading panel named here is
                // hidden.
                game.delegateStatic.OnHideAllPanelExcept(new List<string>()
                {
                    "UIMobaLoadingPanelCtrl"
                });
            }
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            LSMobaScene_Ready otherState = null;
            if (other is LSMobaScene_Ready)
            {
                otherState = (other as LSMobaScene_Ready);
                // Copying the phase and the remaining frames lets this instance resume the
                // countdown exactly where the other one was.
                state = otherState.state;
                elapseTime = otherState.elapseTime;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
