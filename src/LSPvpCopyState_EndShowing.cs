/*
 * Plays the PvP victory showing after a fight ends. On begin it looks up the latest result's
 * winner and loser in the visual entity world, idles them if they are alive and not casting, and
 * sets the frame timings. OnUpdate counts frames since begin and steps through prepare, camera
 * move, victory action, camera reset and idle. It then throws EndShowingEnd up to the parent once.
 */
using UnityEngine;
using libLockstep;
using GameData;
namespace BattleLogic
{
    //==================================== LSPvpCopyState_EndShowing ====================================
    public class LSPvpCopyState_EndShowing : LSCopyState
    {
        bool m_bWin;
        LSEntity m_winner;
        LSEntity m_loser;

        /// <summary>
        /// Timings in frames from Config.FRAME_RATE, all measured against m_iAccLastTime, which
        /// counts updates since begin.
        /// </summary>
        int m_iVicPrepareTime;
        int m_iVicLastTime;
        int m_iAccLastTime;
        int m_iCameraMoveTime;

        public enum EnShowState
        {
            ESS_Invaild,
            ESS_Prepare,
            ESS_CameraMove,
            ESS_VicAct,
            ESS_CameraReset,
            ESS_Idle,

            
        };
        /// <summary>
        /// Defaults to ESS_Invaild, so updates before begin or after the end message do nothing.
        /// </summary>
        protected EnShowState m_state;


        public LSPvpCopyState_EndShowing(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null) { }

        protected override void OnStateInit() { base.OnStateInit(); }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);

            sFightResult fightResult = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();

            // Looked up by BuddyID in the visual world although the result comes from the main
            // world; either may be null and is then skipped.
            m_winner = game.Visual_EntityWorld.PlayerTeamManager.GetEntity(fightResult.winner.BuddyID);
    
            m_loser = game.Visual_EntityWorld.PlayerTeamManager.GetEntity(fightResult.loser.BuddyID);

            if(m_winner != null && m_winner.Attribute.IsAlive && !m_winner.BehaviorData.InSkillState)
            {
                m_winner.Behavior.StateMain.GotoSubState((int)StateType.ST_IDLE);
            }

            if(m_loser != null && m_loser.Attribute.IsAlive && !m_loser.BehaviorData.InSkillState)
            {
                m_loser.Behavior.StateMain.GotoSubState((int)StateType.ST_IDLE);
            }


            int iFrameRate = Config.FRAME_RATE;
            m_iVicPrepareTime = (int)(2 * iFrameRate);
            m_iCameraMoveTime = (int)(0.2f * iFrameRate);
            m_iAccLastTime = 0;
            m_iVicLastTime = (int)(2.5f * iFrameRate);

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
   
            if( m_state == EnShowState.ESS_Invaild )
                return;

            // Worked case at a frame rate of 30: prepare is 60, camera move 6 and victory 75. At
            // update 60 prepare ends, the camera-move check (60 >= 6) passes in the same update,
            // and the victory attacks start, leaving camera reset. At 75 it goes idle, and at 87
            // (75 + 2 × 6) EndShowingEnd is thrown.
            m_iAccLastTime += 1 ;

            if( m_state == EnShowState.ESS_Prepare )
            {
                if (m_iAccLastTime >= m_iVicPrepareTime)
                {
                    m_state = EnShowState.ESS_CameraMove;
                    ForceWinnerState((int)StateType.ST_IDLE);
                    ForceLoserState((int)StateType.ST_IDLE);

                }
            }

            if (m_state == EnShowState.ESS_CameraMove)
            {
                if (m_iAccLastTime >= m_iCameraMoveTime)
                {
                    m_state = EnShowState.ESS_VicAct;
                }
            }

            if (m_state == EnShowState.ESS_VicAct)
            {
                ForceWinnerState((int)StateType.ST_BEAT_ENDSHOWING_ATTACK);
                ForceLoserState((int)StateType.ST_BEAT_ENDSHOWING_ATTACK1);
                m_state = EnShowState.ESS_CameraReset;

            }

            if (m_iAccLastTime >= m_iVicLastTime && m_state == EnShowState.ESS_CameraReset)
            {
                m_state = EnShowState.ESS_Idle;
            }

            if (m_iAccLastTime >= m_iVicLastTime + m_iCameraMoveTime * 2 && m_state == EnShowState.ESS_Idle)
            {
                m_state = EnShowState.ESS_Invaild;
                ThrowMsg_Up((int)DgMsgID.EndShowingEnd);

            }

        }

        /// <summary>
        /// Skips a winner that is null, dead or lacks a main state machine; unlike the idle step in
        /// begin, it ignores InSkillState.
        /// </summary>
        void ForceWinnerState(int StateType)
        {
            if(m_winner != null && m_winner.Attribute.IsAlive && m_winner.Behavior.StateMain != null)
                m_winner.Behavior.StateMain.GotoSubState(StateType);
        }

        void ForceLoserState(int StateType)
        {
            if (m_loser != null && m_loser.Attribute.IsAlive && m_loser.Behavior.StateMain != null)
                m_loser.Behavior.StateMain.GotoSubState(StateType);
        }


    }//end of LSPvpCopyState_EndShowing
}
