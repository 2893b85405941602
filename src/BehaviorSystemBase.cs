/*
 * Base class for behavior systems: its Overwrite does nothing when HasOverwrite is true, otherwise
 * runs the base copy and then Overwrite_Custom.
 */
namespace BattleLogic {
	public class BehaviorSystemBase : EntitySystemBase {

		public override void Overwrite(EntitySystemBase other)
        {
			if (HasOverwrite()) return;
			if (other is BehaviorSystemBase)
            {
				BehaviorSystemBase target = other as BehaviorSystemBase;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
    }
}
