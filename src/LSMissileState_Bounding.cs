/*
 * Keeps a missile attached to the entity that owns it for a limited number of frames. Each frame
 * the missile moves by the owner's movement since the last frame. If the owner's model has the
 * configured bounding node, the missile is instead placed at that box's centre and rotation plus
 * fixed offsets. The missile is destroyed when its fly time runs out or the owner dies, and a hit
 * result may destroy it, explode it or flip its velocity. While active, it follows the owner's
 * switch-brother event so it can move over to the brother entity.
 */
using GameData;
using System;
using libLockstep;
using System.Xml.Serialization;
using GFramework;
using DeepCopy;
using static GameData.XplMissileLaunch.StructMissileLaunch;
using static GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData;

namespace BattleLogic
{
	[DeepCopy.Snapshot]
	public class LSMissileState_Bounding : LSEntityState
	{
		/// <summary>
		/// Attachment settings from the launch config; when null, no node box is looked up and the
		/// missile only copies the owner's movement.
		/// </summary>
		GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData.BoundingData boundingData;
		/// <summary>
		/// Not part of the snapshot; Overwrite_Custom looks it up again from the owner's model
		/// instead.
		/// </summary>
		[IgnoreSnapshot]
		GameData.LSBox boundingBox;
		/// <summary>
		/// Owner position seen on the previous frame; the difference from it is the owner's
		/// movement for this frame.
		/// </summary>
		LSVector lastPos;
		/// <summary>
		/// Frames counted since OnStateBegin, compared against m_nFlyTime.
		/// </summary>
		int accLiveTime = 0;

		public LSMissileState_Bounding() { }
		public LSMissileState_Bounding(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg<LSHitContext>((int)GameData.eLSEngine.LSSCE_EntityHitSuc, OnAttackSuc);
			RegisterMsg<LSHitContext>((int)GameData.eLSEngine.LSSCE_EntityHitSucVandalize, OnAttackSuc);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);

			LSMissileBehavior missileBehavior = (LSMissileBehavior)Parent.Behavior;
			GameData.MissileTplData missileTplData = GameData.DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
			Parent.Audio.PlayActionAudio(missileTplData.XplMissileData.m_strFlyingSoundID, true);

			accLiveTime = 0;
			// Velocity is cleared because position comes from the owner each frame rather than
			// from the missile's own speed.
			Parent.Transform.Vel = LSVector.Zero;
			Parent.Transform.Acc = missileBehavior.MissileParam.ptAcc;
			boundingData = missileBehavior.MissileLaunch.m_oBoundingData;
			// Without an owner, lastPos and the box stay unset and OnUpdate only counts frames
			// until the fly time ends.
			if (Parent.Owner != null)
			{
				lastPos = Parent.Owner.Transform.Pos;
				if (boundingData != null)
					boundingBox = Parent.Owner.Model.GetAttackBox(boundingData.m_strBoundingNode);
				// This subscription is removed in OnStateDestroy, in the owner-death branch of
				// OnUpdate and in OnSwitchBrother before re-subscribing.
				if (Parent.Owner.SwitchBrother != null)
					Parent.Owner.SwitchBrother.OnSwitchBrother += OnSwitchBrother;
			}
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			boundingData = null;
			boundingBox = null;
		}

