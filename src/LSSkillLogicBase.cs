/*
 * Runs a character's skill in battle, one action step at a time. OnSkillBegin resets the two
 * cached components, loads the skill template and sets up condition actions, steady and god
 * visuals, protection timers and use-skill messages. After that, Update polls flags stored on the
 * skill logic component (next action, action end, action switch) and on the missile-wait ability,
 * and moves nAttackStep forward through PlayNextAction and PlayAction until the step reaches
 * maxAttackStep, which sends the entity back to the stand state. OnSkillEnd undoes what
 * OnSkillBegin set up. VerifyOverwrite and Overwrite keep snapshot copies of this system in
 * agreement.
 */
using System;
using DeepCopy;
using GameData;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
#pragma warning disable 169, 414


namespace BattleLogic
{ //技能系统 管理角色在战斗中的技能动作
    
    [Snapshot]
    public partial class LSSkillLogicBase : EntitySystemBase
    {
        /// <summary>
        /// Cached copy of the parent's skill logic component, left out of the snapshot; the
        /// SkillLogicComponent property fetches it again from Parent whenever it is null.
        /// </summary>
        [IgnoreSnapshot]
        private LSSkillLogicComponent skillLogicComponent;
        /// <summary>
        /// Cached copy of the parent's skill ability component, also left out of the snapshot and
        /// refilled by the SkillAbilityComponent property when null.
        /// </summary>
        [IgnoreSnapshot]
        private LSSkillAbilityComponent skillAbilityComponent;

        /// <summary>
        /// Checks each cached component against the same field on the other system. It reports a
        /// null/not-null mismatch or a type mismatch under a path ending in the field name, and
        /// only goes into the component's own VerifyOverwrite when both are present and have the
        /// same runtime type.
        /// </summary>
        public override void VerifyOverwrite(string path, EntitySystemBase other)
        {
            if (other is LSSkillLogicBase)
            {
                LSSkillLogicBase curV = other as LSSkillLogicBase;
                // When both sides are null nothing is reported; a mismatch is reported only when
                // exactly one side is null.
                if (skillLogicComponent == null)
                {
                    if (curV.skillLogicComponent != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-skillLogicComponent", "null", "not null");
                }
                else
                {
                    if (curV.skillLogicComponent == null)
                        OverwriteManager.PushErrorOverwrite($"{path}-skillLogicComponent", "not null", "null");
                    else if (skillLogicComponent.GetType() != curV.skillLogicComponent.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-skillLogicComponent",
                            "type:" + skillLogicComponent.GetType(), "type:" + curV.skillLogicComponent.GetType());
                    }
                    else
                        skillLogicComponent.VerifyOverwrite($"{path}-skillLogicComponent", curV.skillLogicComponent);
                }
                if (skillAbilityComponent == null)
                {
                    if (curV.skillAbilityComponent != null)
                        OverwriteManager.PushErrorOverwrite($"{path}-skillAbilityComponent", "null", "not null");
                }
                else
                {
                    if (curV.skillAbilityComponent == null)
                        OverwriteManager.PushErrorOverwrite($"{path}-skillAbilityComponent", "not null", "null");
                    else if (skillAbilityComponent.GetType() != curV.skillAbilityComponent.GetType())
                    {
                        OverwriteManager.PushErrorOverwrite($"{path}-skillAbilityComponent",
                            "type:" + skillAbilityComponent.GetType(), "type:" + curV.skillAbilityComponent.GetType());
                    }
                    else
                        skillAbilityComponent.VerifyOverwrite($"{path}-skillAbilityComponent", curV.skillAbilityComponent);
                }
            }
            
            // The base check runs even when the other system is not an LSSkillLogicBase, in which
            // case the component checks above are skipped.
            base.VerifyOverwrite(path, other);
        }
        
        /// <summary>
        /// Lazy getter. Reads made through this property fill the field, so later direct reads of
        /// the field in the same call see the fetched component.
        /// </summary>
        protected LSSkillLogicComponent SkillLogicComponent
        {
            get
            {
                if (skillLogicComponent == null)
                    skillLogicComponent = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                return skillLogicComponent;
            }
        }
        protected LSSkillAbilityComponent SkillAbilityComponent
        {
            get
            {
                if (skillAbilityComponent == null)
                    skillAbilityComponent = Parent.GetEntityComponentData<LSSkillAbilityComponent>(ComponentDataType.LSSkillAbilityComponent);
                return skillAbilityComponent;
            }
        }
        
        /// <summary>
        /// Parameterless constructor; unlike the game/entity constructor, it registers no message
        /// handlers.
        /// </summary>
        public LSSkillLogicBase() { }

        /// <summary>
        /// Sends ATTACK_PLAY_ACTION to PlayAction, with its bool used as DoImmediately, and sends
        /// catch-success hit contexts to OnCatchSucess.
        /// </summary>
        public LSSkillLogicBase(LSGame game, LSEntity entity) : base(game, entity)
        {
            RegisterMsg<bool>((int)LS_MSG.ATTACK_PLAY_ACTION, PlayAction);
            //抓取判定成功
            RegisterMsg<LSHitContext>(XPLMsgID.OnCatchSucess, OnCatchSucess);
        }


        /// <summary>
        /// Switches the parent's main state machine to a sibling sub state. The overloads below
        /// pass command arguments along or convert the state enum to its int id.
        /// </summary>
        public void GotoBrotherState(int stateId)
        {
            Parent.Behavior.StateMain.GotoSubState(stateId);
        }

        public void GotoBrotherState(int stateId, params object[] command)
        {
            Parent.Behavior.StateMain.GotoSubState(stateId, command);
        }

