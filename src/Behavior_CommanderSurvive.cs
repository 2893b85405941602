/*
 * Ends the life of pit entities, and of commander entities whose PitLiveForever is false. Each
 * Update either handles a pending IsCommanderLeave request or counts LiveTime down. Either path
 * ends in CommanderLeave, which sends the CommanderLeave message with lstLeaveParam to the parent
 * and dispatches it toward CollideChild.
 */
namespace BattleLogic { 
	public class Behavior_CommanderSurvive : BehaviorSystemBase {

		#region Custom
		
		#endregion
	
		#region Event / Func
		
		#endregion

		#region BehaviprData
		private BehaviorData_CommanderSurvive behaviorData;
		private BehaviorData_CommanderSurvive BehaviorData {
			get {
				if (behaviorData == null) behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_CommanderSurvive>(BehaviorDataKind.CommanderSurvive);
				return behaviorData;
			}
		}
		
		#endregion

		#region Unit System
		
		private void UpdateCommanderSurvive()
		{
			// Pits leave whatever PitLiveForever says; commanders are exempt while it is true.
			if (this.Parent.Kind == EntityKind.Pit || (this.Parent.Kind == EntityKind.Commander && !this.BehaviorData.PitLiveForever))
			{
				// A pending request wins over the timer, so LiveTime is not lowered on that frame.
				if (this.BehaviorData.IsCommanderLeave)
				{
					this.CommanderLeave();
					// The request is cleared once handled, so each request sends the message only
					// once.
					this.BehaviorData.IsCommanderLeave = false;
				}
				else if (BehaviorData.LiveTime > 0)
				{
					// With LiveTime 2, the first frame leaves 1 and the second frame reaches 0 and
					// leaves. A LiveTime of 0 or below never triggers.
					if (--BehaviorData.LiveTime == 0)
						CommanderLeave();
				}
			}
		}

		/// <summary>
		/// Virtual, so subclasses can change what leaving does.
		/// </summary>
		public virtual void CommanderLeave()
		{
			Parent.ProcessMsg(UnitMsg.CommanderLeave, BehaviorData.lstLeaveParam, MsgDispatchDir.CollideChild);
		}

		public override void Update() {
			UpdateCommanderSurvive();
		}
		#endregion

		#region Member Function
		
		#endregion
	
		
		public override void Overwrite(EntitySystemBase other)
		{
			if (HasOverwrite()) return;
			if (other is Behavior_CommanderSurvive)
			{
				Behavior_CommanderSurvive target = other as Behavior_CommanderSurvive;
				if (target.behaviorData == null)
					this.behaviorData = null;
				else
				{
					if (this.behaviorData == null)
						this.behaviorData = new BehaviorData_CommanderSurvive();
					this.behaviorData.Overwrite(target.behaviorData);
				}
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
    }
}