		protected override void OnStateDestroy()
		{
			base.OnStateDestroy();
			if (Parent.Owner != null && Parent.Owner.SwitchBrother != null)
				Parent.Owner.SwitchBrother.OnSwitchBrother -= OnSwitchBrother;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			accLiveTime++;
			// Example: with m_nFlyTime 30, frames 1 to 29 follow the owner and the 30th update
			// destroys the missile.
			if (accLiveTime >= ((LSMissileBehavior)Parent.Behavior).MissileLaunch.m_nFlyTime)
			{
				Parent.Destroy();
			}
			else if (Parent.Owner != null)
			{
				// Example: the owner moved from (10,0,0) to (13,0,0), so (3,0,0) is added to the
				// missile's position.
				LSVector diff = Parent.Owner.Transform.Pos - lastPos;
				Parent.Transform.SetPos(Parent.Transform.Pos + diff, true);
				// Refreshed only after the shift, so the next frame measures just that frame's
				// movement.
				lastPos = Parent.Owner.Transform.Pos;
				if (boundingBox != null)
				{
					// Absolute placement that replaces the shifted position set above; the box
					// centre plus the position offset becomes the new position.
					Parent.Transform.SetPos(boundingBox._center + new LSVector(boundingData.m_oPosOffset.m_nX, boundingData.m_oPosOffset.m_nY, boundingData.m_oPosOffset.m_nZ), true);
					Parent.Transform.Rotation = boundingBox.rotation + new LSVector(boundingData.m_oRotationOffset.m_nX, boundingData.m_oRotationOffset.m_nY, boundingData.m_oRotationOffset.m_nZ);
				}

				if (!Parent.Owner.Attribute.IsAlive)
				{
					// Unsubscribe before Owner is cleared, because SwitchBrother can no longer be
					// reached once Owner is null.
					if (Parent.Owner.SwitchBrother != null)
						Parent.Owner.SwitchBrother.OnSwitchBrother -= OnSwitchBrother;
					Parent.Owner = null;
					Parent.Destroy();
				}
			}
		}

		public void OnAttackSuc(LSHitContext context)
		{
			MissileParamData missileLaunchData = (Parent.Behavior as LSMissileBehavior).MissileLaunch;

			// The outcome of a successful hit comes from the launch config's m_emHitRes.
			switch (missileLaunchData.m_emHitRes)
			{
				//对地无效果
				case (eHitResult)eHitResult.Not:
					{
						Parent.Destroy();
					}
					break;
				//对地产生爆炸
				case (eHitResult)eHitResult.Bomb:
					{
						GotoBrotherState((int)StateTypeObserver.LSMovingMissileStateEvent_Exploding);
					}
					break;
				//对地弹跳
				case (eHitResult)eHitResult.Bounce:
					{
						//设置速度
						LSVector vel = Parent.Transform.Vel;
						// Bounce mirrors only the horizontal component; y and z are kept.
						vel.x *= -1;
						Parent.Transform.Vel = vel;
					}
					break;
				//穿透无效果
				case (eHitResult)eHitResult.Penetrate:
					{
					}
					break;
			}
		}

		private void OnSwitchBrother(LSEntity brother)
		{
			// Switches are ignored while there is no owner, no attribute data or the owner is
			// dead.
			if (Parent.Owner == null)
				return;
			if (Parent.Owner.Attribute == null)
				return;
			if (!Parent.Owner.Attribute.IsAlive)
				return;
			if (Parent.Owner.SwitchBrother != null)
			{
				Parent.Owner.SwitchBrother.OnSwitchBrother -= OnSwitchBrother;
				// The handler moves from the old owner to the brother, and lastPos is reset so the
				// next diff does not jump by the distance between them.
				Parent.Owner = brother;
				Parent.Owner.SwitchBrother.OnSwitchBrother += OnSwitchBrother;
				lastPos = Parent.Owner.Transform.Pos;
				if (boundingData != null)
					boundingBox = Parent.Owner.Model.GetAttackBox(boundingData.m_strBoundingNode);
			}
		}

		public override void Overwrite_Custom(LSState other)
		{
			base.Overwrite_Custom(other);
			LSMissileState_Bounding castOther = other as LSMissileState_Bounding;
			// boundingBox is not snapshotted, so only its presence is mirrored: null if the other
			// state has none, otherwise looked up again from this owner's model.
			if(castOther.boundingBox == null)
            {
				boundingBox = null;
            }
			else
            {
				if (boundingData != null)
					boundingBox = Parent.Owner.Model.GetAttackBox(boundingData.m_strBoundingNode);
			}
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite(this)) return;

			if (other is LSMissileState_Bounding)
			{
				LSMissileState_Bounding castOther = other as LSMissileState_Bounding;
				accLiveTime = castOther.accLiveTime;
				boundingData = castOther.boundingData;
				// Fields are copied before Overwrite_Custom runs, so boundingData is already in
				// place for the box lookup.
				lastPos = lastPos.Overwrite(castOther.lastPos);
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
