/*
 * Top-level Kof scene state. It owns the none, ready, normal and round-ready sub-states and starts
 * in ready. Whenever a READY_GO game message arrives, it jumps to round-ready, which is how later
 * rounds begin.
 */
namespace BattleLogic
{
    public class LSKofSceneMainState : LSState
    {
        public LSKofSceneMainState(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {

        }

        /// <summary>
        /// The sub-states are added before SetSubState, so the ready state exists when it is
        /// selected.
        /// </summary>
        protected override void OnStateInit()
        {
            RegisterMsg((int)LSMsgType.MSG_TYPE_READY_GO, OnGotoRoundReady);
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NONE, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_KOF_READY, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_KOF_NORMAL, this));
            AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_KOF_ROUNDREADY, this));
            base.OnStateInit();

            SetSubState((int)LSSceneStateType.SST_KOF_READY);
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
        }

        public void OnGotoRoundReady()
        {
            GotoSubState((int)LSSceneStateType.SST_KOF_ROUNDREADY);
        }

        /// <summary>
        /// Returns early once this state has already been overwritten. The state has no fields of
        /// its own to copy, so only the base and custom overwrites run.
        /// </summary>
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this))
                return;

            if (other is LSKofSceneMainState)
            {
                LSKofSceneMainState o = other as LSKofSceneMainState;
            }
            
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
