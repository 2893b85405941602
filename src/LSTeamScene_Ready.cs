/*
 * Ready sub-state of a team copy scene, driven by a ReadyStatus field. Begin turns AI off,
 * broadcasts the ready and copy-name messages and sets the status to hero_enter. The next update
 * calls the delegate's OnRefreshPlayerEnter and waits. The hero-enter-finished message then starts
 * a frame countdown when the scene config asks for the ready UI, or finishes at once otherwise. A
 * finished status starts the time clock and moves to the team play state. All steps stall while a
 * scenario is active.
 */
using System;
using libLockstep;
using GameData;
using UnityEngine;
using Tableload;

namespace BattleLogic
{
    public class LSTeamScene_Ready : LSState
    {
        public LSTeamScene_Ready(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // The hero-enter-finished message is what moves the status on from waitenter.
            RegisterMsg<long>(LSConstValue.MSG_LSENTITYWORLD_HERO_ENTER_FINISHED, this.OnHeroEnterFinished);
            RegisterMsg<Boolean>(LSConstValue.MSG_SCENARIO_ACTIVE_CHANGED, OnScenarioActive);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // The countdown restarts from its full length each time the state begins.
            elapseTime = COUNT_DOWN_TIME;
            this.enableSwitchStatus = true;
            // Read once per begin. It decides whether a countdown runs and whether OnStateEnd
            // turns input back on.
            this.needReadyUI = game.CurScene.SceneConfig.bNeedReadyUI;
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug("LSTeamScene_Ready 帧号：" + game.GameModel.FRAME_NO.ToString());
            }
            status = ReadyStatus.hero_enter; // 9.15 不播放这个界面 直接进入下个状态
            this.Broadcast<object, object, DgMsgID>(DgMsgID.COPY_READY, game.CurScene.SceneConfig.nStageID, null, DgMsgID.COPY_READY);
            this.Broadcast(DgMsgID.COPY_NAME_DISPLAY, "UICopyNameDisplayCtrl", game.CurScene.SceneConfig.nStageID);


            // 禁止ai
            game.GameModel.ENABLE_AI = false;
            game.ResetKeyBoardKeyUp();
            
            // 加入语音聊天室
            if (game.GameDelegate.OnJoinVoiceRoom != null)
                game.GameDelegate.OnJoinVoiceRoom();
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            //结束ShowReFresh启用输入命令
            if(needReadyUI)
                game.EnableInputCommand = true;
            // Runs on every exit, unlike input, which is restored only when needReadyUI is set.
            game.GameModel.ENABLE_AI = true;

            if (game.GameDelegate.OnReqStartFightCountDown != null)
            {
                game.GameDelegate.OnReqStartFightCountDown(false);
            }
        }

        int copy_name_time = 0;
        /// <summary>
        /// Three seconds in logic frames; at 30 frames per second this is 90 updates.
        /// </summary>
        int COUNT_DOWN_TIME = 3 * libLockstep.Config.FRAME_RATE;
        Boolean enableSwitchStatus = true;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // While a scenario is active, every step below waits, including the countdown.
            if (!enableSwitchStatus)
                return;

            if (status == ReadyStatus.copy_name)
            {
                copy_name_time--;
                if (copy_name_time > 0)
                    return;

                copy_name_time = 0;
                status = ReadyStatus.hero_enter; // 播放完署名，在下一帧开始播放hero_enter
            }
            if (status == ReadyStatus.hero_enter)
            {
                // The status moves to waitenter before the callback, so this block runs once.
                // Later updates do nothing until OnHeroEnterFinished changes the status.
                status = ReadyStatus.waitenter;
                if (game.GameDelegate.OnRefreshPlayerEnter != null)
                {
                    game.GameDelegate.OnRefreshPlayerEnter();
                }
            }

            if (status == ReadyStatus.countdown)
            {
                // Counts down once per update. Starting from 90, the status becomes finished on
                // the 90th update, and the finished block below handles it in that same update.
                if (elapseTime > 0)
                {
                    elapseTime--;
                    if (elapseTime == 0)
                    {
                        status = ReadyStatus.finished;
                    }
                }
            }

