/*
 * Main gameplay state of a PvM copy; every override only calls the LSCopyState base, so this state
 * adds no behavior of its own.
 */
using libLockstep;
namespace BattleLogic
{
    /// <summary>
    /// PvmCopy 进行游戏过程主逻辑
    /// </summary>
    public class LSPvmCopyState_Normal : LSCopyState
    {
        public LSPvmCopyState_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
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
    }
}
