/*
 * Sets up the main state of a jump point entity: on init it builds Created, Idle and a custom Open
 * sub-state through LSEntityStateFactory, then selects Idle. Begin, end and update pass straight
 * to the base state. Overwrite copies another state into this one, skipping the work when
 * HasOverwrite reports this instance, otherwise running the base copy followed by
 * Overwrite_Custom.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]

    public class LSJumpPointState : LSEntityMainState
    {
        public LSJumpPointState() 
        {
        }

        public LSJumpPointState(LSGame game, LSBehavior action) : base(game, action) 
        {
        }

        public LSJumpPointState(LSGame game, int stateid, LSState parent, LSBehavior baseAction) : base(game, stateid, parent, baseAction)
        {
        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            // Each sub-state is built by the factory with this state as its parent.
            this.AddSubState(LSEntityStateFactory.CreateState(this.game, LSEntityStateType.Created, this));
            this.AddSubState(LSEntityStateFactory.CreateState(this.game, LSEntityStateType.Idle, this));
            // The open door (LSJumpPointBehavior.OnOpenDoor).
            this.AddSubState(LSEntityStateFactory.CreateState(this.game, (LSEntityStateType)CustomEntityTransSubState.Open, this));
            base.OnStateInit();
            // The sub-states must be added first; the jump point then starts in Idle rather than
            // Created.
            this.SetSubState((int)LSEntityStateType.Idle, null);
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

        public override void Overwrite(LSState other)
        {
            // An early return here means neither the base copy nor Overwrite_Custom runs for this
            // instance.
            if (HasOverwrite(this)) return;
            if (other is LSJumpPointState)
            {
                LSJumpPointState state = other as LSJumpPointState;
            }
            base.Overwrite(other);
            // Runs after the base copy has finished.
            Overwrite_Custom(other);
        }

    }

}