        public void GotoBrotherState(LSEntityStateType state)
        {
            GotoBrotherState((int)state);
        }
        //使用技能
        public virtual void OnSkillBegin(object[] parameter)
        {

            // parameter[0] must be a boxed int skill id, because the cast fails for any other
            // type. parameter[1] is optional and, when it is an int, gives the skill to change to.
            LSSkillLogicComponent data = SkillLogicComponent;
            // Both components are reset before the new SkillId is stored, so step counters and
            // flags from the previous skill do not carry over.
            data.Reset();
            SkillAbilityComponent.Reset();
            //技能ID
            data.SkillId = (int)parameter[0];
            
            //如果是条件action类型，处理定制参数里面的变量为具体数值
            if (data.baseSkill.runTimeConditionActionContainer != null)
            {
                // The runtime condition container is tagged with this entity's buddy id and the
                // Skill source kind before it is registered; OnSkillEnd removes the same
                // container.
                LSBattleConditionComponentData conditionActionComponent =
                    Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
                data.baseSkill.runTimeConditionActionContainer.param.triggerSourceNetId = Parent.BuddyID;
                data.baseSkill.runTimeConditionActionContainer.param.triggerSourceKind =
                    (int)LSActionSourceKind.Skill;
                conditionActionComponent.AddBattleConditionActionData(data.baseSkill.runTimeConditionActionContainer);
            }
            //技能信息为空时先读取，否则执行动作切换
            if (data.skillInfo == null)
            {
                // When the reset left skillInfo empty, the level-1 template is loaded into the
                // component by ref. If loading fails, the entity goes to stand and nothing further
                // in this method runs. Camera lock, ChangeAction and ChangeAI run only in the else
                // branch, when skillInfo was already present.
                if (!DataLayer.Instance.skillTplata.GetSkillData(
                    SkillLogicComponent.SkillId, 1, ref SkillLogicComponent.skillInfo))
                {
                    GotoBrotherState(LS_ENTITY_STATE_ID.LSStateStand);
                    return;
                }
            }
            else
            {
                // The camera lock is only broadcast for the current fight hero; OnSkillEnd sends
                // the matching unlock under the same condition.
                if ((data.skillInfo.m_bLockCamera && Parent.IsCurMyFightHero()))
                {
                    Broadcast(DgMsgID.BATTLESHARDUI_LOCKSCREENON, true);
                }

                ChangeAction();
                ChangeAI();
            }

            //加计时兼容不在原地复活的情况：加个判断，计时是否结束，若没有，则本身身上有的继续计时，有结果了，再开始新建的计时
            GameData.LSEntityStateType stateId = Parent.Behavior.StateMain.GetLastChildStateID();
            // When the last child state was stand-up, the protection time and an alpha twinkle
            // both use the STAND_UP_PROTECT attribute as their duration. In any other case,
            // air-force protection is cleared.
            if ((int)stateId == LS_ENTITY_STATE_ID.LSStateStandUp)
            {
                if (Parent.CountProtectComp != null)
                {
                    Parent.CountProtectComp.SetProtectTime((int)Parent.Attribute.GetAttr(AttrID.STAND_UP_PROTECT), false);
                    Parent.EntityWorld.twinkleManager.StartAlphaTwinkle(GameData.DataLayer.Instance.gameConfigData.m_nStandUpAlphaTwinkleID, Parent, 0, (int)(Parent.Attribute.GetAttr(AttrID.STAND_UP_PROTECT)));
                }
            }
            else
            {
                if (Parent.CountProtectComp != null)
                {
                    Parent.CountProtectComp.ClearAirForceProtect();
                }
            }
            //---换技能功能
            if (parameter.Length > 1)
            {
                // A non-int second parameter is ignored, and ChangingSkill keeps whatever value
                // Reset left.
                if (parameter[1] is int)
                {
                    data.ChangingSkill = (int)parameter[1];
                }
            }
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent); //清除受击记录
            // A negative ChangingSkill skips the lookup. The first entry whose m_nSkillId matches
            // sets NextStep to its m_nIndex minus one, clamped at 0. For example, m_nIndex 3 gives
            // NextStep 2, and m_nIndex 0 gives -1, which is clamped to 0.
            if (data.ChangingSkill > -1 && data.skillInfo.m_oChangeSkillDatas != null)
            {
                //----遍历 换技能信息
                for (int i = 0; i < data.skillInfo.m_oChangeSkillDatas.Count; i++)
                {   //如果在技能信息 起始id查不到id 则不成功
                    if (data.skillInfo.m_oChangeSkillDatas[i].m_nSkillId == data.ChangingSkill)
                    {
                        //获得上个技能指定idex
                        data.NextStep = data.skillInfo.m_oChangeSkillDatas[i].m_nIndex;
                        data.NextStep = data.NextStep - 1;
                        if (data.NextStep < 0)
                            data.NextStep = 0;
                        break;
                    }
                }
            }
            //---
            Parent.IsBeCatching = false;
            // These flags mark the entity as inside a skill. The camera-effect flag starts false
            // here so that OnSkillEnd only broadcasts the camera effect if something set it during
            // this skill.
            Parent.BehaviorData.InSkillState = true;
            Parent.Transform.DirControl = true; 
            Parent.BehaviorData.bHaveCameraEffect = false;
            Parent.Attribute.SetAttackSkillClass(SkillLogicComponent.skillInfo.m_emSkillClass);
            if (Parent.IsCharacter)
            {
                if (Parent.WarnEffComp != null)
                    Parent.WarnEffComp.OnAttackWarnEff();
            }
            
