/*
 * Play sub-state of a TSports copy that adds no behaviour of its own: each hook defers to
 * LSCopyState. The parent LSTSportsCopyMainState leaves it when the copy-scene-end message
 * arrives.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSTSportsCopyState_Normal : LSCopyState
    {

        public LSTSportsCopyState_Normal(LSGame game, int stateid, LSState parent)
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
