/*
 * A pass-through Kof copy state: each lifecycle hook only calls its base implementation. It
 * therefore behaves exactly like LSCopyState and adds no round logic of its own.
 */
namespace BattleLogic
{
    public class LSKofCopyState_Normal : LSCopyState
    {
        public LSKofCopyState_Normal(LSGame game, int stateid, LSState parent)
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
