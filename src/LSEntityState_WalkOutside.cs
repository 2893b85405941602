/*
 * Walk-out state: entry takes a target position from the first parameter and asks the behavior to
 * find a path there in the walk-outside path mode. Nothing else is done here, and snapshot restore
 * copies only the base state.
 */
using libLockstep;

namespace BattleLogic
{
	/// <summary>
	/// 进入状态
	/// </summary>
    [DeepCopy.Snapshot]
	public class LSEntityState_WalkOutside : LSEntityState
	{
		public LSEntityState_WalkOutside(){}
		
		public LSEntityState_WalkOutside(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
		{}

		/// <summary>
		/// Empty, so the base init does not run.
		/// </summary>
		protected override void OnStateInit()
		{
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			// Unboxing cast, so the first parameter must be an LSVector.
			LSVector targetPos = (LSVector)parameter[0];
			Parent.Behavior.TryFindPath( targetPos, PathWay.PW_WalkOutside );
		}

		//覆盖执行
		public override void Overwrite(LSState other)
		{
			if (LSBase.HasOverwrite(this)) return;
			if (other is LSEntityState_WalkOutside)
			{
				var o = other as LSEntityState_WalkOutside;
			}
			base.Overwrite(other);
			this.Overwrite_Custom(other);
		}
	}
}
