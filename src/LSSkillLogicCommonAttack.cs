/*
 * Runs a combo of normal attack acts for one entity, one act per step in the skill's acting list.
 * OnSkillBegin clears the attack and run free flags and plays the act at NextStep. Each Update
 * first sends any buffered pre-skill input. Otherwise, if the cut window is open and an attack was
 * pressed, it plays the next act. When the current act's animation ends, OnActingNormalEnd moves
 * on if the act auto-advances and returns to idle if not. Wait-next-act ability data can redirect
 * which act index plays, and it is reset after each act starts and at skill end.
 */
namespace BattleLogic
{
	using System;
	using DeepCopy;
	using UnityEngine;

	using GameData;


	[Snapshot]
	public class LSSkillLogicCommonAttack : LSSkillLogicBase
	{
		public LSSkillLogicCommonAttack()
		{

		}

		public LSSkillLogicCommonAttack(LSGame game, LSEntity entity)
			: base(game, entity)
		{

		}

		public override void OnSkillBegin(object[] parameter)
		{
			base.OnSkillBegin(parameter);

			SkillLogicComponent.IsAckFree = false;
			SkillLogicComponent.IsRunFree = false;
			
			PlayAction(false);
		}

		public override void Update()
		{
			base.Update();

			if (SkillLogicComponent.IsUsePreskill)
			{
				// A charge skill reads the original press state before the request is made and
				// uses it only afterwards, so the charge unit is told the key is up when the
				// buffered input was not a press.
				if (Parent.LsSkill.IsChargeSkill(SkillLogicComponent.PreSkillInput))
				{
					bool IsOriginalPress = SkillLogicComponent.PreSkillInputIsKeyPress;
					Parent.LsSkill.RequestUsePreSkill(Parent.LsSkill.GetSkillIDByKeyDown(SkillLogicComponent.PreSkillInput));
					// Clearing the flag after each request means one buffered input produces one
					// request.
					SkillLogicComponent.IsUsePreskill = false;
					if (!IsOriginalPress)
					{
						Parent.LsSkill.ChargeSkillUnitSystem.SetPress(false);
					}
				}
				else
				{
					Parent.LsSkill.RequestUsePreSkill(Parent.LsSkill.GetSkillIDByKeyDown(SkillLogicComponent.PreSkillInput));
					SkillLogicComponent.IsUsePreskill = false;
				}
			}
			else if (SkillLogicComponent.CutAction && SkillLogicComponent.IsKeyDown)
			{
				PlayAction(false);
			}
		}

		public override void OnSkillEnd()
		{
			//攻击结束清掉空中滞留
			Parent.Transform.SetAirStay(false, false);

			AbilityData_WaitNextAct abilityData = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();
			abilityData.Reset();

			base.OnSkillEnd();

		}

		/// <summary>
		/// Acts only when NextStep lies in [0, maxAttackStep); with maxAttackStep 3, NextStep 3
		/// plays nothing and leaves every flag as it was.
		/// </summary>
		public override void PlayAction(bool DoImmediately = false)
		{
			var action = SkillLogicComponent;

			if (action.NextStep >= 0 && action.NextStep < action.maxAttackStep)
			{
				if (action.skillInfo != null)
				{
					if (action.baseSkill != null)
						action.baseSkill.m_curPlayActingIndex = action.NextStep;
					
					// The entity's hurt list is emptied before each new act, so that act starts
					// with no recorded hits.
					Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent);

					Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);
					Parent.Transform.SetFaceRight(SkillLogicComponent.InputVecDir);

					// The input flags are cleared so that a press made during the previous act
					// cannot chain the act after this one.
					action.IsKeyDown = false;
					action.CutAction = false;
					action.AttackSuc = false;
					action.IsLongPress = false;
					// Without wait data, the combo continues at NextStep. The data is reset below, so
					// it is used once.
					int curAct = action.NextStep;
					if(Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().CurWaitNextActData!=null)
						curAct = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().CurWaitNextActData.m_nWaitActingIndex;

					// Example: with NextStep 1 and a waiting index of 3, both counters become 3
					// and act 3 plays.
					action.nAttackStep = curAct;
					action.NextStep = curAct;
					Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().Reset();
					// If the acting list has no entry for the step, the counters still move but no
					// act plays.
					if (action.baseSkill.SkillActingList != null && action.baseSkill.SkillActingList.ContainsKey(action.NextStep))
					{
						PlaySkillAction(curAct, DoImmediately);
					}
				}

			}
		}

		public override void OnKeyDown(GameData.InputKeyDefine input)
		{
			base.OnKeyDown(input);
			AbilityData_WaitNextAct abilSkill = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();
			// Presses are recorded only while a next act is awaited, and only for PhysicAttack or
			// ChangeOperateInput; Update uses one only once CutAction is also set.
			if (abilSkill.WaitNextAction && (input == InputKeyDefine.PhysicAttack || InputKeyDefine.ChangeOperateInput == input))
			{
				SkillLogicComponent.IsKeyDown = true;
			}
		}

		public override void DirectInput(LSVector dir)
		{
			// The direction is stored before the base call, and PlayAction turns the entity to
			// face it.
			SkillLogicComponent.InputVecDir = dir;
			base.DirectInput(dir);
		}

		public override void OnActingNormalEnd(string ActingName)
		{
			LSSkillLogicComponent action = SkillLogicComponent;
			XplSkillTemplateNew.StructSkillTemplateNew skillInfo = action.skillInfo;
			if (action.baseSkill.SkillActingList != null && action.baseSkill.SkillActingList.ContainsKey(action.nAttackStep))
			{
				XplActTemplate.StructActTemplate current = action.baseSkill.SkillActingList[action.nAttackStep];
 				// Only the end of the current step's act counts; the end of any other act is
 				// ignored.
 				if (ActingName.Equals(action.baseSkill.SkillActingList[action.nAttackStep].m_strActID))
				{
					if (current.m_nAutoNext > 0 || action.bEditorPlay)
					{
						// Example: with maxAttackStep 3, the end of step 2 makes both counters 3,
						// so the skill goes to idle instead of playing.
						action.nAttackStep++;
						action.NextStep++;
						if (action.nAttackStep < action.maxAttackStep)
						{
							PlayAction(false);
						}
						else
						{
							GotoBrotherState((int)ELSStateType.IDEL);
						}
					}
					else
					{
						GotoBrotherState((int)ELSStateType.IDEL);
					}
				}
			}
		}

		//override 简单属性
		public override void Overwrite(EntitySystemBase other)
		{
			// When HasOverwrite reports this object as done, the method returns early and skips
			// both the base copy and the custom copy.
			if (HasOverwrite(this))
			{
				return;
			}

			if ((other as LSSkillLogicCommonAttack) != null)
			{
				var o = other as LSSkillLogicCommonAttack;
			}
			
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
