/*
 * Top state of a vehicle entity, which builds its Enter, Run and Leave sub-states through
 * LSEntityStateFactory and otherwise defers to LSEntityMainState.
 */
using GameData;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class LSVehicleMainState : LSEntityMainState
    {
        public LSVehicleMainState()
        {

        }

        public LSVehicleMainState(LSGame game, int stateid, LSState parent, LSBehavior baseAction)
            : base(game, stateid, parent, baseAction)
        {
        }
                
        /// <summary>
        /// [EntityState] override 创建该实体自注册的状态
        /// </summary>
        protected override void OnStateInit()
        {
            // Each sub-state gets this state as parent, and all three are added before
            // base.OnStateInit runs, so they already exist when the base initialises.
            AddSubState(LSEntityStateFactory.CreateState(this.game, (LSEntityStateType)CommonEntityState.Vehicle_Enter, this));
            AddSubState(LSEntityStateFactory.CreateState(this.game, (LSEntityStateType)CommonEntityState.Vehicle_Run, this));
            AddSubState(LSEntityStateFactory.CreateState(this.game, (LSEntityStateType)CommonEntityState.Vehicle_Leave, this));

            base.OnStateInit();
        }
        
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSVehicleMainState)
            {
                // No fields of its own to copy; only the base state is overwritten.
                LSVehicleMainState source = (other as LSVehicleMainState);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
