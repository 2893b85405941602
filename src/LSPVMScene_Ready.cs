/*
 * Walks the PvM ready phase as a per-update status machine. On begin it broadcasts the dialogue
 * and map-name messages, turns AI off and sets hero_enter. The next update asks the delegate for
 * player entry and then waits in waitenter. HeroEnterFinished either starts a countdown, when the
 * scene config wants a ready UI, or finishes at once; finished begins the time clock and moves to
 * the PvM normal state. While a scenario is active every step is held. Ending the state turns AI
 * back on, re-enables input when the ready UI disabled it, and passes false to the countdown
 * request.
 */
using System;
using libLockstep;
using GameData;
using Tableload;
namespace BattleLogic
{
    public class LSPVMScene_Ready : LSState
    {
        /// <summary>
        /// none is set after the switch to the normal state, so the finished branch runs only once.
        /// </summary>
        private enum ReadyStatus
        {
            none,
            copy_name,
            hero_enter,
            waitenter,
            countdown,
            finished,
        };

        private ReadyStatus status = ReadyStatus.none;
        /// <summary>
        /// Countdown length in updates: three seconds of frames, e.g. 90 if Config.FRAME_RATE were
        /// 30.
        /// </summary>
        private readonly int COUNT_DOWN_TIME = 3 * Config.FRAME_RATE;
        private int elapseTime = 0;
        private int copy_name_time = 0;
        /// <summary>
        /// Cleared while a scenario runs; each OnUpdate step checks it, so the flow pauses and
        /// keeps its status.
        /// </summary>
        private bool enableSwitchStatus = true;
        private bool needReadyUI = false;

        public LSPVMScene_Ready(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<Int64>((int)DgMsgID.HeroEnterFinished, OnHeroEnterFinished);
            RegisterMsg<bool>((int)DgMsgID.OnScenarioActive, OnScenarioActive);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // elapseTime is reset only here, not when the countdown status is entered.
            this.elapseTime = COUNT_DOWN_TIME;
            // A scenario that started before this state (as the stage's first wave entered) holds
            // the ready steps as one starting later does.
            this.enableSwitchStatus = !game.scenarioManager.IsScenarioActive();
            needReadyUI = game.CurScene.SceneConfig.bNeedReadyUI;
            this.status = ReadyStatus.hero_enter;

            Broadcast(DgMsgID.OnShowDialogue, game.CurScene.SceneConfig.nStageID);
            Broadcast<string, object>(DgMsgID.OnShowMapName, "UICopyNameDisplayCtrl", game.CurScene.SceneConfig.nStageID);
            game.GameModel.ENABLE_AI = false;
            game.ResetKeyBoardKeyUp();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            if (needReadyUI == true)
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

            // copy_name counts down, clamps at zero and switches to hero_enter; because the blocks
            // are sequential ifs, the hero_enter step runs in the same update.
            if (enableSwitchStatus && status == ReadyStatus.copy_name)
            {
                copy_name_time--;
                if (copy_name_time <= 0)
                {
                    copy_name_time = 0;

                    this.status = ReadyStatus.hero_enter;
                    Broadcast(DgMsgID.OnShowDialogue, game.GameModel.SceneID);
                }
            }

            if (enableSwitchStatus && status == ReadyStatus.hero_enter)
            {
                // Status changes before the delegate call so entry is requested once; only
                // OnHeroEnterFinished leaves waitenter.
                this.status = ReadyStatus.waitenter;
                if (game.GameDelegate.OnRefreshPlayerEnter != null)
                {
                    game.GameDelegate.OnRefreshPlayerEnter();
                }

                Broadcast(DgMsgID.OnReadyState);
            }

            // The value is decremented and then tested: with 90 frames, the 90th unpaused
            // countdown update sets finished.
            if (enableSwitchStatus && status == ReadyStatus.countdown && elapseTime > 0)
            {
                elapseTime--;
                if (elapseTime == 0)
                {
                    this.status = ReadyStatus.finished;
                }
            }

            if (enableSwitchStatus && status == ReadyStatus.finished)
            {
                game.delegateStatic.BeginTimeClock();
                this.GotoBrotherState((int)StateType.PC_SCENE_PVM_NORMAL);
                this.status = ReadyStatus.none;
            }
        }

        public void OnScenarioActive(bool active)
        {
            enableSwitchStatus = !active;
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// With the ready UI, a first call starts the countdown and blocks input. Without the ready
        /// UI, or while already counting down, it sets finished, which cuts any countdown short.
        /// Either change takes effect on the next unpaused update.
        /// </summary>
        public void OnHeroEnterFinished(Int64 playerGuid)
        {
            if (this.status != ReadyStatus.countdown && needReadyUI == true)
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

            Broadcast(DgMsgID.OnEnterState, game.CurScene.SceneID);
        }

        /// <summary>
        /// Shows the map name only when the stage row exists with a non-empty title and no type-1
        /// trigger names this stage's ID as its scenario; with no trigger data, only the title
        /// decides.
        /// </summary>
        private void CheckNeedShowMapName()
        {
            StageTrigger triggers = DataLayer.Instance.scenarioData.GetStageTrigger(game.CurScene.SceneConfig.nStageID);
            bool showDiag = true;
            bool showMapName = true;
            StrucCTblStage CblStage = tablemgr.Instance.g_oTblStage.Get(game.CurScene.SceneConfig.nStageID);

            if (CblStage == null || string.IsNullOrEmpty(CblStage.m_strTitle))
                showMapName = false;

            if (triggers != null)
            {
                foreach (Stage_TriggerUnit data in triggers.m_stageTrigger)
                {
                    if (data.nType == 1) //进入场景剧情类型
                    {
                        if (data.nScenarioID == game.CurScene.SceneConfig.nStageID)
                        {
                            showDiag = false;
                            break;
                        }
                    }
                }
            }
           
            if (showDiag && showMapName)
            {
                Broadcast<string, object>(DgMsgID.OnShowMapName, "UICopyNameDisplayCtrl", game.CurScene.SceneConfig.nStageID);
                if (game.GameDelegate.OnReqShowCopyName != null)
                {
                    game.GameDelegate.OnReqShowCopyName(game.GameModel.GrounpID, game.GameModel.SceneID);
                }
            }
        }

        /// <summary>
        /// Copies every ready field from another LSPVMScene_Ready unless HasOverwrite reports this
        /// state done; a state of another type gets only the base and custom copy.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSPVMScene_Ready)
            {
                var otherState = other as LSPVMScene_Ready;
                this.status = otherState.status;
                this.elapseTime = otherState.elapseTime;
                this.copy_name_time = otherState.copy_name_time;
                this.enableSwitchStatus = otherState.enableSwitchStatus;
                this.needReadyUI = otherState.needReadyUI;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
