/*
 * Team-copy version of the PVM copy-over-leave state. Its destroy, update, begin and end overrides
 * only call the base versions, so it behaves exactly as LSPvmCopyState_CopyOverLeave.
 */
namespace BattleLogic
{
    public class LSTeamCopyState_CopyOverLeave : LSPvmCopyState_CopyOverLeave
	{
        public LSTeamCopyState_CopyOverLeave(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateDestroy()
        {
            base.OnStateDestroy();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }
    }
}