            //施放技能瞬间 进入霸体 遍历技能信息
            if (SkillLogicComponent.skillInfo.m_bWholeSteady)
            {
                int fDelay = 0;
                int fDura = 0;
                
                //是否使用技能自身配置的数值
                bool bIsUseLocVal = false;
                //1:描边 2:闪烁
                int steadyType = 1;
                //霸体特效
                int twinkleID = -1;
                //霸体颜色
                LColor color = LColor.black;
                //描边宽度
                float fOutline = 0.02f;
                
                lSSteadyType type = 0;
                
                lSSteadyLevel level = 0;

                //霸体不为空
                if (SkillLogicComponent.skillInfo != null &&
                    SkillLogicComponent.skillInfo.m_oSteadyData != null)
                {
                    //霸体数据 在技能模版find到 
                    XplSkillTemplateNew.StructSkillTemplateNew.SteadyData steadyVal = SkillLogicComponent.skillInfo.m_oSteadyData;
                    bIsUseLocVal = steadyVal.m_bIsUseLocal;
                    steadyType = steadyVal.m_nType;
                    twinkleID = steadyVal.m_nTwinkleID;
                    color = steadyVal.m_cColor;
                    fDelay = steadyVal.m_nDelayTime;
                    fDura = steadyVal.m_nDurationTime;
                    fOutline = steadyVal.m_fOutline;
                    //用于 表现层 设置 霸体模型 根据不同的类型决定不同的材质
                    type = steadyVal.m_emSteadyType;
                    level = steadyVal.m_emlevel;
                }
                //不使用技能自身配置时，取全局霸体配置
                if (!bIsUseLocVal)
                {
                    GameData.SteadyConfig steady = DataLayer.Instance.gameConfigData.GetSteadyConfig();
                    steadyType = steady.nType;
                    twinkleID = steady.nTwinkleID;
                    color = steady.color;
                    fOutline = steady.fOutline;
                }
                //描边表现
                if (steadyType == 1)
                {
                    Parent.SteadyComp.SetOutline(fOutline);
                    Parent.SteadyComp.OnToBeSteady(true, color );
                    Parent.SteadyComp.SetSteadyTypeAndLevel(type, level);
                    
                }
                else
                {
                    // 开始闪烁
                    Parent.EntityWorld.twinkleManager.StartColorTwinkle(twinkleID, Parent, fDelay, fDura);
                }
                
            }
            //添加无敌
            if (SkillLogicComponent.skillInfo.m_bWholeGod)
            {
                // Invincibility follows the same resolution as steady above: defaults, then the
                // skill's god data, then the global god config unless m_bIsUseLocal is set. Type 1
                // means outline and any other value means colour twinkle.
                int fDelay = 0;
                int fDura = 0;
                bool bIsUseLocVal = false;
                int godType = 1; // 1:描边 2:闪烁
                int twinkleID = -1;
                LColor color = LColor.black;
                float fOutline = 0.02f;
                
                //是否有 无敌数据
                if (SkillLogicComponent.skillInfo != null &&
                    SkillLogicComponent.skillInfo.m_oGodData != null)
                {
                    XplSkillTemplateNew.StructSkillTemplateNew.GodData god = SkillLogicComponent.skillInfo.m_oGodData;
                    bIsUseLocVal = god.m_bIsUseLocal;
                    godType = god.m_nType;
                    twinkleID = god.m_nTwinkleID;
                    color = god.m_cColor;
                    fDelay = god.m_nDelayTime;
                    fDura = god.m_nDurationTime;
                    fOutline = god.m_fOutline;
                }
                if (!bIsUseLocVal)
                {
                    GameData.GodConfig god = DataLayer.Instance.gameConfigData.GetGodConfig();
                    godType = god.nType;
                    twinkleID = god.nTwinkleID;
                    color = god.color;
                    fOutline = god.fOutline;
                }
                //无敌 1:描边 2:闪烁
                if (godType == 1)
                {
                    Parent.GodComp.SetOutline(fOutline);
                    Parent.GodComp.OnToBeGod(true, color);
                }
                else
                {
                    Parent.EntityWorld.twinkleManager.StartColorTwinkle(twinkleID, Parent, fDelay, fDura);
                }
            }
            // Animation speed slot 2 is driven by SPEED_MUL for the length of the skill;
            // OnSkillEnd clears the same slot.
            if (Parent.Model != null)
                Parent.Model.ModifyAnimSpeed(2, (int) Parent.Attribute.GetAttr(AttrID.SPEED_MUL));
           // Use-skill notifications go out in this order: a game-level message, an entity message
           // with the skill id, the UI sort guide for the local player, then ON_USE_SKILL_4 with
           // the skill kind.
           game.ProcessGameMsg(Parent.EntityWorld, (int)LS_MSG.ON_USE_SKILL_1, Parent, SkillLogicComponent.SkillId);
            Parent.ProcessMsg((int)LS_MSG.ON_USE_SKILL_2, SkillLogicComponent.SkillId);
            if (SkillLogicComponent.skillInfo.m_arrUISortGuide != null
                && Parent.IsLocalPlayer)
                Broadcast(DgMsgID.BATTLESHARDUI_ROLESORTGUIDE, SkillLogicComponent.skillInfo.m_arrUISortGuide, 0f);
            // This reads the field directly; it was already filled by the SkillLogicComponent read
            // at the start of this method.
            Parent.ProcessMsg((int)LS_MSG.ON_USE_SKILL_4, skillLogicComponent.skillInfo.m_emType, true);
            if(Parent.IsCurMyFightHero())
            {
                // The skill's hotkey goes through InputKeyConvert, and only a positive result is
                // recorded as battle input for the current fight hero.
                int key = (int)Parent.LsSkill.GetHoyKeyBySkillID((int)SkillLogicComponent.skillInfo.m_nSkillID);
                key = InputOperate.InputKeyConvert(key);
                if (key > 0)
                    Parent.Behavior.DoBattleInputRecord(key);
            }
            if (SkillLogicComponent.baseSkill != null)
                SkillLogicComponent.baseSkill.SkillUsing = true;
            
            //如果是全局技能
            if (SkillLogicComponent.skillInfo.m_emType == eSkillKind.SKILL_GLOBAL)
            {
                // A global skill sends ON_CANCEL_GLOBAL_SKILL with true to the skill manager here,
                // and OnSkillEnd sends it with false.
                Parent.LsSkill.ProcessMsg((int)LS_MSG.ON_CANCEL_GLOBAL_SKILL, true);
            }
        
            
            // The press-trigger setting from the template is copied to the component and, when a
            // base skill exists, also set on it.
            data.IsPressPara = data.skillInfo.m_bPressTrigger;
            if (data.IsPressPara && data.baseSkill != null)
                data.baseSkill.IsPressTrigger = true;
            
        }
        
