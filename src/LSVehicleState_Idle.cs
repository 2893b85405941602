/*
 * Vehicle idle state whose entry only runs the base entry and whose Overwrite, having no fields of
 * its own, only forwards to the base.
 */
using GameData;


namespace BattleLogic
{
	[DeepCopy.Snapshot]
	public class LSVehicleState_Idle : LSEntityState
	{
		public LSVehicleState_Idle()
		{

		}
		public LSVehicleState_Idle(LSGame game, int stateid, LSState parent) 
			: base(game, stateid, parent, null)
		{

		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
		}
        
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSVehicleState_Idle)
            {
                LSVehicleState_Idle source = (other as LSVehicleState_Idle);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
	}
}
