/*
 * Runs a timed end-of-fight show as a one-way chain of sub-states driven by one tick counter. Each
 * OnUpdate adds one to the counter and moves to the next sub-state once its threshold, counted
 * from state begin, is reached. After the chain drops to the invalid sub-state, updates do nothing
 * until OnStateBegin resets the timers.
 */
using System;
using libLockstep;
namespace BattleLogic
{
    public class LSCopyState_EndShowing : LSCopyState
    {
        public enum EnShowState
        {
            ESS_Invaild = 0,
            ESS_Prepare = 1,
            ESS_CameraMove = 2,
            ESS_VicAct = 3,
            ESS_CameraReset = 4,
            ESS_Idle = 5,
        }

        private int  vicPrepareTime;
        private int vicLastTime;
        private int accLastTime;
        private int cameraMoveTime;
        private EnShowState showState;
        public LSCopyState_EndShowing(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
           
        }

        protected override void OnStateInit()
        {
        }

        protected override void OnStateBegin(Object[] parameter)
        {
            // Thresholds are in update ticks derived from Config.FRAME_RATE. At a rate of 30 they
            // are 60 for prepare, 6 for camera move (integer division) and 90 for the whole show.
            vicPrepareTime = Config.FRAME_RATE * 2;
            cameraMoveTime = Config.FRAME_RATE / 5;
            accLastTime = 0;
            vicLastTime = Config.FRAME_RATE * 3;
            showState = EnShowState.ESS_Prepare;
        }

        protected override void OnUpdate()
        {
            if (showState == EnShowState.ESS_Invaild)
                return;

            accLastTime++;
            if(showState == EnShowState.ESS_Prepare)
            {
                if (accLastTime >= vicPrepareTime)
                {
                    showState = EnShowState.ESS_CameraMove;
                }
            }

            // The counter is never reset between sub-states, so camera move compares total ticks
            // with its short threshold. At a rate of 30, prepare, camera move, victory act and
            // camera reset all pass in the same update, tick 60.
            if (showState == EnShowState.ESS_CameraMove)
            {
                if (accLastTime >= cameraMoveTime)
                {
                    showState = EnShowState.ESS_VicAct;
                }
            }

            if (showState == EnShowState.ESS_VicAct)
            {
                showState = EnShowState.ESS_CameraReset;
            }

            if (accLastTime >= vicLastTime && showState == EnShowState.ESS_CameraReset)
            {
                showState = EnShowState.ESS_Idle;
            }
            // Idle lasts two camera-move spans past the show length, tick 102 at a rate of 30;
            // after that the first check returns early.
            if (accLastTime >= vicLastTime+cameraMoveTime*2 && showState == EnShowState.ESS_Idle)
            {
                showState = EnShowState.ESS_Invaild;
            }
        }

        protected override void OnStateEnd()
        {
        }
    }
}