        public virtual void DirectInput(LSVector dir)
        {
            // Always stores the input direction. It leaves the skill for the run state, with the
            // direction as the command, only when the component allows free running and the
            // direction is not zero.
            Parent.GetSkillAbilityData<AbilityData_ControlInput>().InputDir = dir;
            if (SkillLogicComponent.IsRunFree == true && dir != LSVector.Zero)
            {
                GotoBrotherState(LS_ENTITY_STATE_ID.LSStateRun, dir);
            }
        }

        public virtual void AIDirectInput(LSVector dir)
        {
            // AI input only stores the direction and never triggers the run-state switch that
            // player input can.
            Parent.GetSkillAbilityData<AbilityData_ControlInput>().InputDir = dir;
        }
        
        public virtual void OnActingNormalSwitch(string ActingName)
        {
            // An action switch only tells the god and steady components that an animation ended;
            // it does not change the attack step.
            if (Parent.GodComp != null)
                Parent.GodComp.OnAnimationEnd(ActingName);
            if (Parent.SteadyComp != null)
                Parent.SteadyComp.CheckEndActionSteady();
        }

        public virtual void OnActingNormalEnd(string ActingName)
        {

            // While a flash is in progress, action-end events are ignored completely.
            if (Parent.GetSkillAbilityData<AbilityData_Flash>().IsFlashing == true) return;
            if (Parent.GodComp != null)
                Parent.GodComp.OnAnimationEnd(ActingName);
            LSSkillLogicComponent _sk = SkillLogicComponent;
            GameData.XplSkillTemplateNew.StructSkillTemplateNew _ski = _sk.skillInfo;
            
            //播放下个动作类型
            AbilityData_WaitForMissileHit mislieHitAbility =
                Parent.GetSkillAbilityData<AbilityData_WaitForMissileHit>();
            // When a common end index is set, reaching step index minus one plays the next action
            // whatever animation ended. For example, m_nCommonSkillEndActionIndex 3 matches
            // nAttackStep 2.
            if (_ski.m_oBeAttackSwitchSkillData != null)
            {
                if (_ski.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex > 0)
                {
                    if (_sk.nAttackStep == _ski.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex - 1)
                    {
                        PlayNextAction();
                        mislieHitAbility.NeedWaitMissileHit = false;
                        return;
                    }
                }
            }

            bool isShapeShift = false; // 是否为太情变身的动作 
            if (Parent.GetComponent<LSTaiqingdanjingComp>() != null)
            {
                isShapeShift = Parent.GetComponent<LSTaiqingdanjingComp>().IsShapeShifting;
            }

            if (_sk.baseSkill.SkillActingList != null
                && _sk.baseSkill.SkillActingList.ContainsKey(_sk.nAttackStep))
            {
                // If animation of current act segment ends
                GameData.XplActTemplate.StructActTemplate _act = _sk.baseSkill.SkillActingList[_sk.nAttackStep];
                // Only the end of the current step's own animation advances the skill; ends
                // reported for any other act id are ignored.
                if (ActingName.Equals(_sk.baseSkill.SkillActingList[_sk.nAttackStep].m_strActID))
                {
                    // If Automatically play next act
                    if (_act.m_nAutoNext > 0 || _sk.bEditorPlay)
                    {
                        PlayNextAction();
                        mislieHitAbility.NeedWaitMissileHit = false;
                    }
                        //If the hit next is validate and charactor successly attacked by the skill
                    else if (_act.m_nHitNext > 0 && _sk.AttackSuc)
                    {
                        PlayNextAction();
                        mislieHitAbility.NeedWaitMissileHit = false;
                    }
                    else
                    {
                        // Without an automatic or hit advance, the skill waits for a missile hit
                        // if the act has wait data, storing its wait time for
                        // UpdateWaitForMissileHit. Without wait data, the entity returns to stand.
                        mislieHitAbility.NeedWaitMissileHit = _act.m_oWaitMissileHit != null;
                        if (mislieHitAbility.NeedWaitMissileHit)
                        {
                            mislieHitAbility.WaitMissileHitTime = (int)_act.m_oWaitMissileHit.m_nWaitMissileHitTime;
                        }

                        //后续没有动作了
                        if (mislieHitAbility.NeedWaitMissileHit == false)
                        {
                            GotoBrotherState(LS_ENTITY_STATE_ID.LSStateStand);
                        }

                    }
                }
            }
        }

        public void OnCatchSucess(LSHitContext context)
        {
            // The catch data's CatchSwitchActIndex is used as the next step index. Values of 0 or
            // below do nothing, a current step below maxAttackStep plays that step, and otherwise
            // the entity goes to stand.
            int skillId = Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(LSBehaviorDataType.Catch).CatchSwitchActIndex;
            if (skillId > 0)
            {
                //播放下个动作
                if (SkillLogicComponent.nAttackStep < SkillLogicComponent.maxAttackStep)
                {
                    SkillLogicComponent.NextStep = skillId;
                    PlayAction();
                }
                else
                {
                    GotoBrotherState(LS_ENTITY_STATE_ID.LSStateStand);
                }
            }
        }

