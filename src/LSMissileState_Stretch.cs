/*
 * Runs a stretching missile through three stages keyed to absolute frame counts. Stage 1 starts
 * its velocity on the first update. At stage 1's frame it either binds an effect to the first
 * target or skips ahead to the end of stage 2. Stage 2's frame starts the stage 3 velocity, and
 * stage 3's frame destroys the missile. Each frame the particle scale comes from the horizontal
 * gap between the player's launch node and the missile. After stage 2, the missile is destroyed
 * once that gap changes sign against its facing. A Skill_End event also ends it early.
 */
using GameData;
using System;
using libLockstep;
using System.Xml.Serialization;
using GFramework;
using DeepCopy;
using AbstractVisual;
using static GameData.XplMissileLaunch.StructMissileLaunch.MissileParamData;
using static GameData.XplActTemplate.StructActTemplate.FrameData.Event;

namespace BattleLogic
{
	[DeepCopy.Snapshot]
	public class LSMissileState_Stretch : LSEntityState
	{
		/// <summary>
		/// Not part of the snapshot; it is reassigned on every OnStateBegin and Overwrite leaves it
		/// alone.
		/// </summary>
		[IgnoreSnapshot]
		public XplMissileLaunch.StructMissileLaunch.MissileParamData mMissileParamData;
		/// <summary>
		/// Binding effect shown while a target is held; it is disabled and dropped on destruction
		/// or state end.
		/// </summary>
		LSEffect strethEffect;
		int accLiveTime = 0;
		LSMissileLauncherBehavior parentLaucherBehavior = null;
		LSEntity playerEntity = null;

		public LSMissileState_Stretch() { }
		public LSMissileState_Stretch(LSGame game, int stateid, LSState parent) : base(game, stateid, parent) { }

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg<LSHitContext>((int)GameData.eLSEngine.LSSCE_EntityHitSuc, OnAttackSuc);
			RegisterMsg<SendEventToMissile>((int)LSEventType.ET_CALL_MISSILE, OnReceiveEvent);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			if (Parent.Owner != null)
			{
				if (Parent.Owner.Kind == (int)eEntityKind.EEK_LauncherChild)
				{
					parentLaucherBehavior = (LSMissileLauncherBehavior)Parent.Owner.Behavior;
					playerEntity = Parent.Owner.Owner;
				}
				else
				{
					playerEntity = Parent.Owner;
				}
			}

			mMissileParamData = ((LSMissileBehavior)Parent.Behavior).MissileLaunch;

			MissileTplData missileTplData = DataLayer.Instance.entityTempData.GetMissileTplData(Parent.TemplateID);
			if (missileTplData == null)
				throw new System.Exception("Invalid missile templateid :" + Parent.TemplateID.ToString());

			LSMissileBehavior missileBehavior = (LSMissileBehavior)Parent.Behavior;
			Parent.Audio.PlayActionAudio(missileTplData.XplMissileData.m_strFlyingSoundID, true);
			LSEffectVisual.PlaySceneEffect(missileTplData.XplMissileData.m_strFlyingEffectID, Parent, Parent.Transform.Pos, false, true);

			if (!string.IsNullOrEmpty(missileTplData.XplMissileData.m_strAnimationID))
				Parent.Behavior.PlayAnim(missileTplData.XplMissileData.m_strAnimationID, (int)eAnimLoopType.NORMAL, false, "");

			accLiveTime = 0;

			// The particle path comes from the stretch config, which must exist for this state.
			Parent.Visual.SetStretchParticlePath(missileBehavior.MissileLaunch.m_oStretch.m_strparticlePath);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			Parent.ProcessMsg((int)Msg_State.MSG_ENTITY_ENDSTATE, MsgDispatchDir.MsgDown);

			Parent.Transform.StopPhysicalTranslate();

			if (strethEffect != null)
			{
				strethEffect.SetEnable(false);
				strethEffect = null;
			}
		}

		void StartStage1(Stretch.Stage1 stageInfo)
		{
			LSVector len = stageInfo.m_vecVel;
			float particleAnchorPos = 0.5f;

			// Facing right mirrors the stage velocity and the effect anchor. Example: velocity
			// (8,0,0) becomes (-8,0,0) and the anchor becomes -0.5.
			if (Parent.Transform.FaceRight)
			{
				len.x *= -1;
				particleAnchorPos *= -1;
			}
			Parent.Transform.Vel = len;
			Parent.Visual.SetStretchEffectAnchor(particleAnchorPos);
		}

