/*
 * Normal fighting sub-state of the offline PK copy. Every hook only calls the LSCopyState base, so
 * the state behaves as its base while the fight runs.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSOfflinePkCopyState_Normal : LSCopyState
    {
        public LSOfflinePkCopyState_Normal(LSGame game, int stateid, LSState parent)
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
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

    }
}
