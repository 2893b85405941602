/*
 * End-of-match show for an offline PK copy. OnStateBegin reads the latest fight result, takes the
 * winning and losing teams, sends their living, non-skill members to the prepare-win state and
 * sets the timers. OnUpdate then counts frames in m_iAccLastTime and steps m_state from
 * ESS_Prepare to ESS_Invaild, forcing victory and death states on the way. When the show is done,
 * or when either team is missing, it sends LSMSG_EndShowEnd, which LSOfflinePkCopyMainState turns
 * into the score sub-state.
 */
using System.Collections.Generic;
using libLockstep;

namespace BattleLogic
{
    public class LSOfflinePkCopyState_EndShowing : LSCopyState
    {
        public enum EnShowState{
            ESS_Invaild = 0,
            ESS_Prepare = 1,          // 前置
            ESS_CameraMove = 2,       // 镜头移动
            ESS_VicAct = 3,           // 胜利动作
            ESS_CameraReset = 4,      // 镜头复位
            ESS_Idle = 5,             // 等待
        }

        private bool m_bWin = false;
        private LSEntity m_winner;
        private LSEntity m_loser;
        private List<LSEntity> m_allWinners;
        private List<LSEntity> m_allLosers;

        private int m_iVicPrepareTime = 0;      // 胜利状态准备时间
        private int m_iVicLastTime = 0;         // 胜利状态持续时间
        private int m_iAccLastTime = 0;         // 累计时间
        private int m_iCameraMoveTime = 0;      // 镜头移动时间

        protected EnShowState m_state;

        public LSOfflinePkCopyState_EndShowing(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            base.OnStateBegin(parameter);

            sFightResult result = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            m_winner = result.winner;
            m_loser = result.loser;

            LSPlayerTeam team, LoseTeam;
            // allyWin decides which of the current ally and enemy teams is treated as the winner;
            // the other one is the loser.
            if (result.allyWin)
            {
                team = game.Main_EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
                LoseTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam();
            }
            else
            {
                LoseTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
                team = game.Main_EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam(); 
            }

            // Without both teams there is nothing to show, so the end message goes up at once and
            // the timers are not set.
            if(null == team || null == LoseTeam)
            {
                ThrowMsg_Up(MsgIDSpace.LSMSG_EndShowEnd);
                return;
            }

            m_allWinners = team.GetTeamMembers();
            m_allLosers = LoseTeam.GetTeamMembers();

            foreach (LSEntity winner in m_allWinners)
            {
                if (null != winner && winner.Attribute.IsAlive && !winner.BehaviorData.InSkillState)
                {
                    winner.Behavior.StateMain.GotoSubState((int)EntityStateID.STATE_PREPARE_WIN);
                }
            }
            // Losers are sent to the prepare-win state too; they get their death state only in
            // ESS_VicAct.
            foreach (LSEntity loser in m_allLosers)
            {
                if (null != loser && loser.Attribute.IsAlive && !loser.BehaviorData.InSkillState)
                {
                    loser.Behavior.StateMain.GotoSubState((int)EntityStateID.STATE_PREPARE_WIN);
                }
            }

            // All times are in frames, measured from the start of the show: prepare 2 s, camera
            // move 0.2 s, victory 2.5 s.
            int nFrameRate = Config.FRAME_RATE;
            m_iVicPrepareTime = (int)(2.0f * nFrameRate);
            m_iCameraMoveTime = (int)(0.2f * nFrameRate);
            m_iAccLastTime = 0;
            m_iVicLastTime = (int)(2.5f * nFrameRate);
            m_state = EnShowState.ESS_Prepare;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();

            m_winner = null;
            m_loser = null;
            m_allWinners = null;
            m_allLosers = null;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_state == EnShowState.ESS_Invaild)
				return;

            // Counted before the checks, so the first update sees 1.
            m_iAccLastTime ++;

            // 胜利动作开始
            if (m_state == EnShowState.ESS_Prepare && m_iAccLastTime >= m_iVicPrepareTime)
            {
                m_state = EnShowState.ESS_CameraMove;
                ForceWinnerState((int)EntityStateID.STATE_PREPARE_WIN);
                ForceLoserState((int)EntityStateID.STATE_PREPARE_WIN);
            }

            if (m_state == EnShowState.ESS_CameraMove && m_iAccLastTime >= m_iCameraMoveTime)
            {
                m_state = EnShowState.ESS_VicAct;
            }

            if (m_state == EnShowState.ESS_VicAct)
            {
                ForceWinnerState((int)EntityStateID.STATE_VICTORYACT);
                ForceLoserState((int)EntityStateID.STATE_VICTORYDEAD);
                m_state = EnShowState.ESS_CameraReset;
            }

			// Continuing that example, Idle starts at update 75 and the show ends at 75 + 2 * 6 =
			// 87.
			if (m_iAccLastTime >= m_iVicLastTime && m_state == EnShowState.ESS_CameraReset)
            {
                m_state = EnShowState.ESS_Idle;
            }

			if (m_iAccLastTime >= (m_iVicLastTime+m_iCameraMoveTime*2.0f) && m_state == EnShowState.ESS_Idle)
            {
                m_state = EnShowState.ESS_Invaild;
                ThrowMsg_Up(MsgIDSpace.LSMSG_EndShowEnd);
            }
        }

        /// <summary>
        /// Liveness is re-checked at each call, so a member who died during the show is skipped.
        /// The lists are the ones read in OnStateBegin.
        /// </summary>
        private void ForceWinnerState(int StateType)
        {
            foreach (LSEntity winner in m_allWinners)
            {
                if (winner != null && winner.Attribute.IsAlive && winner.Behavior.StateMain != null)
                    winner.Behavior.StateMain.GotoSubState(StateType);
            }
        }

        private void ForceLoserState(int StateType)
        {
            foreach (LSEntity loser in m_allLosers)
            {
                if (loser != null && loser.Attribute.IsAlive && loser.Behavior.StateMain != null)
                    loser.Behavior.StateMain.GotoSubState(StateType);
            }
        }
    }
}
