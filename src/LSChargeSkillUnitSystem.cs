/*
 * Runs the hold-to-charge state machine for one entity's LSSkill. Input arrives through SetPress
 * and OnBeginActingEnd, Update adds charge each tick while the key is held, and OnBeAttack counts
 * hits and HP loss that can break the charge. All charge state lives in the skill component's
 * curChargeSkill, and all settings come from curSkillStorageData; this object keeps only the
 * LSSkill reference. Each stage applies its buffs on start, success or failure. A charge ends by
 * using the saved skill, swapping the hotkey to it, or breaking off, and OnResetSkill then
 * restores the hotkey and clears the flags.
 */
using GameData;
using DeepCopy;

namespace BattleLogic
{
    [Snapshot]
    public class LSChargeSkillUnitSystem : LSBase_Entity
    {
        /// <summary>
        /// Excluded from snapshots. Both properties below read through it, and the parameterless
        /// constructor leaves it unset.
        /// </summary>
        [IgnoreSnapshot]
        private LSSkill entityLSSkill;
        public SkillChargeData skillStorageData
        {
            get
            {
                return entityLSSkill.ComponentData.curSkillStorageData;
            }
        }

        LSSkillStorageUnitData data
        {
            get
            {
                return entityLSSkill.ComponentData.curChargeSkill;
            }
        }

        public LSChargeSkillUnitSystem() : base()
        {
             
        }

        public LSChargeSkillUnitSystem(LSGame game, LSSkill lsSkill)
        {
            this.game = game;
            entityLSSkill = lsSkill;
        }

        public bool CheckBreak()
        {
            bool bisBreak = false;
            // With break type None any check breaks, so the first hit while charging cancels the
            // charge.
            if (skillStorageData.skillChargeBreakCondition.ESkillChargeBreakType == SkillChargeBreakType.None)
                bisBreak = true;
            if (skillStorageData.skillChargeBreakCondition.ESkillChargeBreakType == SkillChargeBreakType.by_hit_times)
            {
                // For example, breakParam 3 breaks on the third hit, once beHitTimes reaches 3.
                if (skillStorageData.skillChargeBreakCondition.breakParam <= data.beHitTimes)
                {
                    bisBreak = true;
                }
            }
            if (skillStorageData.skillChargeBreakCondition.ESkillChargeBreakType == SkillChargeBreakType.by_lost_hp_percent)
            {
                if (skillStorageData.skillChargeBreakCondition.breakParam <= data.lostHpPercent)
                {
                    bisBreak = true;
                }
            }
            return bisBreak;
        }

        public void OnBeAttack()
        {
            if (!data.inCharging) return;
            data.beHitTimes++;
            long attr = entityLSSkill.Parent.Attribute.GetAttr(AttrID.COM_Hp);
            long attr2 = entityLSSkill.Parent.Attribute.GetAttr(AttrID.BAS_MaxHP);
            // The loss is the HP percent at charge start minus the current percent, using integer
            // division. For example, starting at 80% and now at 65% gives 15.
            data.lostHpPercent = (int)(data.beginChargeLostHpPercent - attr * 100 / attr2);
            if (skillStorageData.skillChargeBreakCondition.ESkillChargeBreakType == SkillChargeBreakType.by_hit_times)
            {
                // The hit message carries whichever progress value the break type measures.
                entityLSSkill.Parent.ProcessMsg<int>((int)EnumLSEntityState.STATE_MSG_HIT, data.beHitTimes);
            }
            else if (skillStorageData.skillChargeBreakCondition.ESkillChargeBreakType == SkillChargeBreakType.by_lost_hp_percent)
            {
                entityLSSkill.Parent.ProcessMsg<int>((int)EnumLSEntityState.STATE_MSG_HIT, data.lostHpPercent);
            }

            // Fail buffs use curStage, which is still intact here. Only after that does the entity
            // leave the skill state and the charge data get reset.
            if (CheckBreak())
            {
                OnStageFail();

                GoToIdle();

                OnResetSkill();
            }
        }

