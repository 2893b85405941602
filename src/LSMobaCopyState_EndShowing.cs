/*
 * Plays the MOBA victory sequence on a per-frame counter. OnStateBegin reads from the latest fight
 * result which side won and sets frame budgets from the frame rate. OnUpdate idles every living
 * player once preparation ends, then makes the living players of the winning side cheer, and later
 * throws MSG_END_SHOWING_END to the parent. Players on the losing side are left in idle.
 */
using System.Collections.Generic;
using libLockstep;

namespace BattleLogic
{
    public class LSMobaCopyState_EndShowing : LSState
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

        private bool m_bWin;
        private LSEntity m_winner;
        private LSEntity m_loser;
        private int m_iVicPrepareTime;
        private int m_iVicLastTime;
        private int m_iAccLastTime;
        private int m_iCameraMoveTime;
        protected EnShowState m_state;
        /// <summary>
        /// True when the ally side won; it decides which camp cheers in DoEndShow.
        /// </summary>
        private bool allyWin = false;

        public LSMobaCopyState_EndShowing(LSGame game, int stateid, LSState parent)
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

            sFightResult r = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            allyWin = r.allyWin;
            
            // Frame budgets: at a frame rate of 30 this gives 60 preparation frames, 6 camera-move
            // frames and 75 victory frames, and the end message is thrown at frame 87.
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

            // ESS_Invaild is both the state before OnStateBegin and the state after the end
            // message, so updates do nothing before the sequence starts and the message is thrown
            // only once.
            if (m_state == EnShowState.ESS_Invaild)
                return;

            m_iAccLastTime++;

            if (m_state == EnShowState.ESS_Prepare)
            {
                if (m_iAccLastTime >= m_iVicPrepareTime)
                {
                    m_state = EnShowState.ESS_CameraMove;
                    DoIdle();
                }
            }
            // m_iAccLastTime keeps counting from the start, so this check already passes on the
            // frame preparation ends, and the cheer starts on that frame.
            if (m_state == EnShowState.ESS_CameraMove)
            {
                if (m_iAccLastTime >= m_iCameraMoveTime)
                {
                    m_state = EnShowState.ESS_VicAct;
                }
            }
            if (m_state == EnShowState.ESS_VicAct)
            {
                DoEndShow();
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
        /// Skips dead players and players without a main state machine.
        /// </summary>
        private void DoIdle()
        {
            List<LSEntity> playerList = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].Attribute.IsAlive && playerList[i].Behavior.StateMain != null)
                {
                    playerList[i].Behavior.StateMain.GotoSubState((int)state_main_sub.state_main_idle);
                }
            }
        }

        /// <summary>
        /// When allyWin is set, ally-camp players cheer; otherwise non-ally players do. The other
        /// side is not touched.
        /// </summary>
        private void DoEndShow()
        {
            List<LSEntity> playerList = game.Main_EntityWorld.EntityCollection.Player;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (playerList[i].Attribute.IsAlive && playerList[i].Behavior.StateMain != null)
                {
                    if (allyWin)
                    {
                        if (playerList[i].IsAllyCamp)
                            playerList[i].Behavior.StateMain.GotoSubState((int)state_main_sub.player_cheering_climax_repeat);
                    }
                    else
                    {
                        if (!playerList[i].IsAllyCamp)
                            playerList[i].Behavior.StateMain.GotoSubState((int)state_main_sub.player_cheering_climax_repeat);
                    }
                }
            }
        }

        /// <summary>
        /// Copies every field, including the frame counter and phase, so a restored snapshot
        /// continues the sequence from the same frame.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSMobaCopyState_EndShowing)
            {
                LSMobaCopyState_EndShowing o = other as LSMobaCopyState_EndShowing;
                m_bWin = o.m_bWin;
                m_winner = SnapshotHelper.Overwrite_LSEntity(m_winner, o.m_winner);
                m_loser = SnapshotHelper.Overwrite_LSEntity(m_loser, o.m_loser);
                m_iVicPrepareTime = o.m_iVicPrepareTime;
                m_iVicLastTime = o.m_iVicLastTime;
                m_iAccLastTime = o.m_iAccLastTime;
                m_iCameraMoveTime = o.m_iCameraMoveTime;
                m_state = o.m_state;
                allyWin = o.allyWin;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
