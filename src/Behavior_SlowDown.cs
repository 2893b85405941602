/*
 * Runs two separate per-frame timers on the parent: slowdown and be-hit acceleration. They only
 * tick while the parent's Halt is false. When a timer expires, its flag is cleared, its duration
 * is reset to 0 and the matching animation speed source is removed. Slowdown expiry also raises
 * nSlowDownCount and calls OnStuckFinished when it is set.
 */
namespace BattleLogic {
	public class Behavior_SlowDown : BehaviorSystemBase {
		
		#region Custom
		

		#endregion
	
		#region Event / Func

		#endregion

		#region BehaviprData
		private BehaviorData_SlowDown behaviorData;
		private BehaviorData_SlowDown BehaviorData {
			get {
				if (behaviorData == null) behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_SlowDown>(BehaviorDataKind.SlowDown);
				return behaviorData;
			}
		}
		#endregion

		#region Unit System

		private void UpdateStuck()
		{
			// With SlowDownDuration 1, the first unhalted update lowers it to 0 and ends the
			// slowdown.
			if (BehaviorData.bSlowDown == true)
			{
				--BehaviorData.SlowDownDuration;
				if (BehaviorData.SlowDownDuration <= 0)
				{
					// Counts each slowdown that runs out here.
					++BehaviorData.nSlowDownCount;
					BehaviorData.bSlowDown = false;
					BehaviorData.SlowDownDuration = 0;
					// Removes only the SlowDown speed source, leaving other sources such as
					// BeHitAcc in place.
					this.Parent.Model.ClearAnimSpeed(AnimSpeedSourceType.SlowDown);
					if (this.Parent.Behavior.OnStuckFinished != null)
					{
						this.Parent.Behavior.OnStuckFinished();
					}
				}
			}
			// Checked separately from the slowdown, so both timers can expire on the same frame.
			if (BehaviorData.bBehitAcc == true)
			{
				--BehaviorData.BehitAccDuration;
                if (BehaviorData.BehitAccDuration <= 0)
                {
					BehaviorData.bBehitAcc = false;
					BehaviorData.BehitAccDuration = 0;
					this.Parent.Model.ClearAnimSpeed(AnimSpeedSourceType.BeHitAcc);
                }
			}
		}

		public override void Update() {
			// While the parent is halted, neither duration is lowered, so both timers pause.
			if (this.Parent.BehaviorData.Halt == false)
				UpdateStuck();
		}
		#endregion

		#region Member Function
		#endregion
		
		
		public override void Overwrite(EntitySystemBase other)
		{
			if (HasOverwrite()) return;
			if (other is Behavior_SlowDown)
            {
				Behavior_SlowDown target = other as Behavior_SlowDown;
				if (target.behaviorData == null)
					this.behaviorData = null;
				else
				{
					if (this.behaviorData == null)
						this.behaviorData = new BehaviorData_SlowDown();
					this.behaviorData.Overwrite(target.behaviorData);
				}
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
