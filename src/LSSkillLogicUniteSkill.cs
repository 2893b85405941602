/*
 * Handles the two casters of a paired unite skill: LSSkillLogicUniteSkill for the main caster and
 * LSSkillLogicUniteSubSkill for the sub caster. On begin, each caster sets a protect time from its
 * BePickSpanTime attribute, turns god mode on, starts a screen-effect countdown and plays its act.
 * Each Update counts that countdown down and ends the effect at zero, which turns god mode off.
 * The sub caster also moves itself every frame so that the centre of its TargetPos box matches the
 * main caster's. On end, both broadcast TeamUniteSkillEnd and report to the camp unite record when
 * they are the caster it names, so the pair is freed after both have finished.
 */
namespace BattleLogic
{
	using System;
	using System.Collections.Generic;
	using DeepCopy;
	using UnityEngine;
	using GameData;

	[Snapshot]
	public class LSSkillLogicUniteSubSkill : LSSkillLogicBase
	{
		public LSSkillLogicUniteSubSkill()
		{

		}

		public LSSkillLogicUniteSubSkill(LSGame game,LSEntity entity)
			: base(game, entity)
		{

		}

		public override void OnSkillBegin(object[] parameter)
		{
			base.OnSkillBegin(parameter);

			// The attribute value is cast to int, so any fraction is truncated.
			Parent.CountProtectComp.SetProtectTime((int)(Parent.Attribute.GetAttr(AttrID.AttrID_BePickSpanTime)), false);

			DoAllScreenEffect();

			PlayAction(false);
		}

		public void DoAllScreenEffect()
		{
			//技能时间和上帝模式有关
			SkillLogicComponent.IsScreenEffectting = true;
			// The countdown is three times FRAME_RATE and loses one per Update; at 30 it starts at
			// 90, reaches 0 after 90 calls and ends the effect on the 91st.
			SkillLogicComponent.ScreenEffectDuration = 3 * libLockstep.Config.FRAME_RATE;
			Parent.GodComp.ForceSetGod(true);
		}

		public void OnScreenEffectEnd()
		{
			SkillLogicComponent.IsScreenEffectting = false;

			Parent.GodComp.ForceSetGod(false);
		}

		public override void PlayAction(bool DoImmediately = false)
		{
			base.PlayAction(DoImmediately);
		}

		public override void Update()
		{
			base.Update();
			// The position follows the main caster whether or not the screen effect is still
			// running.
			UpdatePos();

			if (!SkillLogicComponent.IsScreenEffectting)
				return;

			if (SkillLogicComponent.ScreenEffectDuration > 0)
			{
				SkillLogicComponent.ScreenEffectDuration--;
			}
			else
			{
				OnScreenEffectEnd();
			}
		}

		public void UpdatePos()
		{
			if ( SkillLogicComponent.IsUnited && SkillLogicComponent.MainUnite != null)
			{
				//计算偏移量
				LSVector subOffsetPos = Parent.Model.GetAttackBox("TargetPos")._center;
				LSVector mainPos = SkillLogicComponent.MainUnite.Model.GetAttackBox("TargetPos")._center;

				//补偿 = 偏移量 - 目标位置
				LSVector newPos = mainPos - (subOffsetPos - Parent.Transform.Pos);
				Parent.Transform.SetPos(newPos, true);
			}
		}

		public override void OnSkillEnd()
		{
			base.OnSkillEnd();

			//先检查是否穿透墙壁
			LSVector tempposSub = Parent.Transform.Pos;
			// If the sub's end position is blocked, FixNextPos receives the main's position as the
			// start and the sub's as the destination, and the sub is placed at the adjusted
			// destination.
			if (game.GroundPickManager.PointBeBlocked(ref tempposSub))
			{
				LSVector tempposMain = SkillLogicComponent.MainUnite.Transform.Pos;
				LSVector dstpos = Parent.Transform.Pos;
				game.GroundPickManager.FixNextPos(ref tempposMain, ref dstpos);
				Parent.Transform.SetPos(dstpos, true);
			}

			// God mode is cleared here as well as in OnScreenEffectEnd, so it does not outlast the
			// skill whichever of the two comes first.
			Parent.GodComp.ForceSetGod(false);

			// 广播技能结束消息
			Broadcast(DgMsgID.TeamUniteSkillEnd);
			// The message names no caster and reaches both worlds, so the sub caster of a camp unite
			// reports to its own camp's manager, which frees the pair once the main caster has too.
			if (SkillLogicComponent.CampUnite.m_UseSubSkillPlayer == Parent)
				SkillLogicComponent.CampUnite.SubPlayerFinish();
		}


		//override 简单属性
		public override void Overwrite(EntitySystemBase other)
		{
			if (HasOverwrite(this))
			{
				return;
			}

			if ((other as LSSkillLogicUniteSubSkill) != null)
			{
				var o = other as LSSkillLogicUniteSubSkill;
			}

			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}

	[Snapshot]
	public class LSSkillLogicUniteSkill : LSSkillLogicBase
	{
		public LSSkillLogicUniteSkill()
		{

		}

		public LSSkillLogicUniteSkill(LSGame game, LSEntity entity)
			: base(game, entity)
		{

		}

