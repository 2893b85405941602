/*
 * Plays the end-of-copy show for the local hero, timed in lockstep frames. Entry reads a win flag,
 * locks touch and input commands, idles the hero when possible and makes it invincible; OnUpdate
 * then walks EnShowState from Prepare through a victory or defeat action to Invalid and throws
 * Trigger_CopyOverShow up to the parent. Leaving the state restores touch and input.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    public class LSPvmCopyState_EndShowing : LSCopyState
    {
        public enum EnShowState
        {
            ///<summary>
            /// 不做任何事
            ///</summary>
            ESS_Invaild,
            ///<summary>
            /// 准备
            ///</summary>
            ESS_Prepare,
            ///<summary>
            /// 摄像机推到英雄面前
            ///</summary>
            ESS_CameraMove,

            ///<summary>
            /// 英雄进行胜利或者失败动作
            ///</summary>
            ESS_VicAct,
            ///<summary>
            /// 摄像机退回
            ///</summary>
            ESS_CameraReset,
            ///<summary>
            /// 空闲时间
            ///</summary>
            ESS_Idle,
        }

        /// <summary>
        /// Always the local entity, whether the copy was won or lost; m_bWin picks the action.
        /// </summary>
        private LSEntity winner;
        private bool m_bWin;
        /// <summary>
        /// Frame counts set from FRAME_RATE in OnStateBegin; m_iAccLastTime counts frames since
        /// entry and every threshold is compared against it.
        /// </summary>
        private int m_iVicPrepareTime;
        private int m_iVicLastTime;
        private int m_iAccLastTime;
        private int m_iCameraMoveTime;

        protected EnShowState m_state;

        public LSPvmCopyState_EndShowing(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            game.delegateStatic.OnEnableTouch(false);
            game.EnableInputCommand = false;

            // parameter[0] must be a bool; a missing or non-bool value throws.
            m_bWin = (bool)parameter[0];
            winner = game.Main_EntityWorld.EntitySelf;

            //播放一个待机动作
            if (winner != null && winner.Attribute.IsAlive && !winner.BehaviorData.InSkillState)
            {
                // Skipped for a dead hero or one mid-skill; the end of Prepare forces idle again.
                winner.Behavior.StateMain.GotoSubState((int)LSEntityStateType.SST_IDLE);
            }
            //强制无敌
            if (winner != null)
            {
                winner.GodComp.ForceSetGod(true);
            }
            // With FRAME_RATE 20: prepare 40 frames, camera move 4, victory end 50.
            int nFrameRate = libLockstep.Config.FRAME_RATE;
            m_iVicPrepareTime = (int)(2.0f * nFrameRate);
            m_iCameraMoveTime = (int)(0.2f * nFrameRate);
            m_iAccLastTime = 0;
            m_iVicLastTime = (int)(2.5f * nFrameRate);

            m_state = EnShowState.ESS_Prepare;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            winner = null;
            //恢复输入系统
            game.delegateStatic.OnEnableTouch(true);
            game.EnableInputCommand = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (winner == null)
                return;
            if (!winner.Attribute.IsAlive)
                return;
            if (m_state == EnShowState.ESS_Invaild)
                return;
            // The counter advances only while the local entity exists and is alive and the
            // sequence has not reached Invalid.
            m_iAccLastTime++;

            //进行胜利前准备状态转移。
            if (m_state == EnShowState.ESS_Prepare)
            {
                if (m_iAccLastTime >= m_iVicPrepareTime)
                {
                    m_state = EnShowState.ESS_CameraMove;
                    winner.Behavior.StateMain.GotoSubState((int)LSEntityStateType.SST_IDLE);
                }
            }
            //进行摄像机推进。
            if (m_state == EnShowState.ESS_CameraMove)
            {
                // m_iAccLastTime already exceeds the prepare time here, so this threshold is met
                // in the same update that Prepare ends and the action starts at once; with
                // FRAME_RATE 20 that is frame 40, and Idle follows at frame 50.
                if (m_iAccLastTime >= m_iCameraMoveTime)
                {
                    m_state = EnShowState.ESS_VicAct;
                }
            }
            //进行胜利或失败动作触发
            if (m_state == EnShowState.ESS_VicAct)
            {
                LSEntityStateType enType = (m_bWin) ? LSEntityStateType.SST_SHOW_WIN : LSEntityStateType.SST_SHOW_DEFEAT;
                winner.Behavior.StateMain.GotoSubState((int)enType);
                m_state = EnShowState.ESS_CameraReset;
            }
            //摄像机恢复
            if (m_iAccLastTime >= m_iVicLastTime && m_state == EnShowState.ESS_CameraReset)
            {
                m_state = EnShowState.ESS_Idle;
            }

            //空闲时间
            if (m_iAccLastTime >= m_iVicLastTime+ m_iCameraMoveTime * 2 && m_state == EnShowState.ESS_Idle)
            {
                // With FRAME_RATE 20 this happens at frame 58 (50 + 2 * 4); Invalid makes OnUpdate
                // return early afterwards, so the message is thrown once.
                m_state = EnShowState.ESS_Invaild;
                ThrowMsg_Up( (int)BattleLogic.LSGameState.LSGameEngineTrigger.Trigger_CopyOverShow);
            }
        }
    }
}
