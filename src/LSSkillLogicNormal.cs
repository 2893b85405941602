/*
 * Drives a normal multi-step skill. It plays the first action on start and uses
 * AbilityData_WaitNextAct to turn key presses inside a wait window into a jump to a configured
 * action. It advances on qualifying hits, switches steps when hit, and reacts to summon-death
 * events. It also replays a buffered pre-skill input during Update. For trick skills, the cooldown
 * starts when the combo ends without a valid follow-up.
 */
using UnityEngine;
using System;
using GameData;
using protocol;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSSkillLogicNormal : LSSkillLogicBase
    {

        public LSSkillLogicNormal() : base()
        {
        }

        public LSSkillLogicNormal(LSGame game, LSEntity entity)
            : base(game, entity)
        {
            // Handlers are registered only by this constructor; the parameterless constructor
            // registers none.
            RegisterMsg<LSHitContext>((int)EnumLSEntityState.SkillForceHit, OnAttackSuc);
            RegisterMsg((int)EnumLSEntityState.SkillLogicBeAttack, OnBeAttack);
            RegisterMsg<string, int>((int)EnumLSEntityState.SkillSummonedDead, OnSummonedDead);
        }

        public override void OnSkillBegin(object[] parameter)
        {
            base.OnSkillBegin(parameter);

            // Movement stops when the skill starts.
            Parent.Transform.Vel = LSVector.Zero;

            PlayAction();
        }

        public override void Update()
        {
            base.Update();

            if (SkillLogicComponent.IsUsePreskill)
            {
                // A buffered charge-skill input is replayed as a request. If the key was already
                // up, a release follows at once so the charge does not keep running. The flag is
                // cleared so the input replays only once.
                if (Parent.LsSkill.IsChargeSkill(SkillLogicComponent.PreSkillInput))
                {
                    bool isPress = SkillLogicComponent.PreSkillInputIsKeyPress;
                    Parent.LsSkill.RequestUsePreSkill(Parent.LsSkill.GetSkillIDByKeyDown(SkillLogicComponent.PreSkillInput));
                    SkillLogicComponent.IsUsePreskill = false;
                    if (!isPress)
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
        }

        
        public override void OnSkillEnd()
        {
            Parent.Transform.SetAirStay(false, false);

            if (SkillLogicComponent.baseSkill != null)
            {
                SkillLogicComponent.baseSkill.IsPressTrigger = false;
            }

            //清除等待下一次Action的信息
            AbilityData_WaitNextAct waitNextAct = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();
            // A skill still waiting for its trick trigger ends the trick cooldown and starts its
            // normal cooldown. Otherwise only the trick cooldown ends.
            if (SkillLogicComponent.baseSkill != null && SkillLogicComponent.baseSkill.bWaitForTrickSkillTrigger)
            {
                SkillLogicComponent.baseSkill.EndTrickSkillCoolDown();
                SkillLogicComponent.baseSkill.StartCoolDown();
            }
            else
            {
                if (SkillLogicComponent.baseSkill != null)
                    SkillLogicComponent.baseSkill.EndTrickSkillCoolDown();
            }

            // The wait data is cleared after the cooldown decision, so the next skill starts with
            // no pending combo window.
            waitNextAct.Reset();
            


            base.OnSkillEnd();
        }


        public override void OnKeyDown(InputKeyDefine input)
        {
            LSSkillLogicComponent skillComp = SkillLogicComponent;
            AbilityData_WaitNextAct waitNextAct = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();

            // Base handling runs before the wait window is checked.
            base.OnKeyDown(input);
            //处理长按
            if (skillComp.IsPressPara)
            {
                // While a wait window is open, a skill in cooldown closes the window; otherwise
                // the press counts as a long press.
                if (waitNextAct.WaitNextAction)
                {
                    if (skillComp.baseSkill.IsInCD)
                    {
                        waitNextAct.WaitNextAction = false;
                        waitNextAct.CurWaitNextActData = null;

                    }
                    else
                    {
                        skillComp.IsLongPress = true;
                        skillComp.baseSkill.IsPressTrigger = false;
                    }

                }
            }

            //处理Act切换
            if (waitNextAct.WaitNextAction)
            {
                // Combo switch: a skill in cooldown drops the window. Otherwise the key must be in
                // m_arrNextPressKeyID, and NextStep becomes m_nWaitActingIndex.
                if (skillComp.baseSkill.IsInCD)
                {
                    waitNextAct.WaitNextAction = false;
                    waitNextAct.CurWaitNextActData = null;

                }
                else
                {
                    if (skillComp.skillInfo != null && input != InputKeyDefine.Key_NULL && waitNextAct.CurWaitNextActData != null && waitNextAct.CurWaitNextActData.m_arrNextPressKeyID != null && waitNextAct.CurWaitNextActData.m_arrNextPressKeyID.Contains((short)input))
                    {
                        skillComp.NextStep = waitNextAct.CurWaitNextActData.m_nWaitActingIndex;

                        // When the current action must finish first, the press is only recorded
                        // and OnActingNormalEnd plays the next action.
                        if (waitNextAct.WaitCurActionEnd)
                        {
                            waitNextAct.PressKeyDown = true;
                        }
                        else
                        {
                            string curAni = Parent.BehaviorData.CurActing.CurAnimationName;

                            // When switching immediately, end-of-animation effects of the current
                            // animation are cleared before the jump.
                            Parent.Model.ClearWhileAniEndEffect(curAni);
                            if(waitNextAct.CurWaitNextActData.m_arrNextPressKeyID.Count == 0)
                            {
                                if(skillComp.baseSkill != null)
                                {
                                    skillComp.baseSkill.EndTrickSkillCoolDown();
                                    skillComp.baseSkill.StartCoolDown();
                                }
                            }
                            //重置等待下次按键状态 - 为了兼容之后的指令操作
                            waitNextAct.WaitNextAction = false;
                            // The window is reset before PlayAction, so a later key is not taken
                            // as a combo input.
                            waitNextAct.CurWaitNextActData = null;

                            PlayAction();
                        }


                    }
                }
            }

        }

        public override void OnActingNormalEnd(string strName)
        {
            AbilityData_WaitNextAct waitNextAct = Parent.GetSkillAbilityData<AbilityData_WaitNextAct>();
            var skill = SkillLogicComponent.baseSkill;

            // A key accepted while waiting for the action's end plays the next action now, instead
            // of ending the skill.
            if (waitNextAct.PressKeyDown && waitNextAct.WaitNextAction)
            {
                if (waitNextAct.CurWaitNextActData.m_arrNextPressKeyID.Count == 0)
                {
                    if (skill != null)
                    {
                        skill.EndTrickSkillCoolDown();
                        skill.StartCoolDown();
                    }
                }
                PlayAction();
            }
            else
            {
                //按键没生效
                if (waitNextAct.WaitNextAction)
                {
                    // The window closed without a valid key, so a trick skill starts its cooldown
                    // before the normal end.
                    if (skill != null && skill.bWaitForTrickSkillTrigger)
                    {
                        skill.EndTrickSkillCoolDown();
                        skill.StartCoolDown();
                    }
                }
                base.OnActingNormalEnd(strName); 
            }
        }

        public void OnAttackSuc(LSHitContext context)
        {
            if (SkillLogicComponent.baseSkill != null)
            {
                int baseSkillID = SkillLogicComponent.baseSkill.GetSkillID();
                int skillID = context.damageData.nSkillID;
                {
                    // Only hits from this skill's own ID count. The skill cuts to the next action
                    // when the current step's m_nHitNextCut is positive and the target is a
                    // character, monster or summon.
                    if (baseSkillID == skillID)
                    {
                        SkillLogicComponent.AttackSuc = true;
                        if (SkillLogicComponent.baseSkill != null && SkillLogicComponent.baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nHitNextCut > 0  && (context.target.IsCharacter || context.target.IsMonster || context.target.IsSummon))
                        {
                            PlayNextAction();
                        }
                    }

                }
            }

            SetDoEventReturnFlag(false);
        }

        public void OnBeAttack()
        {
            SkillLogicComponent.BeAttack = true;
            var skillInfo = SkillLogicComponent.skillInfo;

            //处理受击 - 连段中断
            if (skillInfo.m_oBeAttackSwitchSkillData != null)
            {
                // Hit interruption happens only when the current step equals
                // m_nCommonSkillEndActionIndex - 1. For example, end index 3 at step 2 jumps to
                // begin index - 1, and a step at or past maxAttackStep goes idle.
                if (skillInfo.m_oBeAttackSwitchSkillData.m_bIsImmediate)
                {
                    if (skillInfo.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex > 0 && SkillLogicComponent.nAttackStep == skillInfo.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex - 1)
                    {
                        SkillLogicComponent.nAttackStep = skillInfo.m_oBeAttackSwitchSkillData.m_nSwitchSkillBeginActionIndex - 1; 
                        SkillLogicComponent.NextStep = SkillLogicComponent.nAttackStep;
                        if (SkillLogicComponent.nAttackStep >= SkillLogicComponent.maxAttackStep)
                        {
                            GotoBrotherState((int)EnumLSEntityState.Idle);
                        }
                        else
                        {
                            if (skillInfo.m_nSort == 8 && Parent.IsCharacter)
                            {
                                game.ProcessGameMsg<LSEntity>(Parent.EntityWorld, 162, Parent);
                            }
                            PlayAction();
                        }
                    }
                }
            }
        }

        public void OnSummonedDead(string deadEventType, int deadEvetParam1)
        {
            string[] values = deadEventType.Split('|');

            // Codes separated by '|' run in order; for example, "2|1" kills all summons and then
            // advances the action. Code 4 can return early and skip the codes after it.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] == "1")
                {
                    PlayNextAction();
                }

                if (values[i] == "2")
                {
                    LSSummonComp comp = Parent.GetComponent<LSSummonComp>();
                    if (comp != null)
                    {
                        comp.KillAllMembersSelf();
                    }
                }
                else if (values[i] == "3")
                {
                    LSSummonComp comp = Parent.GetComponent<LSSummonComp>();
                    if (comp != null)
                    {
                        comp.AllMembersLeave();
                    }
                }
                else if (values[i] == "4")
                {
                    // Needs a positive buff ID with an existing template, plus summon and buff
                    // components. If any is missing, the handler logs and stops.
                    if (deadEvetParam1 > 0)
                    {
                        BuffTemplateData buffData = DataLayer.Instance.buffTemplateData;
                        BuffTemplate buffTemplate = buffData.GetBuffTemp(deadEvetParam1);
                        LSSummonComp comp = Parent.GetComponent<LSSummonComp>();
                        if (comp == null)
                        {
                            LSLog.LogError(string.Format("{0} 召唤物死亡事件后主人没有获取到LSSummonComp", Parent.BuddyID));
                            return;
                        }

                        if (buffTemplate == null)
                        {
                            LSLog.LogError(string.Format("获取不到Buff:{0}", deadEvetParam1));
                            return;
                        }

                        LSBuff buff = Parent.GetComponent<LSBuff>();
                        if (buff == null)
                        {
                            LSLog.LogError(string.Format("{0} 召唤物死亡事件后主人没有获取到LSBuff", Parent.BuddyID));
                            return;
                        }

                        buff.ReduceBuffBy(deadEvetParam1);
                    }
                }
                else if (values[i] == "5")
                {
                    // Advances only once no summons remain.
                    if(!Parent.HasSummon())
                    {
                        PlayNextAction();
                    }
                }
            }
        }

        public override void Overwrite(EntitySystemBase other)
        {
            // Skips an instance that was already overwritten. Otherwise the base fields and then
            // the custom fields are copied.
            if (HasOverwrite(this)) return;
            if (other is LSSkillLogicNormal)
            {
                LSSkillLogicNormal o = other as LSSkillLogicNormal;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
