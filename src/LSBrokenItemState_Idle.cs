/*
 * Idle state for a breakable item that adds nothing of its own. Every lifecycle hook forwards to
 * LSEntityState, and the state is built with null as the last base argument. Overwrite copies no
 * fields of its own. It only guards against repeat copying and passes on to the base and to
 * Overwrite_Custom.
 */
using GameData;
using GF = GameFramework;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSBrokenItemState_Idle : LSEntityState
    {
        public LSBrokenItemState_Idle() : base()
        {
        }

        public LSBrokenItemState_Idle(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null)
        {
        }

        override protected void OnStateInit()
        {
            base.OnStateInit();
        }

        override protected void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        override protected void OnStateEnd()
        {
            base.OnStateEnd();
        }

        override protected void OnUpdate()
        {
            base.OnUpdate();
        }
        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSBrokenItemState_Idle)
            {
                LSBrokenItemState_Idle overValue = other as LSBrokenItemState_Idle;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
