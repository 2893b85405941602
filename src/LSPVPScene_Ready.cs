/*
 * Runs the PvP pre-fight phase. On begin it resets the countdown, sets the camera, invokes
 * OnRefreshPlayerEnter and blocks input; LSPVPSceneLogic turns that call into the players' entry
 * command. The first HeroEnterFinished starts the countdown, and OnUpdate walks it down to the
 * normal state. Ending the state restores input and passes false to the countdown request.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSPVPScene_Ready : LSState
    {
        private enum ReadyState
        {
            hero_enter,
            countdown,
            finished,
        };

        /// <summary>
        /// Starts as finished, a value OnUpdate ignores, until OnStateBegin sets hero_enter.
        /// </summary>
        private ReadyState state = ReadyState.finished;
        /// <summary>
        /// Four seconds of frames, e.g. 120 if Config.FRAME_RATE were 30.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = 4 * Config.FRAME_RATE;
        private int elapseTime = 0;

        public LSPVPScene_Ready(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<System.Int64>((int)DgMsgID.HeroEnterFinished, OnHeroEnterFinished);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            LSLog.Log(LSLogTag.DgMsgID, "-----------LSPVPScene_Ready OnStateBegin");

            elapseTime = COUNT_DOWN_TIME;
            state = ReadyState.hero_enter;
            game.delegateStatic.InitCameraPos();
            if (game.GameDelegate.OnRefreshPlayerEnter != null)
            {
                game.GameDelegate.OnRefreshPlayerEnter();
            }
            game.EnableInputCommand = false;
            game.ResetKeyBoardKeyUp();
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

            if (state == ReadyState.countdown && elapseTime > 0)
            {
                elapseTime--;
                // The milestones are checked after the decrement. With 120 frames, the camera
                // follow starts at 60 left and the head UI at 30; at 0 the fight clock begins and
                // the state moves to PVP normal.
                if (elapseTime == 2 * COUNT_DOWN_TIME / 4)
                {
                    game.delegateStatic.OnCameraFollow(false, 8);
                }
                else if (elapseTime == COUNT_DOWN_TIME / 4)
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

                    this.GotoBrotherState((int)StateType.SST_PVP_NORMAL);
                }
            }
        }

        public void OnHeroEnterFinished(System.Int64 playerGuid)
        {
            // Only the first message after begin acts: the state stays countdown even after
            // reaching zero, so later messages are ignored until the next OnStateBegin.
            if (!(state == ReadyState.countdown))
            {
                state = ReadyState.countdown;
                game.delegateStatic.OnHideAllPanel();
                if (game.GameDelegate.OnReqStartFightCountDown != null)
                {
                    game.GameDelegate.OnReqStartFightCountDown(true);
                }
            }
        }

        /// <summary>
        /// Copies the phase and remaining countdown from another LSPVPScene_Ready before the base
        /// copy.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSPVPScene_Ready)
            {
                var otherState = other as LSPVPScene_Ready;
                this.state = otherState.state;
                this.elapseTime = otherState.elapseTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }
}