        /// <summary>
        /// 技能换成换肤
        /// </summary>
        void ChangeAction()
        {
            // Reads m_strChangeAction from the level data for this skill id and match type, strips
            // double quotes and splits on commas. A non-empty first field enables extended
            // actions. A non-empty second field must parse as an int, because int.Parse throws
            // otherwise; it becomes MODEL_ID and the director is initialised again. The third
            // field is read by ChangeAI.
            if (SkillLogicComponent.skillInfo == null)
                return;
            GameData.SkillLevelTempData tplata = GameData.DataLayer.Instance.skillLevelTplata;
            GameData.MatchType matchType = game.GameModel.matchType;
            GameData.SkillLevelBaseData data = tplata.GetSkillLevelBaseData((int)SkillLogicComponent.skillInfo.m_nSkillID, matchType);
            if (data == null)
                return;
            string value = data.configData.m_strChangeAction;
            if (Parent.Behavior.StateMain != null && !string.IsNullOrEmpty(value))
            {
                string[] values = value.Replace("\"", "").Split(',');
                if (values == null)
                    return;
                if (values.Length >= 1 && !string.IsNullOrEmpty(values[0]))
                {
                    Parent.Behavior.StateMain.EnableExtendAction = true;
                }
                if (values.Length >= 2 && !string.IsNullOrEmpty(values[1]))
                {
                    Parent.Attribute.SetAttr(AttrID.MODEL_ID, int.Parse(values[1]));
                    Parent.Director.Init(game);
                }
            }
        }

        /// <summary>
        /// 技能切换AI
        /// </summary>
        void ChangeAI()
        {
            // Uses the same change-action string as ChangeAction. With fewer than three
            // comma-separated fields, or an empty third field, the AI script stays unchanged;
            // otherwise the third field becomes the AI script.
            if (SkillLogicComponent.skillInfo == null)
                return;

            GameData.SkillLevelTempData tplata = GameData.DataLayer.Instance.skillLevelTplata;
            GameData.SkillLevelBaseData data = tplata.GetSkillLevelBaseData((int) SkillLogicComponent.skillInfo.m_nSkillID, game.GameModel.matchType);
            if (data == null) return;

            string value = data.configData.m_strChangeAction;
            if (string.IsNullOrEmpty(value))
                return;
            string[] values = value.Replace("\"", "").Split(',');
            if (values == null)
                return;
            if (values.Length < 3)
                return;

            string aiValue = values[2];
            if (string.IsNullOrEmpty(aiValue))
                return;
            Parent.AISystem.SetAIScript(aiValue);
        }

