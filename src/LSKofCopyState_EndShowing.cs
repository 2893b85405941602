/*
 * Plays the post-fight victory sequence of a Kof round as a frame-counted state machine.
 * OnStateBegin disables input, reads the latest fight result, settles both fighters into idle and
 * sets frame budgets from the frame rate. OnUpdate advances one frame per call: the winner cheers,
 * the loser plays its death animation (each only while alive), and at the end MSG_END_SHOWING_END
 * is thrown up to the parent state.
 */
using System;
using libLockstep;


namespace BattleLogic
{
    public class LSKofCopyState_EndShowing : LSCopyState
    {
        public enum EnShowState
        {
            ESS_Invaild,
            ESS_Prepare,
            ESS_CameraMove,
            ESS_VicAct,
            ESS_CameraReset,
            ESS_Idle
        }

        private LSEntity m_winner;
        private LSEntity m_loser;
        private int m_iVicPrepareTime;
        private int m_iVicLastTime;
        /// <summary>
        /// Frames since OnStateBegin. Every phase threshold is compared against this one running
        /// count, which is not reset between phases.
        /// </summary>
        private int m_iAccLastTime;
        private int m_iCameraMoveTime;
        protected EnShowState m_state;

        public LSKofCopyState_EndShowing(LSGame game, int stateid, LSState parent)
                   : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            game.EnableInputCommand = false;

            sFightResult r = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            m_winner = r.winner;
            m_loser = r.loser;
            // A fighter in the middle of a skill keeps its current action here; ForceWinnerState
            // and ForceLoserState later idle it without checking the skill state.
            if (m_winner != null && m_winner.Attribute.IsAlive && !m_winner.BehaviorData.InSkillState)
            {
                m_winner.Behavior.StateMain.GotoSubState((int)state_main_sub.state_main_idle);
            }
            if (m_loser != null && m_loser.Attribute.IsAlive && !m_loser.BehaviorData.InSkillState)
            {
                m_loser.Behavior.StateMain.GotoSubState((int)state_main_sub.state_main_idle);
            }

            // Budgets are in frames. At a frame rate of 30 that gives 60 preparation frames, 6
            // camera-move frames and 75 victory frames, and the sequence ends at 75 + 6*2 = 87.
            int t = Config.FRAME_RATE;
            m_iVicPrepareTime = (int)(2 * t);
            m_iCameraMoveTime = (int)(0.2f * t);
            m_iAccLastTime = 0;
            m_iVicLastTime = (int)(2.5f * t);
            m_state = EnShowState.ESS_Prepare;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            m_winner = null;
            m_loser = null;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // m_state is ESS_Invaild before OnStateBegin and again after the end message, so
            // updates are ignored in both cases and the message is thrown only once.
            if (m_state == EnShowState.ESS_Invaild)
                return;

            m_iAccLastTime++;

            if (m_state == EnShowState.ESS_Prepare)
            {
                if (m_iAccLastTime >= m_iVicPrepareTime)
                {
                    m_state = EnShowState.ESS_CameraMove;
                    ForceWinnerState((int)state_main_sub.state_main_idle);
                    ForceLoserState((int)state_main_sub.state_main_idle);
                }
            }
            // The count is never reset, so once preparation ends it is already past
            // m_iCameraMoveTime, and the camera-move and victory-action steps both fall through on
            // that same frame.
            if (m_state == EnShowState.ESS_CameraMove)
            {
                if (m_iAccLastTime >= m_iCameraMoveTime)
                {
                    m_state = EnShowState.ESS_VicAct;
                }
            }
            // Runs once, because the state moves on to ESS_CameraReset straight after the
            // animations are forced.
            if (m_state == EnShowState.ESS_VicAct)
            {
                ForceWinnerState((int)state_main_sub.player_cheering_climax_repeat);
                ForceLoserState((int)state_main_sub.player_dead);
                m_state = EnShowState.ESS_CameraReset;
            }

            if (m_iAccLastTime >= m_iVicLastTime && m_state == EnShowState.ESS_CameraReset)
            {
                m_state = EnShowState.ESS_Idle;
            }

            if (m_iAccLastTime >= (m_iVicLastTime + m_iCameraMoveTime * 2) && m_state == EnShowState.ESS_Idle)
            {
                m_state = EnShowState.ESS_Invaild;
                ThrowMsg_Up((int)LSStateMsgType.MSG_END_SHOWING_END);
            }

            return;
        }

        /// <summary>
        /// Skips a winner that is missing, dead or has no main state machine, so a dead fighter
        /// keeps its current animation.
        /// </summary>
        private void ForceWinnerState(int StateType)
        {
            if (m_winner != null && m_winner.Attribute.IsAlive && m_winner.Behavior.StateMain != null)
                m_winner.Behavior.StateMain.GotoSubState(StateType);
        }

        private void ForceLoserState(int StateType)
        {
            if (m_loser != null && m_loser.Attribute.IsAlive && m_loser.Behavior.StateMain != null)
                m_loser.Behavior.StateMain.GotoSubState(StateType);
        }
    }
}