		public override void OnSkillBegin(object[] parameter)
		{
			base.OnSkillBegin(parameter);

			Parent.CountProtectComp.SetProtectTime((int)(Parent.Attribute.GetAttr(AttrID.AttrID_BePickSpanTime)), false);

			LSEntity sub = SkillLogicComponent.SubUnite;

			DoAllScreenEffect();

			// The unite sound plays only when the skill info, its video data and the sound ID are
			// all present.
			if (SkillLogicComponent.skillInfo != null && SkillLogicComponent.skillInfo.m_oVideoData != null && !string.IsNullOrEmpty(SkillLogicComponent.skillInfo.m_oVideoData.m_strHetiUISound))
			{
				Parent.Audio.PlayAudioByID(SkillLogicComponent.skillInfo.m_oVideoData.m_strHetiUISound,true);
			}

			

			// The team fight UI is hidden and the joystick state message is sent only in team
			// mode, and only when the main or sub caster is the local player.
			if (game.GameDelegate is LSDelegate_Team)
			{
				if (Parent.IsLocalPlayer || sub.IsLocalPlayer)
				{
					if ((game.GameDelegate as LSDelegate_Team).OnHideTeamFightUI != null)
					{
						(game.GameDelegate as LSDelegate_Team).OnHideTeamFightUI();
					}

					game.GameMessenger.Broadcast(DgMsgID.UGUICtrlStateChange, "UGUI_JoystickCtrl");
				}
			}
			PlayAction(false);
		}

		public void DoAllScreenEffect()
		{
			//技能时间和上帝模式有关
			SkillLogicComponent.IsScreenEffectting = true;
			SkillLogicComponent.ScreenEffectDuration = 3 * libLockstep.Config.FRAME_RATE;
			Parent.GodComp.ForceSetGod(true);

			LSEntity sub = SkillLogicComponent.SubUnite;

			List<LSEntity> camCtrlList = new List<LSEntity>();
			// Both entries come from the caster's team unite record, main first and sub second,
			// and they are handed to the show-time UI.
			camCtrlList.Add(Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent.PlayerGUID).teamUniteSkill.m_MainPlayer);
			camCtrlList.Add(Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent.PlayerGUID).teamUniteSkill.m_SubPlayer);

			Global.Messenger.Broadcast<string, object>(DgMsgID.DoUI_ShowTime, "UIBattleUniteSkillControl", camCtrlList);
		}

		public void UnPartnerUnite()
		{
			LSEntity sub = SkillLogicComponent.SubUnite;
			if (sub != null)
			{
				LSVector spos = sub.Transform.Pos;//设置成当前位置不动，避免瞬移
				// The sub keeps its horizontal position and takes only the main's height, so it
				// does not jump sideways.
				spos.y = Parent.Transform.Pos.y;
				sub.Transform.SetPos(spos,true);
			}
		}

		public void OnScreenEffectEnd()
		{
			// The entity world's time scale is reset when the effect ends.
			Parent.EntityWorld.ClearTimeScale();

			SkillLogicComponent.IsScreenEffectting = false;
			LSEntity sub = SkillLogicComponent.SubUnite;
			this.Broadcast(DgMsgID.DoUI_CloseTime, "UIBattleUniteSkillControl");
			Parent.GodComp.ForceSetGod(false);
		}
		public override void Update()
		{
			base.Update();

			if (!SkillLogicComponent.IsScreenEffectting)
				return;


			if (SkillLogicComponent.ScreenEffectDuration > 0)
			{
				SkillLogicComponent.ScreenEffectDuration--;
			}
			else
			{
				OnScreenEffectEnd();
			}
		}

		public override void OnSkillEnd()
		{
			base.OnSkillEnd();


			// This restores the fight control UI for a local participant, which matches the hide
			// in OnSkillBegin.
			if (Parent.IsLocalPlayer ||SkillLogicComponent.SubUnite.IsLocalPlayer)
			{
				if (game.GameDelegate.OnReqShowFightContrlUI != null)
				{
					game.GameDelegate.OnReqShowFightContrlUI();
				}
			}

			if(Parent.EntityWorld.EntityManager != null)
			{
				Parent.EntityWorld.EntityManager.ShowOrHideAllHud(true);
			}

			Parent.GodComp.ForceSetGod(false);
			// 广播技能结束消息
			Broadcast(DgMsgID.TeamUniteSkillEnd);
			// The partner is released after the end broadcast and before the camp unite record is
			// told the main caster is done.
			UnPartnerUnite();
			// As the sub caster does: the pair is freed only after the partner is released.
			if (SkillLogicComponent.CampUnite.m_UseMainSkillPlayer == Parent)
				SkillLogicComponent.CampUnite.MainPlayerFinish();
		}

		//override 简单属性
		public override void Overwrite(EntitySystemBase other)
		{
			// Same guard as the sub caster: an object already overwritten skips the base copy and
			// the custom copy.
			if (HasOverwrite(this))
			{
				return;
			}

			if ((other as LSSkillLogicUniteSkill) != null)
			{
				var o = other as LSSkillLogicUniteSkill;
			}

			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