        public virtual void PlayAction(bool DoImmediately = false)
        {
            LSSkillLogicComponent _sk = SkillLogicComponent;
            // NextStep must lie in [0, maxAttackStep), or nothing changes; for example, with
            // maxAttackStep 4, NextStep 4 is rejected.
            if (_sk.NextStep < 0 || _sk.NextStep >= _sk.maxAttackStep)
                return;
            if (_sk.skillInfo == null) return;

            if (_sk.baseSkill != null)
                _sk.baseSkill.m_curPlayActingIndex = _sk.NextStep;

            // Hit records are cleared and collision is turned off before each new step, so hits
            // from the previous step do not carry into this one.
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent); //清除受击记录
            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);

            _sk.IsKeyDown = false; // 技能动作切换时重置按键状态，避免连按跳过后无法长按
            _sk.AttackSuc = false;
            _sk.IsLongPress = false;
            // Per-step input, hit and wait-next flags are reset so that the new step starts
            // without the previous step's state.
            Parent.GetSkillAbilityData<AbilityData_WaitNextAct>().Reset();

            //播放下一个技能动作
            _sk.nAttackStep = _sk.NextStep;
            if (_sk.baseSkill.SkillActingList != null &&
                _sk.baseSkill.SkillActingList.ContainsKey(_sk.NextStep))
            {
                PlaySkillAction(_sk.NextStep, DoImmediately);
            }
        }

        public virtual void PlayNextAction()
        {
            // Works out the next nAttackStep and either plays it through PlayAction or ends the
            // skill in stand. The current nAttackStep must be a key in SkillActingList, because
            // the dictionary indexer below requires it.
            Parent.Attribute.DamageData.ClearAddRageAndEnergy();
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent); //清除受击记录
            LSBaseSkill baseSkill = SkillLogicComponent.baseSkill;
            GameData.XplActTemplate.StructActTemplate _skl = baseSkill.SkillActingList[SkillLogicComponent.nAttackStep];

            string aniName = Parent.BehaviorData.CurActing.CurAnimationName;
            // Clears effects tied to the end of the current animation before the step changes.
            Parent.Model.ClearWhileAniEndEffect(aniName);
            
            GameData.XplSkillTemplateNew.StructSkillTemplateNew _si = SkillLogicComponent.skillInfo;
            
            // 播技能，判断一下玩家是被击中的强制播放切换技能还是正常播放循环技能
            if (_si.m_oBeAttackSwitchSkillData != null
                && _si.m_oBeAttackSwitchSkillData.m_bIsImmediate == false
                && _si.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex > 0
                && SkillLogicComponent.nAttackStep == _si.m_oBeAttackSwitchSkillData.m_nCommonSkillEndActionIndex - 1)
            {
                // A non-immediate be-attack switch jumps to an absolute step. The switch begin
                // index minus one is used when the entity was attacked, and the normal begin index
                // minus one otherwise; for example, a switch begin index of 5 gives step 4.
                if (SkillLogicComponent.BeAttack)
                {
                    SkillLogicComponent.nAttackStep =
                        _si.m_oBeAttackSwitchSkillData.m_nSwitchSkillBeginActionIndex - 1;
                }
                else
                {
                    SkillLogicComponent.nAttackStep =
                        _si.m_oBeAttackSwitchSkillData.m_nNormalSkillBeginActionIndex - 1;
                }
            }
            else
            {
                //获得当前动作序列对应的自动下个动作
                int nextIndex = baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nAutoNext;
                if (nextIndex <= 0)
                    nextIndex = 1;
                //如果有攻击下个动作  攻击成功
                if (baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nHitNext > 0)
                {
                    if (SkillLogicComponent.AttackSuc)
                    {
                        nextIndex = baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nHitNext;
                    }
                }
                else if (baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nHitNextCut > 0)
                {
                    if (SkillLogicComponent.AttackSuc)
                    {
                        nextIndex = baseSkill.SkillActingList[SkillLogicComponent.nAttackStep].m_nHitNextCut;
                    }
                }
                else if (SkillLogicComponent.IsLongPress)
                {
                    nextIndex = _skl.m_nPressNext;
                }

                SkillLogicComponent.nAttackStep += nextIndex;
            }
            
            // 如果当前需要播放的动作不在配置表中，那么将编辑模式关掉
            if (!baseSkill.SkillActingList.ContainsKey(SkillLogicComponent.nAttackStep))
            {
                // Editor play stops once the step falls outside the configured acts.
                SkillLogicComponent.bEditorPlay = false;
            }
            
            SkillLogicComponent.NextStep = SkillLogicComponent.nAttackStep;
            // For example, with maxAttackStep 4, step 3 plays and step 4 ends the skill in stand.
            if (SkillLogicComponent.nAttackStep < SkillLogicComponent.maxAttackStep)
            {
                PlayAction();
            }
            else
            {
                //一个技能有多个流程，完成所有动作流程后回到待机状态
                GotoBrotherState(LS_ENTITY_STATE_ID.LSStateStand);
            }
        }

        protected virtual void PlaySkillAction(int actIndex, bool DoImmediately = false)
        {
            // Each act starts with direction control turned on and text-key slowdown turned off
            // before the behaviour plays the act.
            Parent.Transform.DirControl = true;//方向可操作改为可协同控制
            Parent.BehaviorData.EnableAnimSlowDownTextKey = false;
            Parent.Behavior.PlaySkillAct(actIndex, DoImmediately);
        }

        public virtual void OnSkillEnd()
        {

            // skillInfo is read into _si before _sk.Reset(), and the later teardown steps use that
            // local. Nothing is undone when no skill info is present.
            LSSkillLogicComponent _sk = SkillLogicComponent;
            GameData.XplSkillTemplateNew.StructSkillTemplateNew _si = _sk.skillInfo;
            if (_si == null)
                return;
            if (_si.m_emType == eSkillKind.SKILL_GLOBAL)
            {
                Parent.LsSkill.ProcessMsg((int)LS_MSG.ON_CANCEL_GLOBAL_SKILL, false);
            }
            if (_si.m_bLockCamera && Parent.IsCurMyFightHero())
            {
                Broadcast(DgMsgID.BATTLESHARDUI_LOCKSCREENON, false);
            }
            Parent.BehaviorData.AttackFrameBegin = false;

            // The component is reset after the global-skill and camera-lock undo steps, which
            // depend on the skill data read above.
            _sk.Reset();
            //状态置成结束
            Parent.BehaviorData.InSkillState = false ;
            Parent.Behavior.OnFinishTargetForbid();
            _sk.AttackForbidEscape = false;//近战自由落体中使用的技能可自动闪避限制

            //抓取逻辑清除
            BehaviorData_Catch bdc = Parent.BehaviorData.GetBehaviorData<BehaviorData_Catch>(LSBehaviorDataType.Catch);
            if(bdc != null)
                bdc.CatchRelease(true);
            Parent.GetEntityComponentData<LSSkillAbilityComponent>(ComponentDataType.LSSkillAbilityComponent).OnSkillEnd();

            Parent.GetSkillAbilityData<AbilityData_WarningEffect>().IsToClear = true;
            Parent.GetSkillAbilityData<AbilityData_ControlInput>().DirControlInputEnd();
            Parent.GetSkillAbilityData<AbilityData_ControlInput>().Reset();
            
            
            //计算当前技能的再使用冷却
            LSBaseSkill baseSkill = _sk.baseSkill; 
            // The use-again cooldown starts only when the skill's level data has use-again
            // settings.
            if (_sk.baseSkill != null && _sk.baseSkill.LeveBaseData != null && _sk.baseSkill.LeveBaseData.m_SkillUseAgainData != null)
            {
                if (baseSkill != null)
                    baseSkill.StartUseAgainSkillCoolDown();
            }

            if (baseSkill != null)
            {
                baseSkill.SkillUsing = false;
                //如果包含 条件action 清除掉
                if (baseSkill.runTimeConditionActionContainer != null)
                {
                    // Removes the condition container that OnSkillBegin registered for this skill.
                    LSBattleConditionComponentData conditionActionComponent = Parent.GetEntityComponentData<LSBattleConditionComponentData>(ComponentDataType.LSConditionActionComponent);
                    conditionActionComponent.RemoveBattleConditionActionData(baseSkill.runTimeConditionActionContainer);
                }    
            }
            
            //如果技能包含霸体 遍历 技能模版
            if (_si.m_bWholeSteady)
            {
                bool bIsUseLocVal = false;
                int steadyType = 1;
                if (_si != null
                    && _si.m_oSteadyData != null)
                {
                    XplSkillTemplateNew.StructSkillTemplateNew.SteadyData steadyVal = _si.m_oSteadyData;
                    bIsUseLocVal = steadyVal.m_bIsUseLocal;
                    steadyType = steadyVal.m_nType;
                }
                if (!bIsUseLocVal)
                {
                    steadyType = GameData.DataLayer.Instance.gameConfigData.GetSteadyConfig().nType;
                }
                if (steadyType == 2)
                {
                    Parent.EntityWorld.twinkleManager.StopColorTwinkle(Parent);
                }
                Parent.SteadyComp.OnToBeSteady(false, LColor.black);
            }
            
            //技能结束 设置无敌消失
            if (_si.m_bWholeGod)
            {
                // The default here is 0, but only a resolved type of 2 changes behaviour, so 0 and
                // the start-up default of 1 both lead to the outline path being turned off.
                int godType = 0; // 1:描边 2:闪烁
                bool bIsUseLocVal = false;
                //遍历 无敌数据
                if (_si != null && _si.m_oGodData != null)
                {
                    XplSkillTemplateNew.StructSkillTemplateNew.GodData god = _si.m_oGodData;
                    bIsUseLocVal = god.m_bIsUseLocal;
                    godType = god.m_nType;
                }
                if (!bIsUseLocVal)
                {
                    godType = GameData.DataLayer.Instance.gameConfigData.GetGodConfig().nType;
                }
                if (godType == 2)
                {
                    Parent.EntityWorld.twinkleManager.StopColorTwinkle(Parent);
                }
                Parent.GodComp.OnToBeGod(false, LColor.black);
            }
            //结束技能各种免疫
            if (Parent.LsSkill != null)
                Parent.LsSkill.OnSkillStateEnd();
            
            //清除闪光
            Parent.GetSkillAbilityData<AbilityData_Flash>().IsToClear = true;
            // Clears animation speed slot 2, which OnSkillBegin set from SPEED_MUL.
            if (Parent.Model != null)
                Parent.Model.ClearAnimSpeed(2);
            Parent.Transform.EndSliding();//技能结束，去除自身滑行状态
            if (Parent.MissileLauncher != null)
                Parent.MissileLauncher.ClearCtrlMissile();//清除技能中的所有导弹

            // Collision stays off, and rage/energy gains and hit records are cleared, so nothing
            // from this skill counts after it ends.
            Parent.EntityWorld.CollisionManager.SetCollisionEnable(Parent, false);

            Parent.Attribute.DamageData.ClearAddRageAndEnergy();
            Parent.EntityWorld.CollisionManager.ClearCollisionHurtList(Parent); //清除受击记录

            //拖影表现组件
            if (Parent.GhostingComp != null)
            {
                Parent.GhostingComp.OnGhostDisable();
            }
            
            Parent.ProcessMsg((int) LS_MSG.ON_SKILL_END_1);
            // The id for cooldown-clear is the buddy id, with the GUID attribute used when the
            // buddy id is 0.
            var objGetID = Parent.BuddyID == 0 ? Parent.Attribute.GetAttr(AttrID.GUID) : Parent.BuddyID;
            Broadcast(DgMsgID.HERO_CDTIME_CLEAR, objGetID, (int)_si.m_nSkillID);
            // UI end messages and the trigger component's skill-finish call are sent only for the
            // local player.
            if (Parent.IsLocalPlayer)
            {
                Broadcast<object, DgMsgID>(DgMsgID.BATTLESHARDUI_SKILLROLEEND, _si, DgMsgID.BATTLESHARDUI_SKILLROLEEND);
                if (_si.m_arrUISortGuide != null)
                    Broadcast(DgMsgID.BATTLESHARDUI_SKILLROLEEND_WITH_SORT);
                if (_si != null && Parent.EntityTriggerComp != null)
                {
                    Parent.EntityTriggerComp.SkillFinish(_si.m_nSort);
                }
            }

            if(Parent != null && Parent.EffectVisual != null)
            {
                Parent.EffectVisual.OnEntityActionStateEnd();
            }

            // The render ability records what the skill changed, namely camera control, ground
            // weapon shader and skin, and each one is undone here only when it was used.
            LSSkillAbility_Render render = Parent.GetSkillAbilityData<LSSkillAbility_Render>();
            Parent.BehaviorData.DamageTargetOnly = false;
            if (render.IsControlCameraNew)
            {
                CameraManager.Instance.ClearSkillCameraControl();
            }
            if (Parent.BehaviorData.bHaveCameraEffect)
            {
                Broadcast(DgMsgID.BATTLESHARDUI_SKILLCAMERAAEFFECT);
                Parent.BehaviorData.bHaveCameraEffect = false;
            }
            if (render.IsUseCurGroundShader)
            {
                ChangeGroundWeaponShader(false);
            }
            if (render.HasChangeSkin)
                Parent.Avatar.SkillChangeSkin(null);
            
            // 技能结束时，清除所有技能范围技能引导的位移
            if (Parent.GetComponent<LSAdsorbComp>() != null)
                Parent.GetComponent<LSAdsorbComp>().Stop();


            //技能结束，结束TimeLine
            if (Parent.EntityWorld.SkillTimeLineManager != null && Parent.IsLocalPlayer)
            {
                // The skill timeline is stopped only for the local player and only in the main
                // world, through the visual world's timeline manager.
                if (Parent.EntityWorld.IsMainWorld())
                {
                    Parent.EntityWorld.game.Visual_EntityWorld.SkillTimeLineManager.StopTimeLine();
                }
            }
            
            // Screen effects are cleared for the local player except while the entity is under
            // predict control.
            if (!Parent.IsInPredictControl() && Parent.IsLocalPlayer)
            {
                CameraManager.Instance.ShowGhostImage(null);
                CameraManager.Instance.ShowScreenBlackWhite(null);
                CameraManager.Instance.ShowScreenColorShift(null);
            }
            SkillLogicComponent.SkillId = 0; //清掉记录的skillId
            // A boxing throw is cancelled only when the entity has a boxing component and reports
            // that its throw needs clearing.
            if (Parent.GetComponent<LSBoxing>() != null && Parent.GetIsBoxingThrowNeedClear())
            {
                Parent.ProcessMsg((int)LS_MSG.CANCEL_CUR_BOXING_THROW);
            }
            
            // The steady check runs last, after the steady state and the component have been reset
            // above.
            if (Parent.SteadyComp != null)
                Parent.SteadyComp.CheckEndActionSteady();
        }

        private void ChangeGroundWeaponShader(bool isUse)
        {
            Parent.Avatar.ChangeGroundWeaponShader(isUse);
        }

        public override void Update()
        {
            // Each tick handles pending events in a fixed order: next action first, then action
            // end, then action switch, then the missile wait and the air-stay check. Each flag is
            // cleared before its handler runs, so a handler that sets it again leaves it set for
            // the next tick.
            LSSkillLogicComponent _sk = SkillLogicComponent;
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                game.DebugLogger.LogDebug(string.Format("LSSkillLogicBase({0}) Update IsBeginActingNormalEnd:{1}",
                    GetType().Name, _sk.IsBeginActingNormalEnd), Parent.EntityWorld, GameLogModule.lockstep);

            //更新下个动作
            if (_sk.IsBeginNextAction)
            {
                _sk.IsBeginNextAction = false;
                PlayNextAction();
            }

            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                game.DebugLogger.LogDebug(
                    string.Format("LSSkillLogicBase OnActingNormalEnd before"), Parent.EntityWorld,
                    GameLogModule.lockstep);

            //当前动作结束
            if (_sk.IsBeginActingNormalEnd)
            {
                _sk.IsBeginActingNormalEnd = false;
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    game.DebugLogger.LogDebug(string.Format("LSSkillLogicBase OnActingNormalEnd({0})", GetType().Name),
                        Parent.EntityWorld, GameLogModule.lockstep);
                OnActingNormalEnd(_sk.EndActingName);
            }

            if (_sk.IsBeginActingNormalSwitch)
            {
                _sk.IsBeginActingNormalSwitch = false;
                OnActingNormalSwitch(_sk.SwichActingName);
            }

            //动作结束并且等待导弹碰撞
            UpdateWaitForMissileHit();

            CheckStayInAir();
        }

        /// <summary>
        /// 检测技能下的停空逻辑
        /// </summary>
        public void CheckStayInAir()
        {
            // Detects the apex of a jump during a skill. Air stay starts on the tick where
            // vertical velocity turns negative after being positive on the previous tick; for
            // example, a last y of 0.5 and a current y of -0.2. VecLastVel is only updated while
            // the entity is in the air.
            if (Parent.Transform.InAir)
            {
                if (Parent.Transform.Vel.y < 0 && SkillLogicComponent.VecLastVel.y > 0)
                {
                    Parent.Transform.SetAirStay(true, false);
                }
                SkillLogicComponent.VecLastVel = Parent.Transform.Vel;
            }
        }

        /// <summary>
        /// 导弹状态改变
        /// </summary>
        /// <param name="isFlying">Is flying.</param>
        public virtual void OnMissileIsFlying(bool isFlying)
        {
            // The fly-begin and fly-end flags are always set to opposite values.
            AbilityData_WaitForMissileHit mislieAbility =Parent.GetSkillAbilityData<AbilityData_WaitForMissileHit>();
            if (isFlying)
            {
                mislieAbility.MissleFlyBegin = true;
                mislieAbility.MissileFlyEnd = false;
            }
            else
            {
                mislieAbility.MissleFlyBegin = false;
                mislieAbility.MissileFlyEnd = true;
            }
        }

        //动作结束后等待导弹命中，命中则进行下一步行为
        private void UpdateWaitForMissileHit()
        {
            // Runs only while waiting after an act ended. A hit plays the next action. Wait times
            // above LS_FRAME_RATE / 10 count ticks and return to stand once the count passes the
            // wait time; for example, a wait time of 20 returns on the 21st counted tick. Shorter
            // wait times mean the entity returns to stand only when the missile finished flying
            // without a hit.
            AbilityData_WaitForMissileHit mislieHitAbility =
                Parent.GetSkillAbilityData<AbilityData_WaitForMissileHit>();
            if (mislieHitAbility.NeedWaitMissileHit)
            {
                if (mislieHitAbility.MissileHitTarget)
                {
                    mislieHitAbility.NeedWaitMissileHit = false;
                    mislieHitAbility.MissileHitTarget = false;

                    PlayNextAction();
                } else if (mislieHitAbility.WaitMissileHitTime > LSDefine.LS_FRAME_RATE / 10)
                { //当有等待时间时 逐帧增长 增长到预设的等待时间时 回到待机状态
                    mislieHitAbility.CurWaitHitTime ++;
                    if (mislieHitAbility.CurWaitHitTime > mislieHitAbility.WaitMissileHitTime)
                    {
                        mislieHitAbility.NeedWaitMissileHit = false;
                        mislieHitAbility.CurWaitHitTime = 0;
                        Parent.Behavior.StateMain.GotoSubState(LS_ENTITY_STATE_ID.LSStateStand);
                    }
                }
                else
                {
                    //没有设置等待时间时 导弹飞行结束并且没有命中则回到待机状态
                    if (mislieHitAbility.MissileFlyEnd  && !mislieHitAbility.MissileHitTarget)
                    {
                        mislieHitAbility.NeedWaitMissileHit = false;
                        mislieHitAbility.MissileFlyEnd = false;
                        Parent.Behavior.StateMain.GotoSubState(LS_ENTITY_STATE_ID.LSStateStand);
                    }
                }
            }
        }

        public virtual void OnKeyDown(GameData.InputKeyDefine input)
        {
            // While attack-free is set, the normal key switches to normal fly and the dodge key
            // switches to dodge.
            if (SkillLogicComponent.IsAckFree)
            {
                if (InputKeyDefine.KEY_NORMAL == input)
                {
                    GotoBrotherState(LS_ENTITY_STATE_ID.LSStateNormalFly);
                }
                else if (InputKeyDefine.KEY_DODGE == input)
                {
                    GotoBrotherState(LS_ENTITY_STATE_ID.LSStateDodge);
                }
            }
            // This check is separate from the one above. The attack key marks perfect dodge to
            // trigger its action only when that action can be triggered and is not set to switch
            // automatically.
            if (input == InputKeyDefine.KEY_ATTACK)
                if (Parent.GetSkillAbilityData<AbilityData_PerfectDodge>().CanTriggerActing == true &&
                    Parent.GetSkillAbilityData<AbilityData_PerfectDodge>().PerfectDodgeData.m_bIsAutoSwitch == false)
                {
                    Parent.GetSkillAbilityData<AbilityData_PerfectDodge>().IsToTriggerActing = true;
                }
        }
        
        public override void Overwrite(EntitySystemBase other)
        {
            // A system already overwritten is skipped; otherwise the base copy runs first, then
            // the custom part of the copy.
            if (LSBase.HasOverwrite(this)) return;

            base.Overwrite(other);
            
            Overwrite_Custom(other);
        }
    }
}
