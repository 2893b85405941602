/*
 * Drives a missile in flight. On entry it finds the controlling player, who is the owner's owner
 * when the owner is a launcher child and the owner otherwise, and sends that player
 * missile-control on. It starts sound, effect and animation, then sets motion either from a curve
 * or from the configured velocity and acceleration. A curve adds its per-frame offset to
 * CurveSpeed and may be aimed at a traced target. When the fly time plus any stuck frames runs
 * out, it releases player control, then explodes or destroys the missile according to
 * m_emDestroyRes. Hit and landing messages apply the configured hit and drop results, may trigger
 * a one-time owner flash and may launch a follow-up missile on ground contact.
 */
using GameData;
using System.Collections.Generic;
using System;
using libLockstep;
using System.Xml.Serialization;
using GFramework;
using DeepCopy;
using static GameData.XplMissileLaunch.StructMissileLaunch;
using static GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData;
using AbstractVisual;
using UnityEngine;

namespace BattleLogic
{
	[DeepCopy.Snapshot]
	public class LSMissileState_Flying : LSEntityState
	{
		/// <summary>
		/// Motion curve; null means the missile moves by plain velocity and acceleration instead.
		/// </summary>
		LSCurve flyingCurve;
		/// <summary>
		/// Curve length in frames; after it passes, the curve is sampled at its last frame.
		/// </summary>
		int curveFlyingTime;
		/// <summary>
		/// Extra frames added to the fly time, set by the MSG_MISSILE_STUCK message.
		/// </summary>
		int stuckTime;
		int accLiveTime = 0;
		LSMissileLauncherBehavior parentLaucherBehavior = null;
		bool bOwnerIsLaucher = false;
		LSEntity playerEntity = null;
		/// <summary>
		/// Makes the owner flash message go out at most once per flight.
		/// </summary>
		bool bCanCauseFlash = true;
		/// <summary>
		/// Curve offset already applied; each frame adds only the difference to the new sample.
		/// </summary>
		LSVector lastActFrameOffset = LSVector.Zero;

		public LSMissileState_Flying() { }
		public LSMissileState_Flying(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg<LSHitContext>((int)GameData.eLSEngine.LSSCE_EntityHitSuc, OnAttackSuc);
			RegisterMsg<LSHitContext>((int)GameData.eLSEngine.LSSCE_EntityHitSucVandalize, OnAttackSuc);
			RegisterMsg((int)Msg_State.MSG_ENTITY_ONGROUND, OnPlayerOnGround);
			RegisterMsg<int>((int)Msg_State.MSG_MISSILE_STUCK, OnMissileStuck);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);