        public void OnBeginActingEnd()
        {
            // Called when the begin animation ends. A release during that animation either fires
            // the saved skill or cancels; otherwise charging starts through SetPress(true).
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"LSChargeSkillUnitSystem OnBeginActingEnd data.skillId:{data.skillId} inBeginActingUnpress:{data.inBeginActingUnpress}", EntityWorld, GameLogModule.lockstep);
            }
            // No charge skill is set, so there is nothing to finish.
            if (data.skillId <= 0) return;
            if (data.inBeginActingUnpress)
            {
                if (skillStorageData.EChargeFailUseSkillType == ChargeFailUseSkillType.StillUse)
                {
                    GoToIdle();
                    // saveSkillId was set to NoStageUpSkill when the begin animation started, so
                    // the no-stage skill is the one used.
                    entityLSSkill.RequestUseSkill(data.saveSkillId, true, false, true, false);
                    OnResetSkill();
                    entityLSSkill.GetSkill(data.skillId).StartCoolDown();
                }
                else
                {
                    GoToIdle();
                    OnResetSkill();
                }
            }
            else
            {
                SetPress(true);
            }
        }

        public void SetPress(bool press)
        {
            // A press while already charging changes nothing.
            if (data.inCharging & press)
            {

            }
            else
            {
                // Once the key is released during the begin animation, further input is ignored
                // until OnBeginActingEnd or OnResetSkill clears the flag.
                if (data.inBeginActingUnpress)
                {
                    return;
                }
                // A first press with a begin animation configured plays phase -1 instead of
                // charging. Charging starts only when OnBeginActingEnd calls back with press=true.
                if (!data.inCharging && !data.playingBeginActing && press && !string.IsNullOrEmpty(skillStorageData.BeginAct))
                {
                    entityLSSkill.Parent.SkillLogic.ProcessMsg<int>((int)EnumLSEntityState.SetSkillPhaseIndex, -1);
                    data.saveSkillId = skillStorageData.NoStageUpSkill; //防止还没开始就结束技能，保存的技能还为0
                    data.playingBeginActing = true;
                }
                else if (data.playingBeginActing && !press)
                {
                    // A release during the begin animation is only recorded; OnBeginActingEnd acts
                    // on it.
                    data.inBeginActingUnpress = true;
                }
                else
                {
                    // This is the press coming back from OnBeginActingEnd. It clears the begin
                    // flag so that StartCharge runs below.
                    if ((!data.inCharging && data.playingBeginActing) & press)
                    {
                        data.playingBeginActing = false;
                    }
                    // Captured before inCharging is cleared, so the release branches below know a
                    // charge was running.
                    bool wasCharging = data.inCharging;
                    if (data.inCharging && !press)
                        data.inCharging = false;
                    else if (!data.inCharging && press)
                    {

                        StartCharge();
                    }
                    data.isPress = press;
                    // Released before max with StillUse: this fires the skill saved by the last
                    // finished stage, or NoStageUpSkill. OnResetSkill leaves curStage alone, so
                    // the fail buffs still use the stage reached.
                    if (wasCharging && !data.isStorageMax && !press && skillStorageData.EChargeFailUseSkillType == ChargeFailUseSkillType.StillUse)
                    {
                        GoToIdle();
                        entityLSSkill.RequestUseSkill(data.saveSkillId, true, false, true, false);
                        OnResetSkill();
                        entityLSSkill.GetSkill(data.skillId).StartCoolDown();
                        OnStageFail();
                    }
                    else if (data.isStorageMax && skillStorageData.EChargeSuccessUseSkillType == ChargeSuccessUseSkillType.ChargeTriggerFrontifAtDown && !press)
                    {
                        // With ChargeTriggerFrontifAtDown, a full charge waits for the key release
                        // before firing.
                        GoToIdle();
                        entityLSSkill.RequestUseSkill(data.saveSkillId, true, false, true, false);
                        OnResetSkill();
                        entityLSSkill.GetSkill(data.skillId).StartCoolDown();
                    }
                    else if (wasCharging && !data.isStorageMax && !press && skillStorageData.EChargeFailUseSkillType == ChargeFailUseSkillType.BreakOff)
                    {
                        // With BreakOff, an early release applies the fail buffs and uses no
                        // skill, though the cooldown still starts.
                        OnStageFail();
                        OnResetSkill();
                        GoToIdle();
                        entityLSSkill.GetSkill(data.skillId).StartCoolDown();
                    }
                }
            }
        }

        void GoToIdle()
        {
            // Leaves the skill state only if the entity is in it, so other states are not
            // interrupted.
            if (entityLSSkill.Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.EST_SkillLogic)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("LSChargeSkillUnitSystem GotoSubState(LSEntityStateType.EST_Idle)", EntityWorld, GameLogModule.lockstep);
                }
                entityLSSkill.Parent.Behavior.GotoSubState(LSEntityStateType.EST_Idle);
            }
        }

        void StartCharge()
        {
            // Resets to stage 0 and sets saveSkillId to NoStageUpSkill before the stage-0 start
            // buffs run. The hit and HP baselines follow.
            data.curStage = 0;
            data.inCharging = true;
            data.saveSkillId = skillStorageData.NoStageUpSkill;
            OnStageStart();
            data.beHitTimes = 0;
            data.lostHpPercent = 0;
            long attr = entityLSSkill.Parent.Attribute.GetAttr(AttrID.COM_Hp);
            long attr2 = entityLSSkill.Parent.Attribute.GetAttr(AttrID.BAS_MaxHP);
            // Stored as the current HP percent. For example, 800 of 1000 HP gives 80.
            data.beginChargeLostHpPercent = (int)(attr * 100 / attr2);
            entityLSSkill.Parent.SkillLogic.ProcessMsg<int>((int)EnumLSEntityState.SetSkillPhaseIndex, data.curStage);
        }
        void DoOnMaxStorge()
        {
            // AtOnce fires the saved skill as soon as the charge is full. AtKey instead binds the
            // saved skill to the hotkey for the next press. Any other type leaves the release
            // handling to SetPress.
            if (skillStorageData.EChargeSuccessUseSkillType == ChargeSuccessUseSkillType.ChargeTriggerFrontAtOnce)
            {
                if (entityLSSkill.Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.EST_SkillLogic)
                {
                    entityLSSkill.Parent.Behavior.GotoSubState(LSEntityStateType.EST_Idle);
                }
                entityLSSkill.RequestUseSkill(data.saveSkillId, true, false, true, false);
                entityLSSkill.GetSkill(data.skillId).StartCoolDown();
                OnResetSkill();
            }
            else if (skillStorageData.EChargeSuccessUseSkillType == ChargeSuccessUseSkillType.ChargeTriggerFrontifAtKey)
            {
                ChangeSkillKey(data.saveSkillId);
                if (entityLSSkill.Parent.Behavior.GetCurrentChildStateID() == LSEntityStateType.EST_SkillLogic)
                {
                    entityLSSkill.Parent.Behavior.GotoSubState(LSEntityStateType.EST_Idle);
                }
                entityLSSkill.GetSkill(data.skillId).StartCoolDown();
            }

        }

        public void OnResetSkill()
        {
            // Puts the charge skill back on its hotkey. curStage and the hit counters are kept
            // until the next StartCharge.
            ChangeSkillKey(data.skillId);
            data.inCharging = false;
            data.isStorageMax = false;
            data.curStorageValue = 0;
            data.saveSkillId = 0;
            data.inBeginActingUnpress = false;
            data.playingBeginActing = false;
            data.isInUse = false;
            HideSlider();
        }

        private void ChangeSkillKey(int changeSkillID)
        {
            entityLSSkill.ComponentData.SetHotKeySkill(data.skillSort, changeSkillID);
            // Broadcasts the hotkey change under the owner's PlayerGUID so the mirror side can
            // update.
            Broadcast((DgMsgID)DgMsgID.DGMSGID_MIRRORCLASS_CHANGESKILLSORT, entityLSSkill.Parent.PlayerGUID, data.skillSort, changeSkillID);
        }

        private void HideSlider()
        {
            entityLSSkill.Parent.ProcessMsg<bool, SkillChargeData, float>((int)EnumLSEntityState.UPDATE_CHARGEUI, false, skillStorageData, 0);
        }

        void ChangeSliderValue(float value)
        {
            // A HideChargeUI value of 1 suppresses slider updates.
            if (skillStorageData.HideChargeUI == 1)
            {

            }
            else
            {
                entityLSSkill.Parent.ProcessMsg<bool, SkillChargeData, float>((int)EnumLSEntityState.UPDATE_CHARGEUI, true, skillStorageData, value);
            }
        }

        public void Update()
        {
            // Returns when a charge skill is set but not charging. A full charge stops
            // accumulating, and nothing grows unless isPress is set.
            if (!data.inCharging && data.skillId > 0) return;
            if (data.isStorageMax) return;
            if (data.isPress)
            {
                data.curStorageValue += data.curStorageChangeValue;
                // Stage n completes at a cumulative 10000 × (n + 1). For example, with ChargeTime
                // 50 each tick adds 200, so stage 0 completes after 50 ticks and stage 1 at 20000.
                if (data.curStorageValue >= 10000 * (data.curStage + 1))
                {
                    OnCurStageSuccess();
                    // maxStage is the last stage index. Finishing it marks the charge full instead
                    // of opening another stage.
                    if (data.curStage == data.maxStage)
                    {
                        data.isStorageMax = true;
                        HideSlider();
                        DoOnMaxStorge();

                        return;
                    }
                    data.curStage++;

                    entityLSSkill.Parent.SkillLogic.ProcessMsg<int>((int)EnumLSEntityState.SetSkillPhaseIndex, data.curStage);

                    OnStageStart();
                }
                // The slider fraction is the cumulative value over MaxValue.
                ChangeSliderValue(data.curStorageValue * 1f / data.MaxValue);
            }
        }


        void OnStageStart()
        {
            // Each stage's rate is set so that ChargeTime ticks add exactly one 10000 block.
            data.curStorageChangeValue = 10000 / skillStorageData.SkillChargeStageDataList[data.curStage].ChargeTime;
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].StartAddBuffList.Count; i++)
            {
                DoAddBuff(skillStorageData.SkillChargeStageDataList[data.curStage].StartAddBuffList[i]);
            }
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].StartRemoveBuffList.Count; i++)
            {
                RemoveBuff(skillStorageData.SkillChargeStageDataList[data.curStage].StartRemoveBuffList[i]);
            }
        }

        void OnCurStageSuccess()
        {
            // Each completed stage overwrites the saved skill, so the highest stage reached
            // decides what gets used.
            data.saveSkillId = skillStorageData.SkillChargeStageDataList[data.curStage].StageUpSuccessSkill;
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].SuccessAddBuffList.Count; i++)
            {
                DoAddBuff(skillStorageData.SkillChargeStageDataList[data.curStage].SuccessAddBuffList[i]);
            }
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].SuccessRemoveBuffList.Count; i++)
            {
                RemoveBuff(skillStorageData.SkillChargeStageDataList[data.curStage].SuccessRemoveBuffList[i]);
            }
        }

        void OnStageFail()
        {
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].FailAddBuffList.Count; i++)
            {
                DoAddBuff(skillStorageData.SkillChargeStageDataList[data.curStage].FailAddBuffList[i]);
            }
            for (int i = 0; i < skillStorageData.SkillChargeStageDataList[data.curStage].FailRemoveBuffList.Count; i++)
            {
                RemoveBuff(skillStorageData.SkillChargeStageDataList[data.curStage].FailRemoveBuffList[i]);
            }
        }
        void DoAddBuff(int buffID)
        {
            SBuffAddContext bufferContext = SBuffAddContext.New();
            // A fresh UID and zero damage fields mark the buff as a plain skill-charge buff,
            // tagged with the owner's BuddyID and the current frame.
            bufferContext.nBuffUID = 0;
            bufferContext.nBuffID = buffID;
            bufferContext.nStartFrame = entityLSSkill.Parent.EntityWorld.GetFrameIndex();
            bufferContext.eTypeUse = eUseType.UseType_From_SkillCharge;
            bufferContext.triggerNetID = entityLSSkill.Parent.BuddyID;
            bufferContext.nBufferDamage = 0;
            bufferContext.nOrgAllDamage = 0;
            bufferContext.defaultOverlayCount = 0;

            if (entityLSSkill.Parent.BuffSystem != null)
                entityLSSkill.Parent.BuffSystem.AddBuff(bufferContext);
        }

        void RemoveBuff(int buffId)
        {
            // Removal runs only when the entity has a buff system, and it goes through its buff
            // component data.
            if (entityLSSkill.Parent.BuffSystem != null)
                entityLSSkill.Parent.BuffsCompData.OnRemoveBuffByBuffID(buffId);
        }

        public override void Overwrite(LSBase_Entity other)
        {
            // Returns early if this instance was already overwritten. Otherwise the base fields
            // and then the custom fields are copied from the other instance.
            if (HasOverwrite(this)) return;
            if (other is LSChargeSkillUnitSystem)
            {
                LSChargeSkillUnitSystem o = other as LSChargeSkillUnitSystem;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