            if (status == ReadyStatus.finished)
            {
                 game.delegateStatic.BeginTimeClock();
                 GotoBrotherState(LSSceneStateType.SST_TEAM_NORMAL);
                 // Setting none stops this block from running again before the state is left.
                 status = ReadyStatus.none;
            }
        }

        public void OnScenarioActive(Boolean active)
        {
            // True pauses the status sequence in OnUpdate and false resumes it.
            this.enableSwitchStatus = !active;
            SetDoEventReturnFlag(false);
        }

        private Boolean needReadyUI = false;

        /// <summary>
        /// 英雄出场完成
        /// </summary>
        /// <param name="playerGuid">玩家ID</param>
        public void OnHeroEnterFinished(long playerGuid)
        {
            //重置页面UI
            game.delegateStatic.OnHideAllPanel();

            // A second finished message during the countdown does not restart it. It takes the
            // else branch and finishes at once.
            if (this.status != ReadyStatus.countdown && needReadyUI)
            {
                this.status = ReadyStatus.countdown;//倒数3,2,1
                if (game.GameDelegate.OnReqStartFightCountDown != null)
                {
                    game.GameDelegate.OnReqStartFightCountDown(true);
                }

                // Input stays off during the countdown. OnStateEnd turns it back on, since
                // needReadyUI is true on this path.
                game.EnableInputCommand = false;
            }
            else
            {
                this.status = ReadyStatus.finished;
                var cmd = new LogicCommand();
                // On the no-countdown path, the lost-command check is queued for the next frame's
                // entity processing.
                cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                cmd.onCallback = OnLogicCommand_CheckLost;
                game.ProcessGameMsg(null, LSConstValue.MSG_LSENTITYWORLD_ADD_LOGIC_CMD, cmd);
            }

            // Sent on both branches, once for each hero-enter-finished message.
            this.Broadcast<object, object, DgMsgID>(DgMsgID.COPY_START, game.CurScene.SceneID, null, DgMsgID.COPY_START); // 通知界面副本开始
        }
        
        /// <summary>
        /// 英雄可以开始行动的时候检查一下掉线时间
        /// </summary>
        public void OnLogicCommand_CheckLost(LSEntityWorld entityWorld, object[] args = null)
        {
            var playerList = entityWorld.EntityCollection.Player;
            LSEntity player = null;
            for (int i = 0; i < playerList.Count; i++)
            {
                player = playerList[i];
                // Every player's component is activated, whatever its seat or alive state.
                player.CommandLostComp.Active();
            }
        }

        private void CheckNeedShowMapName()
        {
            GameData.StageTrigger stageTrigger = GameData.DataLayer.Instance.scenarioData.GetStageTrigger(game.CurScene.SceneConfig.nStageID);
            bool bNeedtrigger = true;
            bool bNeedMapNameUI = true;  //是否需要判断 MapName UI

            Tableload.StrucCTblStage oInfo = tablemgr.Instance.g_oTblStage.Get(game.CurScene.SceneConfig.nStageID);
            if (null == oInfo || String.IsNullOrEmpty(oInfo.m_strTitle)) //不需要展示副本名
                bNeedMapNameUI = false;

            if (null != stageTrigger)
            {
                foreach (GameData.Stage_TriggerUnit cTriggerUnit in stageTrigger.m_stageTrigger)
                {
                    if (1 == cTriggerUnit.nType)
                    {
                        if (cTriggerUnit.nScenarioID == game.CurScene.SceneConfig.nStageID)
                        {
                            bNeedtrigger = false;
                            break;
                        }
                    }
                }

            }
            if (bNeedtrigger && bNeedMapNameUI)
            {
                this.Broadcast(DgMsgID.COPY_NAME_DISPLAY, "UICopyNameDisplayCtrl", game.CurScene.SceneConfig.nStageID); //副本名，占据屏幕中间一段时间
                if (game.GameDelegate.OnReqShowCopyName != null)
                {
                    game.GameDelegate.OnReqShowCopyName(game.GameModel.GrounpID, game.GameModel.SceneID);
                }
            }
        }
        
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;

            if (other is LSTeamScene_Ready)
            {
                LSTeamScene_Ready o = other as LSTeamScene_Ready;
                // Copies every field the ready sequence depends on, so this instance resumes at
                // the other's step. A new progress field has to be copied here as well.
                this.status = o.status;
                this.elapseTime = o.elapseTime;
                this.copy_name_time = o.copy_name_time;
                enableSwitchStatus = o.enableSwitchStatus;
                this.needReadyUI = o.needReadyUI;
            }

            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }

        /// <summary>
        /// none is the idle value, both before begin sets hero_enter and after the switch to the
        /// play state.
        /// </summary>
        enum ReadyStatus
        {
            none = 0, //空
            copy_name , //副本署名
            hero_enter , //英雄出现
            waitenter , //等待进入
            countdown, // 显示倒计时
            finished, //结束
        }

        /// <summary>
        /// 刷新状态
        /// </summary>
        private ReadyStatus status = ReadyStatus.none; // 当前状态

        /// <summary>
        /// Frames left in the countdown, reset to COUNT_DOWN_TIME on begin.
        /// </summary>
        int elapseTime = 0;
    }
}
