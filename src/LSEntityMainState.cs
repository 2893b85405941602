using GameData;

namespace BattleLogic
{
    /// <summary>
    /// Top state of one of an entity's state machines (main, hero special, boss special). Its
    /// sub-states are keyed by LSEntityStateType ids; it also keeps the flags other code leaves for
    /// the next idle (pending counter attack, pending map push, pit self-kill) and the switches set
    /// from templates.
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSEntityMainState : LSEntityState
    {
        /// <summary>
        /// A counter attack waits for the next idle.
        /// </summary>
        public bool WaitDoCounterAttack = false;
        /// <summary>
        /// A map push entrance waits for the next idle.
        /// </summary>
        public bool WaitEnterPushMap = false;
        /// <summary>
        /// The entity is killing itself in a pit; idle plays no acting.
        /// </summary>
        public bool PitKillSelf = false;
        /// <summary>
        /// The entity has an extended action set.
        /// </summary>
        public bool EnableExtendAction = false;
        /// <summary>
        /// Standing up may turn into the shock skill.
        /// </summary>
        public bool EnableShockWhileStandUp = false;

        public LSEntityMainState()
            : base()
        {
        }

        public LSEntityMainState(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {
        }

        /// <summary>
        /// A top main state (id 0, no parent) of the given behaviour.
        /// </summary>
        public LSEntityMainState(LSGame game, LSBehavior baseAction)
            : base(game, 0, null, baseAction)
        {
        }

        public LSEntityMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {
        }

        /// <summary>
        /// Id of the active sub-state, or LSES_INVALID when none is active.
        /// </summary>
        public LSEntityStateType GetCurrentChildStateID()
        {
            if (CurSubState == null)
                return LSEntityStateType.LSES_INVALID;
            return (LSEntityStateType)CurSubState.StateID;
        }

        public bool GotoSubState(LSEntityStateType type)
        {
            return GotoSubState((int)type);
        }

        public bool GotoSubState(LSEntityStateType type, params object[] command)
        {
            return GotoSubState((int)type, command);
        }

        public LSEntityState GetCurrentChildState()
        {
            return CurSubState as LSEntityState;
        }

        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSEntityMainState)
            {
                LSEntityMainState o = other as LSEntityMainState;
                WaitDoCounterAttack = o.WaitDoCounterAttack;
                WaitEnterPushMap = o.WaitEnterPushMap;
                PitKillSelf = o.PitKillSelf;
                EnableExtendAction = o.EnableExtendAction;
                EnableShockWhileStandUp = o.EnableShockWhileStandUp;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
