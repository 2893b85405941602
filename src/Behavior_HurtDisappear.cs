/*
 * Hides the parent entity for a time after a hit, then shows it again at an offset. When
 * IsStartBegin is set, Update hides the entity at once if there is no delay, plays the begin sound
 * and clears the flag. Every frame, UpdateHurtDisappear first counts the delay down, hiding the
 * entity when it hits zero, then counts the hidden duration down. When the duration runs out it
 * shows the entity, plays the end sound and moves it by a facing-mirrored offset, unless the
 * target is out of bounds.
 */
namespace BattleLogic {
	public class Behavior_HurtDisappear : BehaviorSystemBase {
		
		#region Custom

		#endregion
	
		#region Event / Func
		
		#endregion

		#region BehaviprData
		private BehaviorData_HurtDisappear behaviorData;
		private BehaviorData_HurtDisappear BehaviorData {
			get {
				if (behaviorData == null) behaviorData = Parent.BehaviorData.GetBehaviorData<BehaviorData_HurtDisappear>(BehaviorDataKind.HurtDisappear);
				return behaviorData;
			}
		}
		#endregion

		#region Unit System

		public override void Update () {
			//隐身
			if (BehaviorData.IsStartBegin) {
				// A zero delay hides the entity on this frame; otherwise UpdateHurtDisappear hides
				// it once the delay has counted to zero.
				if (BehaviorData.HurtDisppearDelayDurate == 0) {
					SetInHurtDisappear(true);
				}
				Parent.Audio.PlayVoiceAudio(BehaviorData.CurHurtDisappear.m_strBeginSound, true);
				BehaviorData.IsStartBegin = false;
			}
			// This also runs on the start frame, so the duration already drops on the frame the
			// entity hides. With duration 3 it is shown again on the third frame.
			UpdateHurtDisappear();
		}
		#endregion

		#region Member Function


		public void UpdateHurtDisappear() {
			if (BehaviorData.HurtDisppearDelayDurate > 0)
			{
				--BehaviorData.HurtDisppearDelayDurate;
				if (BehaviorData.HurtDisppearDelayDurate <= 0)
				{
					SetInHurtDisappear(true);
				}
			}
			if (BehaviorData.IsInHurtDisappear)
			{
				BehaviorData.HurtDisppearDurate -= 1;
				if (BehaviorData.HurtDisppearDurate <= 0)
				{
					SetInHurtDisappear(false);
					BehaviorData.HurtDisppearDurate = 0;
					Parent.Audio.PlayVoiceAudio(BehaviorData.CurHurtDisappear.m_strEndSound, true);
					
					//传送回撤
					var pos = BehaviorData.CurHurtDisappear.m_vecHurtdisappearRelatPos;
					// The x offset is mirrored when facing right, so an offset x of 2 becomes -2.
					pos.x = Parent.Transform.FaceRight ? -pos.x : pos.x;
					pos += Parent.Transform.Pos;
					
					// The position is passed by ref. When TestOutBound returns true, the entity
					// stays where it is.
					if (!game.GroundPickManager.TestOutBound(ref pos))
					{
						Parent.Transform.SetPos(pos, false);
					}
				}
			}
		}

		public void SetInHurtDisappear(bool HurtDisappear) {
			// Only a real state change toggles rendering and buff visuals, so repeated calls have
			// no effect.
			if (BehaviorData.IsInHurtDisappear != HurtDisappear) {
				BehaviorData.IsInHurtDisappear = HurtDisappear;
				Parent.SetRender(!HurtDisappear);
				Parent.BuffSystem.OnBuffRenderShow(!HurtDisappear);
			}
		}
		#endregion	
		
		public override void Overwrite(EntitySystemBase other)
        {
			if (HasOverwrite()) return;
			if(other is Behavior_HurtDisappear)
            {
				Behavior_HurtDisappear target = other as Behavior_HurtDisappear;
				if (target.behaviorData == null)
					this.behaviorData = null;
				else
                {
					if (this.behaviorData == null)
						this.behaviorData = new BehaviorData_HurtDisappear();
					this.behaviorData.Overwrite(target.behaviorData);
				}
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
    }
}
