/*
 * Plays the end-of-round show for a TSports copy. On begin it splits the visual world's player
 * entities into winner and loser lists by camp and puts idle ones into the wait state. It then
 * counts update frames through a small phase machine that forces winner and loser actions and
 * finally throws MSG_LSSTATE_ENDSHOWING_END to the parent state. All timings are frame counts
 * derived from libLockstep.Config.FRAME_RATE and compared against one counter that starts at zero
 * on each begin. The lists are rebuilt on every begin and cleared on end.
 */
using System;
using GameData;
using libLockstep;
using System.Collections.Generic;

namespace BattleLogic
{
    /// <summary>
    /// TSports的展示状态，局结束后的胜负站位动作表现
    /// </summary>
    public class LSTSportsCopyState_EndShowing : LSCopyState
    {

        public LSTSportsCopyState_EndShowing(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        /// <summary>
        /// Phases advance in declared order from Prepare to Idle and then go to ESS_Invaild, after
        /// which OnUpdate does nothing.
        /// </summary>
        public enum EnShowState
        {
            ESS_Invaild = 0,
            ESS_Prepare = 1, //赢家移动到Monument，输家准备开始弹射
            ESS_CameraMove = 2,
            ESS_VicAct = 3, //赢家庆祝动作，输家开始弹射动作
            ESS_CameraReset = 4, //镜头恢复状态
            ESS_Idle = 5,

        };
        List<LSEntity> m_winnerList;
        List<LSEntity> m_loserList;
        /// <summary>
        /// These fields and m_iCameraMoveTime are frame counts. m_iAccLastTime is the running count
        /// since begin, and the others are thresholds it is compared against.
        /// </summary>
        int m_iVicPrepareTime;
        int m_iVicLastTime;
        int m_iAccLastTime;
        int m_iCameraMoveTime; //镜头移动时间
        protected EnShowState m_state;//当前状态
        protected override void OnStateInit()
        {
            base.OnStateInit();
            
            
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            sFightResult fightResult = game.Main_EntityWorld.MatchFightRecord.GetLatestFightResult();
            m_winnerList = new List<LSEntity>();
            m_loserList = new List<LSEntity>();
            foreach (var v in game.Visual_EntityWorld.PlayerTeamManager.AllPLayerTeamList)
            {
                // A null winner or loser in the fight result leaves that list empty, so the
                // matching actions below have no targets.
                if (null != fightResult.winner 
                    && v.Value.CurEntity.Camp == fightResult.winner.Camp)
                {
                    m_winnerList.Add(v.Value.CurEntity);
                }
                if (null != fightResult.loser
                    && v.Value.CurEntity.Camp == fightResult.loser.Camp)
                {
                    m_loserList.Add(v.Value.CurEntity);
                }
            }
            foreach (LSEntity en in m_winnerList)
            {
                // Entities that are dead or casting a skill keep their current state here. The
                // later ForceWinnerState call does not check skill state.
                if (null != en && 
                    true == en.Attribute.IsAlive &&
                    false == en.BehaviorData.InSkillState)
                {
                    en.Behavior.StateMain.GotoSubState(LSEntityStateType.EST_PVM_WAIT);
                }
            }
            foreach (LSEntity en in m_loserList)
            {
                if (null != en &&
                    true == en.Attribute.IsAlive &&
                    false == en.BehaviorData.InSkillState)
                {
                    en.Behavior.StateMain.GotoSubState(LSEntityStateType.EST_PVM_WAIT);
                }
            }
            // Worked example at 30 frames per second: prepare lasts 60 frames and camera move 6.
            // The phase reaches Idle at frame 75 and the end message goes up at frame 75 + 6 * 2 =
            // 87.
            int frameRate = libLockstep.Config.FRAME_RATE;
            m_iVicPrepareTime = (int)(2.0f * frameRate);
            m_iCameraMoveTime = (int)(0.2f * frameRate);
            m_iAccLastTime = 0;
            m_iVicLastTime = (int)(2.5f * frameRate);
            m_state = EnShowState.ESS_Prepare;
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            m_winnerList.Clear();
            m_loserList.Clear();
        }


        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (m_state == EnShowState.ESS_Invaild)
                return;       
            // The counter is never reset between phases, so every threshold below is measured from
            // the begin of this state.
            ++m_iAccLastTime;
            if (EnShowState.ESS_Prepare == m_state)
            {
                if (m_iAccLastTime >= m_iVicPrepareTime)//赢家进入庆祝，输家弹射
                {
                    m_state = EnShowState.ESS_CameraMove;
                    
                    ForceWinnerState((int)LSEntityStateType.EST_PVM_WAIT);
                    ForceLoserState((int)LSEntityStateType.EST_PVM_WAIT);
                }
            }
            if (EnShowState.ESS_CameraMove == m_state)//镜头移动完毕
            {
                // The camera time is shorter than the prepare time the counter has already passed.
                // So this check succeeds on the same update that left Prepare, and the VicAct step
                // below runs then too.
                if (m_iAccLastTime >= m_iCameraMoveTime)
                {
                    m_state = EnShowState.ESS_VicAct;
                }
            }
            if (EnShowState.ESS_VicAct == m_state)//赢家庆祝， 输家弹射
            {
                // Runs exactly once, because the phase moves to CameraReset right after the
                // actions are forced.
                ForceWinnerState((int)LSEntityStateType.EST_TSPORTS_VICACT);
                ForceLoserState((int)LSEntityStateType.EST_TSPORTS_LOSACT);
                m_state = EnShowState.ESS_CameraReset;
            }

            if (m_iAccLastTime >= m_iVicLastTime && EnShowState.ESS_CameraReset == m_state) //镜头重置,暂时认为一样的
            {
                m_state = EnShowState.ESS_Idle;
            }
            // Waits two camera-move times after the action window before reporting. The phase is
            // set to ESS_Invaild first, so the message is thrown only once.
            if (m_iAccLastTime >= m_iVicLastTime + m_iCameraMoveTime * 2 && EnShowState.ESS_Idle == m_state)
            {
                m_state = EnShowState.ESS_Invaild;
                ThrowMsg_Up(LSConstValue.MSG_LSSTATE_ENDSHOWING_END);
            }
        }
        /// <summary>
        /// Skips null or dead entities and those without a main state. Unlike OnStateBegin, it
        /// switches entities even while they are in a skill.
        /// </summary>
        void ForceWinnerState( int StateType )
        {
            foreach (LSEntity en in m_winnerList)
            {
                if (null != en && true == en.Attribute.IsAlive && null != en.Behavior.StateMain)
                    en.Behavior.StateMain.GotoSubState(StateType);
            }
        }
        void ForceLoserState( int StateType )
        {
            foreach (LSEntity en in m_loserList)
            {
                if (null != en && true == en.Attribute.IsAlive && null != en.Behavior.StateMain)
                    en.Behavior.StateMain.GotoSubState(StateType);
            }
        }
    }
}
