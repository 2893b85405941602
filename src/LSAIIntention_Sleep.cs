using GameData;

namespace BattleLogic
{
    /// <summary>
    /// The intention while its AI is off (LSAIIntention_MainState.OnSleepEvent on
    /// MGT_STATE_INTENTION_EVENT_SLEEP): it does nothing until the AI is switched on again
    /// (MGT_STATE_INTENTION_EVENT_IDLE); then it wakes into Idle and hands Idle the same message,
    /// which ends that Idle.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSAIIntention_Sleep : LSAIState
    {
        public LSAIIntention_Sleep()
        {
        }

        public LSAIIntention_Sleep(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg((int)MsgType.MGT_STATE_INTENTION_EVENT_IDLE, OnWakeEvent);
        }

        public void OnWakeEvent()
        {
            GotoBrotherState((int)LSAI_State.LSAI_IDLE);
            AISystem.IntentionState.ProcessMsg((int)MsgType.MGT_STATE_INTENTION_EVENT_IDLE);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