		void StartStage3(Stretch.Stage3 stageInfo)
		{
			LSVector len = stageInfo.m_vecVel;
			float particleAnchorPos = 0.5f;

			if (Parent.Transform.FaceRight)
			{
				len.x *= -1;
				particleAnchorPos *= -1;
			}
			Parent.Transform.Vel = len;
			Parent.Visual.SetStretchEffectAnchor(particleAnchorPos);
		}
		protected override void OnUpdate()
		{
			base.OnUpdate();
			accLiveTime++;

			if (accLiveTime == 1)
			{
				// The stage thresholds are absolute frame numbers, for example stage 1 at 10,
				// stage 2 at 25 and stage 3 at 40.
				StartStage1(mMissileParamData.m_oStretch.m_oStage1);
			}
			else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage1.m_nflyTime)
			{
				if (Parent.BehaviorData.TargetList.Count > 0)
				{
					if (playerEntity != null)
						playerEntity.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent).SetMissileHit();
					strethEffect = LSEffectVisual.PlaySceneEffect(mMissileParamData.m_oStretch.m_strBundingEffectID, Parent, Parent.BehaviorData.TargetList[0].Transform.Pos, false, true);
					strethEffect.SetEnable(true);
				}
				else
				{
					// Without a target the counter jumps to one frame before stage 2 ends.
					// Example: a stage 2 value of 25 sets it to 24, so the next update reaches 25
					// and starts stage 3.
					accLiveTime = mMissileParamData.m_oStretch.m_oStage2.m_nflyTime - 1;
				}
				// The missile stops at the end of stage 1 whether or not a target was found.
				Parent.Transform.Vel = LSVector.Zero;
			}
			else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage2.m_nflyTime)
			{
				StartStage3(mMissileParamData.m_oStretch.m_oStage3);
			}
			else if (accLiveTime == mMissileParamData.m_oStretch.m_oStage3.m_nflyTime)
			{
				MissileDestory();
			}

			if (strethEffect != null)
			{
				((EffectPlayer)strethEffect).SetPos(GameData.LSDataHelper.LSVector2U3DVector(Parent.Transform.Pos));
			}

			// Stays zero when no launch node is named; otherwise it is read from the player's
			// model.
			LSVector launchNodePos = LSVector.Zero;
			if (!string.IsNullOrEmpty(mMissileParamData.m_strLaunchNode))
			{
				launchNodePos = playerEntity.Model.GetAttackBoxPos(mMissileParamData.m_strLaunchNode);
			}

			// Example: launch node x 100, missile x 60 and offset x 0 give a scale of 40.
			long scale = launchNodePos.x - Parent.Transform.Pos.x + ((LSMissileBehavior)Parent.Behavior).MissileParam.offset.x;
			Parent.Visual.SetParticleScale((int)scale);

			// From stage 2 on, a gap whose sign disagrees with the facing ends the missile.
			// Example: facing right, dir 1 and scale -5 give -5, which destroys it.
			if (accLiveTime >= mMissileParamData.m_oStretch.m_oStage2.m_nflyTime)
			{
				int dir = Parent.Transform.FaceRight ? 1 : -1;
				if (scale * dir < 0)
				{
					MissileDestory();
				}
			}
		}
		void MissileDestory()
		{
			// Clears the particle scale, destroys the missile, resets the counter and disables the
			// binding effect, then sends the end-state message down to child states.
			Parent.Visual.SetParticleScale(0);
			Parent.Destroy();
			accLiveTime = 0;
			if (strethEffect != null)
			{
				strethEffect.SetEnable(false);
				strethEffect = null;
			}
			Parent.ProcessMsg((int)Msg_State.MSG_ENTITY_ENDSTATE, MsgDispatchDir.MsgDown);
		}
		public void OnReceiveEvent(GameData.XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile ActingEvent)
		{

			// Only Skill_End is acted on; all other skill events are ignored.
			switch (ActingEvent.m_emMissileEventEnum)
			{
				case eSkillToMissileEvent.Skill_End:
					MissileDestory();
					break;

				default:
					break;
			}
		}

		public void OnAttackSuc(LSHitContext context)
		{
		}

		public override void Overwrite(LSState other)
		{
			if (HasOverwrite(this)) return;

			if (other is LSMissileState_Stretch)
			{
				LSMissileState_Stretch castOther = other as LSMissileState_Stretch;
				// The binding effect and the parameter data are not copied here; only the counter,
				// the launcher and the player are.
				accLiveTime = castOther.accLiveTime;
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
				playerEntity = SnapshotHelper.Overwrite_LSEntity(playerEntity, castOther.playerEntity);
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
