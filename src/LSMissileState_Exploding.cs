/*
 * Final stage of a missile. It turns the missile inactive, then plays its exploding sound and its
 * exploding effect once at its current position and facing. It then counts frames until LIVE_TIME
 * and destroys the missile. Overwrite copies only the frame counter for snapshot restores.
 */
using GameData;
using System;
using libLockstep;
using System.Xml.Serialization;
using GFramework;
using DeepCopy;
using static GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData;
using AbstractVisual;

namespace BattleLogic
{
	[DeepCopy.Snapshot]
	public class LSMissileState_Exploding : LSEntityState
	{
		/// <summary>
		/// Five seconds' worth of frames; for example, a frame rate of 30 gives 150 updates before
		/// destruction.
		/// </summary>
		readonly int LIVE_TIME = 5 * Config.FRAME_RATE;
		int accLiveTime = 0;

		public LSMissileState_Exploding() { }
		public LSMissileState_Exploding(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);

			(Parent.Behavior as LSMissileBehavior).SetMissileActive(false);

			MissileTplData missileTplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
			// A missing template is treated as fatal before any sound or effect is started.
			if (missileTplData == null)
				throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID.ToString());
			game.CurScene.SceneVisual.PlayAudioByID(missileTplData.XplMissileData.m_strExplodingSoundID, true);
			LSEffectVisual.PlaySceneEffect(missileTplData.XplMissileData.m_strExplodingEffectID, Parent, Parent.Transform.Pos, false, Parent.Transform.FaceRight);

			accLiveTime = 0;
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			accLiveTime++;
			// Destruction happens on the update where the counter first reaches LIVE_TIME; the
			// counter is reset along with it.
			if (accLiveTime >= LIVE_TIME)
			{
				accLiveTime = 0;
				Parent.Destroy();
			}
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite(this)) return;

			if (other is LSMissileState_Exploding)
			{
				LSMissileState_Exploding castOther = other as LSMissileState_Exploding;
				accLiveTime = castOther.accLiveTime;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
