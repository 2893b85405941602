/*
 * A hit-reaction state whose init, begin, end and update all pass straight to
 * LSEntityState_BaseBeAttack. OnActingNormalEnd is overridden with an empty body, so a normal
 * acting end has no effect here. Overwrite copies only base state.
 */
using BattleLogic;
using libLockstep;
using GameData;
using DeepCopy;

namespace BattleLogic
{

    [Snapshot]
    public class LSEntityStateBeAttack_Acting: LSEntityState_BaseBeAttack
    {
        public LSEntityStateBeAttack_Acting()
            : base()
        {
        }

        public LSEntityStateBeAttack_Acting(LSGame game, int stateid, LSState parent)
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
        /// <summary>
        /// The empty body means the base class's handling of a normal acting end is not run while
        /// in this state.
        /// </summary>
        public override void OnActingNormalEnd(string ActingName)
        {
        }
        public override void Overwrite(LSState other)
        {
            // Returns at once if this object has already been overwritten; otherwise the base and
            // custom parts are copied.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSEntityStateBeAttack_Acting)
            {
                LSEntityStateBeAttack_Acting target = other as LSEntityStateBeAttack_Acting;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
