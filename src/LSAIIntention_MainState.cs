/*
 * Serves as the root of the intention states. On init it creates fifteen sub-states and starts in
 * Idle. It also registers handlers that jump to Idle or Sleep when their intention messages
 * arrive. From there the sub-states move among themselves, and OnUpdate only adds the call to
 * CheckAISwop.
 */
using GameData;
using libLockstep;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSAIIntention_MainState : LSAIState
    {

        #region 容器定义         
        private LSCounter SwopIntervalCounter;
        private LSCounter SwopCDCounter;
        private bool bIsCanSwop;

        /// <summary>
        /// Ten seconds and one second of frames.
        /// </summary>
        private readonly int MAX_SWOPCD_TIME = 10 * Config.FRAME_RATE;
        private readonly int MAX_SWOPINTERVAL_TIME = Config.FRAME_RATE;
        #endregion
        public LSAIIntention_MainState()
        {
        }
        public LSAIIntention_MainState(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }
        /// <summary>
        /// Passes an existing LSAISystem to the base; the other constructors do not take one.
        /// </summary>
        public LSAIIntention_MainState(LSGame game, int stateid, LSState parent, LSAISystem baseAISystem) : base(game, stateid, parent, baseAISystem)
        {
        }
        public LSEntity GetEntity()
        {
            return Parent;
        }


        protected override void OnStateInit()
        {
            base.OnStateInit();
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_GOTO_NEXT, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_ENGAGE, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_WAIT_FOR_TRIGGER, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_IDLE, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_BEHAVIOR, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_PATROL, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_RETURN, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_STANDBY, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_GOTO_PART, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_WANDER, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_GUARD, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_DEAD, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_PARRY, this));
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_SLEEP, this));
            // The assault of a player whose target is a bomb goes here.
            AddSubState(LSAIStateFactory.CreateState(game, LSAI_State.LSAI_PLAYER_DESTROYS, this));
            base.OnStateInit();
            // Idle is selected only after every sub-state has been added, making it the first
            // active sub-state.
            SetSubState((int)LSAI_State.LSAI_IDLE, null);

            // MGT_STATE_INTENTION_EVENT sends the intention back to Idle from any sub-state, and
            // the sleep message does the same for Sleep.
            base.RegisterMsg((int)MsgType.MGT_STATE_INTENTION_EVENT, OnIdleEvent);
            base.RegisterMsg((int)MsgType.MGT_STATE_INTENTION_EVENT_SLEEP, OnSleepEvent);

            SwopIntervalCounter = new LSCounter(0);
            SwopCDCounter = new LSCounter(0);
            bIsCanSwop = false;
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            CheckAISwop();
        }


        public void OnIdleEvent()
        {
            GotoSubState((int)LSAI_State.LSAI_IDLE);
        }

        public void OnParryEvent()
        {
            GotoSubState((int)LSAI_State.LSAI_PARRY);
        }

        public void OnSleepEvent()
        {
            GotoSubState((int)LSAI_State.LSAI_SLEEP);
        }


        private void CheckAISwop()
        {
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
            {
                return;
            }
            if (other is LSAIIntention_MainState)
            {
                LSAIIntention_MainState src_state = other as LSAIIntention_MainState;
                // Each swop counter follows the source: a null source counter clears this one, and
                // a non-null one is created here if absent and then overwritten in place.
                if (src_state.SwopIntervalCounter == null)
                {
                    SwopIntervalCounter = null;
                }
                else
                {
                    if (SwopIntervalCounter == null) SwopIntervalCounter = new LSCounter();
                    SwopIntervalCounter.Overwrite(src_state.SwopIntervalCounter);
                }
                if (src_state.SwopCDCounter == null)
                {
                    SwopCDCounter = null;
                }
                else
                {
                    if (SwopCDCounter == null) SwopCDCounter = new LSCounter();
                    SwopCDCounter.Overwrite(src_state.SwopCDCounter);
                }
                bIsCanSwop = src_state.bIsCanSwop;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