			bCanCauseFlash = true;
			if (Parent.Owner != null)
			{
				// For a launcher child the player is one level further up, and the launcher keeps
				// count of how many of its children have ended.
				if (Parent.Owner.Kind == (int)eEntityKind.EEK_LauncherChild)
				{
					bOwnerIsLaucher = true;
					parentLaucherBehavior = (LSMissileLauncherBehavior)Parent.Owner.Behavior;
					playerEntity = Parent.Owner.Owner;
					if(playerEntity != null)
						playerEntity.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_MISSILE_CONTROL, true);
				}
				else
				{
					bOwnerIsLaucher = false;
					playerEntity = Parent.Owner;
					playerEntity.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_MISSILE_CONTROL, true);
				}
			}

			MissileTplData missileTplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
			if (missileTplData == null)
				throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID.ToString());
			LSMissileBehavior missileBehavior = (LSMissileBehavior)Parent.Behavior;
			Parent.Audio.PlayActionAudio(missileTplData.XplMissileData.m_strFlyingSoundID, true);
			LSEffectVisual.PlaySceneEffect(missileTplData.XplMissileData.m_strFlyingEffectID, Parent, Parent.Transform.Pos, false, true);
			if (!string.IsNullOrEmpty(missileTplData.XplMissileData.m_strAnimationID))
				Parent.Behavior.PlayAnim(missileTplData.XplMissileData.m_strAnimationID, (int)eAnimLoopType.NORMAL, false, "");

			accLiveTime = 0;

			flyingCurve  = missileBehavior.MissileParam.curve;
			if (flyingCurve != null)
			{
				curveFlyingTime = flyingCurve.CurveLength;
				lastActFrameOffset = LSVector.Zero;
				Parent.Transform.Vel = LSVector.Zero;

				//设置进入正确的朝向
				eTraceType tracetype = flyingCurve.GetCurveTraceType();
				// PARENT tracing skips targeting; other trace types turn the missile toward the
				// first entity found.
				if (tracetype != eTraceType.PARENT)
				{
					List<LSEntity> targetEntitys = new List<LSEntity>();
					Parent.EntityWorld.EntitySeekHelper.TraceEntity(
						Parent
						, targetEntitys
						, tracetype
						, eTraceLockType.ENEMYORALL
						, 0
						, 1);
					if (targetEntitys.Count > 0)
					{
						LSVector targetvec = targetEntitys[0].Transform.Pos - Parent.Transform.Pos;
						// FaceRight is set from the sign of the x gap, then x is forced negative.
						// Example: gap +40 gives FaceRight false and x -40; gap -40 gives
						// FaceRight true and x stays -40.
						Parent.Transform.FaceRight = targetvec.x <= 0;
						targetvec.x = -LSMathUtil.Abs(targetvec.x);
						flyingCurve.SetLastFramePos(targetvec);
					}
				}
			}
			else
			{
				// Non-curve flight uses the configured velocity and acceleration, with optional
				// rotation to the velocity direction and gravity.
				Parent.Transform.Vel = missileBehavior.MissileParam.ptVel;
				Parent.Transform.Acc = missileBehavior.MissileParam.ptAcc;
				
				if (missileBehavior.MissileLaunch.m_bRotateToVel)
				{
					if (Parent.Visual != null)
						Parent.Visual.RotateToVelDirection();
				}

				if (missileBehavior.MissileLaunch.m_bIsInTheAir)
				{
					Parent.Transform.InAir = true;
					Parent.Transform.EnableGravity = true;
				}
			}

			stuckTime = 0;
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			// Any physical movement left over from flight is stopped when the state is left.
			Parent.Transform.StopPhysicalTranslate();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (flyingCurve != null)
			{
				// Once the last frame's offset has been stored, sampling the same frame again adds
				// a zero difference, so the curve stops adding speed.
				if (accLiveTime > curveFlyingTime)
				{
					LSVector newFrameOffset = flyingCurve.Evaluate(curveFlyingTime);
					// CurveSpeed gathers per-frame steps. Example: offsets 0, 5 and 12 add 5 and
					// then 7.
					Parent.Transform.CurveSpeed += (newFrameOffset - lastActFrameOffset);
					lastActFrameOffset = newFrameOffset;
				}
				else
				{
					LSVector newFrameOffset = flyingCurve.Evaluate(accLiveTime);
					Parent.Transform.CurveSpeed += (newFrameOffset - lastActFrameOffset);
					// The offset is stored on every frame, including the last curve frame.
					lastActFrameOffset = newFrameOffset;
				}
			}
				
			// Counted after sampling, so the first update samples the curve at frame 0.
			accLiveTime++;
			float flyTime = 0.0f;

			if ((LSMissileBehavior)Parent.Behavior != null && ((LSMissileBehavior)Parent.Behavior).MissileLaunch != null)
			{
				// Example: m_nFlyTime 60 with stuckTime 10 ends the flight when the counter
				// reaches 70.
				flyTime = ((LSMissileBehavior)Parent.Behavior).MissileLaunch.m_nFlyTime + stuckTime;
			}
			else
			{
				flyTime = stuckTime;
			}

			if (accLiveTime >= flyTime)
			{
				if(Parent.Owner != null)
				{
					if(bOwnerIsLaucher)
					{
						// Each child adds to the launcher's delete count, and player control is
						// released only when the launcher reports that all of its children are to
						// be deleted.
						parentLaucherBehavior.AddChildDeleteCount();
						if(parentLaucherBehavior.IsAllChildTobeDelete())
						{
							if (playerEntity != null)
								playerEntity.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_MISSILE_CONTROL, false);
						}	
					}
					else
					{
						if (playerEntity != null)
							playerEntity.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_MISSILE_CONTROL, false);
					}
				}
				// DropToGround ends in the exploding state rather than plain destruction.
				if(eTimeOverResult.DropToGround == ((LSMissileBehavior)Parent.Behavior).MissileLaunch.m_emDestroyRes)
				{
					GotoBrotherState((int)StateTypeObserver.LSMovingMissileStateEvent_Exploding);
				}
				else
				{
					Parent.Destroy();
				}

				accLiveTime = 0;
			}
		}

		private void OnMissileStuck(int stuckFrame)
		{
			// The stuck frame count replaces the earlier value; it is not added to it.
			stuckTime = stuckFrame;
		}

		private void OnPlayerOnGround()
		{
			// On landing, the ground-hit effect and sound play first, then m_emDropRes decides
			// what happens to the missile.
			MissileParamData missileLaunchData = (Parent.Behavior as LSMissileBehavior).MissileLaunch;

			MissileTplData missileTplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
			LSEffectVisual.PlaySceneEffect(missileTplData.XplMissileData.m_strHitGroundEffectID, Parent, Parent.Transform.Pos, false, true);
			game.CurScene.SceneVisual.PlayAudioByID(missileTplData.XplMissileData.m_strHitGroundSoundID, true);


			// Bounce and Penetrate keep the missile flying; NewMissile switches to the
			// dropping-bomb state.
			switch (missileLaunchData.m_emDropRes)
			{
				//落地无效果
				case (eDropResult)eHitResult.Not:
					{
						Parent.Destroy();
					}
					break;
				//落地产生爆炸
				case (eDropResult)eHitResult.Bomb:
					{
						GotoBrotherState((int)StateTypeObserver.LSMovingMissileStateEvent_Exploding);
					}
					break;
				//落地弹跳
				case (eDropResult)eHitResult.Bounce:
					{
						
					}
					break;
				//穿透无效果
				case (eDropResult)eHitResult.Penetrate:
					{
					}
					break;
				//落地爆炸后新触发飞行道具
				case (eDropResult)eDropResult.NewMissile:
					{
						GotoBrotherState((int)StateTypeObserver.LSMovingMissileStateEvent_DroppingBomb);
					}
					break;
			}

			EventMissileHitLaunch eventMissileHitLaunch = null;
			MissileParamData missileparam = ((LSMissileBehavior)Parent.Behavior).MissileLaunch;
			if (missileparam.m_oEventMissileHitLaunchs != null)
			{
				// Only the first ground-type hit-launch entry is used.
				foreach(var itemMissile in missileparam.m_oEventMissileHitLaunchs)
				{
					if ((int)eMissileHitType.GROUND == itemMissile.m_nID)
					{
						eventMissileHitLaunch = itemMissile;
						break;
					}
				}
			}

			if(eventMissileHitLaunch != null)
			{
				// A template id of 0 means no follow-up. The owner's launcher fires the new
				// missile from this missile's position and passes the triggering skill id.
				if(eventMissileHitLaunch.m_nmissileTplId != 0 && Parent.Owner != null)
				{
					EntityTempData entityData = DataLayer.Instance.entityTempData;
					MissileTplData missileTpl = entityData.GetMissileTplData(eventMissileHitLaunch.m_nmissileTplId);

					Parent.Owner.MissileLauncher.InitPos = Parent.Transform.Pos;
					Parent.Owner.MissileLauncher.LaunchMissile(eventMissileHitLaunch.m_nmissileTplId, null, null, ((LSMissileBehavior)Parent.Behavior).TriggerSkillID);
				}
			}
				
		}

		public void OnAttackSuc(LSHitContext context)
		{
			MissileParamData missileLaunchData = (Parent.Behavior as LSMissileBehavior).MissileLaunch;

			// Runs before the hit result, so the flash and hit report happen even if the missile
			// is destroyed below.
			CheckMissileOwnerFlash(context);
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
						vel.x *=-1;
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

		private void CheckMissileOwnerFlash(LSHitContext entityTag)
		{
			// Handles the hit's attacking owner. The missile's own flash data wins; the launcher's
			// flash data is used only when the missile has none and its owner is a launcher. The
			// owner's skill logic is told of the hit on every call where an owner exists, flash or
			// not.
			MissileParamData missileLaunchData = (Parent.Behavior as LSMissileBehavior).MissileLaunch;
			if (entityTag == null)
				return;

			LSEntity owner = null;
			LSEntity target = entityTag.target;
			if (entityTag.attackOwner != null)
				owner = entityTag.attackOwner;

			if (owner != null)
			{
				if (missileLaunchData.m_oOwnerFlash != null)
				{
					if (bCanCauseFlash)
					{
						owner.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_FLASH_THROUGH, missileLaunchData.m_oOwnerFlash, target);
						bCanCauseFlash = false;
					}
				}
                else
				{
					if (bOwnerIsLaucher)
					{
						var laucherFlashData = parentLaucherBehavior.MissileLaunch.m_oOwnerFlash;
						if(laucherFlashData != null)
						{
							if (bCanCauseFlash)
							{
								owner.Behavior.StateMain.ProcessMsg((int)Msg_PlayerAction.MSG_PLAYER_FLASH_THROUGH, laucherFlashData, target);
								bCanCauseFlash = false;
							}
						}
					}
				}
				owner.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).SetMissileHit();
			}
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite(this)) return;

			if (other is LSMissileState_Flying)
			{
				LSMissileState_Flying castOther = other as LSMissileState_Flying;
				accLiveTime = castOther.accLiveTime;
				// A null launcher or curve is copied as null; otherwise the existing instance is
				// reused, or created if missing, and overwritten in place.
				if (castOther.parentLaucherBehavior == null)
				{
					parentLaucherBehavior = null;
				}
				else
				{
					if (parentLaucherBehavior == null)
						parentLaucherBehavior = new LSMissileLauncherBehavior();
					parentLaucherBehavior.Overwrite(castOther.parentLaucherBehavior);
				}
				bOwnerIsLaucher = castOther.bOwnerIsLaucher;
				// Entity references go through the snapshot helper rather than being copied
				// directly.
				playerEntity = SnapshotHelper.Overwrite_LSEntity(playerEntity, castOther.playerEntity);
				bCanCauseFlash = castOther.bCanCauseFlash;

				if (castOther.flyingCurve == null)
				{
					flyingCurve = null;
				}
				else
				{
					if (flyingCurve == null)
						flyingCurve = new LSCurve();
					flyingCurve.Overwrite(castOther.flyingCurve);
				}
				curveFlyingTime = castOther.curveFlyingTime;
				lastActFrameOffset = lastActFrameOffset.Overwrite(castOther.lastActFrameOffset);
				stuckTime = castOther.stuckTime;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}

	}
}
