using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Base of the entrance and exit states (walking in, jumping in, leaving, commander
    /// activation). Sub-states are keyed by LSEntityEntranceStateType ids.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityEntranceState : LSEntityState
    {
        public LSEntityEntranceState()
            : base()
        {
        }

        public LSEntityEntranceState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        public LSEntityEntranceState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {
        }

        /// <summary>
        /// The entrance state this one hangs under, or null at the top.
        /// </summary>
        public new LSEntityEntranceState GetParent()
        {
            return _parentState as LSEntityEntranceState;
        }

        /// <summary>
        /// Id of the active sub-state, or None when none is active.
        /// </summary>
        public LSEntityEntranceStateType GetCurrentChildStateID()
        {
            if (CurSubState == null)
                return LSEntityEntranceStateType.None;
            return (LSEntityEntranceStateType)CurSubState.StateID;
        }

        /// <summary>
        /// An entrance or exit step tells the entrance state that runs it that it is done
        /// (DgMsgID.ActionOk) or could not be done (DgMsgID.ActionFail).
        /// </summary>
        protected void EntranceStepDone(bool ok)
        {
            ProcessMsg((int)(ok ? DgMsgID.ActionOk : DgMsgID.ActionFail), MsgDispatchDir.TO_PARENT);
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
