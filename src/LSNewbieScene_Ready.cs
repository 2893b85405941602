/*
 * Newbie stage ready step: players enter, an optional countdown runs, then the state moves to the
 * normal scene state. status advances through none, hero_enter, waitHeroEnter, countdown and
 * finished, driven by OnUpdate and by the player-enter-finished message. Every OnUpdate transition
 * is gated by enableSwitchStatus, which a running plot turns off. AI is off, and input may be off,
 * while the state is active, and OnStateEnd restores both.
 */
using libLockstep;
using GameData;

namespace BattleLogic
{
    public class LSNewbieScene_Ready : LSState
    {
        private enum ReadyStatus
        {
            none = 0,
            hero_enter = 1,
            waitHeroEnter = 2,
            countdown = 3,
            finished = 4,
        }

        private ReadyStatus status = ReadyStatus.none;
        /// <summary>
        /// A rate of 30 gives 90 frames.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = (3 * Config.FRAME_RATE);     //倒计时总时间
        private int elapseTime = 0; //倒计时时间
        private int copy_name_time = 0;
        private bool enableSwitchStatus = true;
        private bool needReadyUI = false;

        public LSNewbieScene_Ready(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();

            RegisterMsg<long>(MsgIDSpace.LSMSG_RefreshPlayerEnterFinished, OnHeroEnterFinished);
            RegisterMsg<bool>(MsgIDSpace.LSMSG_FightPlotBegin, OnScenarioActive);
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);
            game.CurScene.SceneVisual.PlaySceneBGM();
            this.elapseTime = COUNT_DOWN_TIME;
            this.enableSwitchStatus = true;
            // Read once per entry; it decides both whether a countdown runs and whether OnStateEnd
            // turns input back on.
            this.needReadyUI = game.CurScene.SceneConfig.bNeedReadyUI;
            this.status = ReadyStatus.hero_enter;

            // 剧情检查
            Broadcast<object, object, DgMsgID>(DgMsgID.DM_FIGHT_SCENARIO, game.CurScene.SceneConfig.nStageID, null, DgMsgID.DM_FIGHT_SCENARIO);
            // AI stays off for the whole ready step and is turned back on in OnStateEnd.
            game.GameModel.ENABLE_AI = false;
            game.ResetKeyBoardKeyUp();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Only the countdown path, which needs needReadyUI, turned input off, so only then is
            // it turned back on here.
            if (needReadyUI)
            {
                game.EnableInputCommand = true;
            }
            game.GameModel.ENABLE_AI = true;
            if (game.GameDelegate.OnReqStartFightCountDown != null)
            {
                game.GameDelegate.OnReqStartFightCountDown(false);

            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Player entry is requested on the first update rather than in OnStateBegin, and only
            // if no plot has paused switching.
            if (enableSwitchStatus && this.status == ReadyStatus.hero_enter)
            {
                if (game.GameDelegate.OnRefreshPlayerEnter != null)
                {
                    game.GameDelegate.OnRefreshPlayerEnter();
                }
                this.status = ReadyStatus.waitHeroEnter;
            }

            if (enableSwitchStatus && this.status == ReadyStatus.countdown && elapseTime > 0)
            {
                --elapseTime;
                if (elapseTime == 0)
                {
                    this.status = ReadyStatus.finished;
                }
            }

            if (enableSwitchStatus && this.status == ReadyStatus.finished)
            {
                GotoBrotherState((int)LSStateID.STATE_SCENE_NORAML);
                this.status = ReadyStatus.none;
            }
        }
        public void OnScenarioActive(bool active)
        {
            // A plot start pauses every status change in OnUpdate, including the countdown frame
            // counter, and the plot's end resumes them.
            enableSwitchStatus = !active;
            SetDoEventReturnFlag(false);
        }
        public void OnHeroEnterFinished(long playerGuid)
        {
            // The first finish message starts the countdown when the scene wants ready UI; without
            // ready UI the step ends at once. A further finish message during the countdown also
            // lands in the else branch and ends it.
            if (this.status != ReadyStatus.countdown && needReadyUI)
            {
                this.status = ReadyStatus.countdown;
                if (game.GameDelegate.OnReqStartFightCountDown != null)
                {
                    game.GameDelegate.OnReqStartFightCountDown(true);
                }
                game.EnableInputCommand = false;
            }
            else
            {
                this.status = ReadyStatus.finished;
            }
            // Sent for every finish message, whichever branch ran.
            Broadcast<object, object, DgMsgID>(DgMsgID.DM_FIGHT_COPYNAME, game.CurScene.SceneID, null, DgMsgID.DM_FIGHT_COPYNAME);

        }
        public override void Overwrite(LSState other)
        {
            System.Object obj = other as System.Object;

            if (LSBase.HasOverwrite(this))
            {
                return;
            }

            // Copies the whole ready progress, including the plot gate, from another instance of
            // this type.
            if ((object)obj is LSNewbieScene_Ready)
            {
                LSNewbieScene_Ready ref_comp = obj as LSNewbieScene_Ready;
                this.status = ref_comp.status;
                this.elapseTime = ref_comp.elapseTime;
                this.copy_name_time = ref_comp.copy_name_time;
                this.enableSwitchStatus = ref_comp.enableSwitchStatus;
                this.needReadyUI = ref_comp.needReadyUI;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
