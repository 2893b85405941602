/*
 * Runs the frame countdown of a hit shake on the parent entity. Update calls UpdateShake only
 * while IsShakeFrame is set. Each call lowers ShakeFrame and logs it when predict command logging
 * is on. When the count reaches zero, OnShakeEnd puts the visual back at the logic position and
 * the shake flag is cleared. Until then, ShakeTemp keeps cycling down and reloading from ShakeFre.
 */
namespace BattleLogic {
	public class Behavior_BeAttackShake : BehaviorSystemBase {
		
		#region Custom
		#endregion
	
		#region Event / Func
		#endregion

		#region BehaviprData
		private BehaviorData_BeAttackShake behaviorData;
		/// <summary>
		/// Fetched from the parent's behavior data store on first use and cached, so later reads
		/// use the same object.
		/// </summary>
		private BehaviorData_BeAttackShake BehaviorData {
			get {
				if (behaviorData == null) 
					behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_BeAttackShake>(BehaviorDataKind.BeAttackShake);
				return behaviorData;
			}
		}
		#endregion

		#region Unit System
		#endregion

		#region Member Function

		public void OnShakeEnd()
		{
			//回复正常位置
			if (this.Parent.Visual != null)
			{
				// Snaps the visual to Transform.Pos, dropping whatever shake offset it was
				// showing; entities without a visual are skipped.
				this.Parent.Visual.SetPos(this.Parent.Transform.Pos, false, true);
			}
		}
		
		public void UpdateShake () {
			BehaviorData_BeAttackShake shakeData = BehaviorData;
			if (shakeData.IsShakeFrame) {
			    --shakeData.ShakeFrame;
			    if (PredictLogManager.GetInstance().PredictCommandLog)
			    {
			        PredictLogManager.GetInstance().AddData(game,Parent,$"UpdateShake:{shakeData.ShakeFrame}");
			    }
			    // With ShakeFrame 2 the first call leaves 1 and steps ShakeTemp, and the second
			    // call leaves 0 and ends the shake.
			    if (shakeData.ShakeFrame <= 0) {
					OnShakeEnd();
					shakeData.IsShakeFrame = false;
					shakeData.ShakeFrame = 0;
				} else {
					// With ShakeFre 3, ShakeTemp runs 3, 2, 1, then hits 0 and reloads to 3,
					// giving a three-frame cycle.
					--shakeData.ShakeTemp;
					if (shakeData.ShakeTemp <= 0) {
						shakeData.ShakeTemp = shakeData.ShakeFre;
					}
				}
			}
		}

		public override void Update()
		{
			if (BehaviorData.IsShakeFrame)
				UpdateShake();
		}
		#endregion
	
		
		public override void Overwrite(EntitySystemBase other)
        {
			if (HasOverwrite()) return;
			if(other is Behavior_BeAttackShake)
            {
				Behavior_BeAttackShake target = other as Behavior_BeAttackShake;
				// When the source has no cached data, this one drops its cache too, so the next
				// access fetches from Parent again.
				if (target.behaviorData == null)
					this.behaviorData = null;
				else
                {
					if (this.behaviorData == null)
						this.behaviorData = new BehaviorData_BeAttackShake();
					this.behaviorData.Overwrite(target.behaviorData);
				}
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
    }
}
