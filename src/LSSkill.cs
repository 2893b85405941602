/*
 * Manages one entity's skills in a lockstep battle: it builds the skill component data, turns key
 * input into skill IDs, checks whether those skills may be used, and fires them. Init stores three
 * component-data objects in Parent.EntityComponentDataArr, registers entity messages and creates
 * the skill systems, then InitSkill builds a skill object for each stored seed. Each tick, Update
 * advances every regular skill and item skill, and advances the charge-skill system only while a
 * charge skill is active. Hotkey slots, the seed list, the skill dictionaries and UsingSkillID all
 * live in LSSkillComponentData, so the lookup and use paths below share that state.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    public class LSSkill : LSLogicComponent
    {
        /// <summary>
        /// Excluded from snapshot handling; it only caches a lookup, and the ComponentData getter
        /// fetches it again from Parent whenever it is null.
        /// </summary>
        [IgnoreSnapshotAttribute]
        private LSSkillComponentData componentData;

        /// <summary>
        /// Excluded from snapshot handling like componentData; the SkillLogicComponent getter
        /// fetches it from Parent when it is null.
        /// </summary>
        [IgnoreSnapshotAttribute]
        private LSSkillLogicComponent skillLogicComponent;
        /// <summary>
        /// Drives charge (hold-and-release) skills; Update ticks it only while
        /// ComponentData.IsInChargeSkill is set, and Overwrite mirrors it from another instance.
        /// </summary>
        public LSChargeSkillUnitSystem ChargeSkillUnitSystem;
        /// <summary>
        /// Lazy getter: the first read after Init, or after Destroy nulls the field, pulls the
        /// object Init stored at index LSSkillComponentData of Parent's component array.
        /// </summary>
        public LSSkillComponentData ComponentData
        {
            get
            {
                if (componentData == null)
                    componentData =
                        Parent.GetEntityComponentData<LSSkillComponentData>(ComponentDataType
                            .LSSkillComponentData);
                return componentData;
            }
        }

        /// <summary>
        /// Same lazy pattern as ComponentData, reading the LSSkillLogicComponent slot that Init
        /// fills.
        /// </summary>
        public LSSkillLogicComponent SkillLogicComponent
        {
            get
            {
                if (skillLogicComponent == null)
                    skillLogicComponent =
                        Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType
                            .LSSkillLogicComponent);
                return skillLogicComponent;
            }
        }

        /// <summary>
        /// Reads the live seed list from the component data each time, so removals through this
        /// property change the stored list.
        /// </summary>
        private List<LSSkillSeed> lstSkills => ComponentData.GetLstSkills();

        /// <summary>
        /// Holds GlobleDefine.SKL_INVALID after OnSkillStateEnd, and the last used skill's ID after
        /// RequestUseSkill, RequestUseItemSkill or RequestUseWordsSkill succeeds.
        /// </summary>
        public int UsingSkillID => ComponentData.UsingSkillID;

        /// <summary>
        /// The order matters here: the component data must be in Parent's array before the lazy
        /// getters, the systems or InitSkill read it, and InitSkill runs last because it needs the
        /// seeds, the game model and the hotkey storage.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            // Each new data object is written to the array slot given by its ComponentDataType,
            // which is the slot the getters and the pool methods read back.
            var skillComponentData = new LSSkillComponentData();
            skillComponentData.InitData(game, obj , Parent);
            Parent.EntityComponentDataArr[(int)ComponentDataType.LSSkillComponentData] = skillComponentData;
            var skillLogicComponent = new LSSkillLogicComponent();
            skillLogicComponent.Init(game, Parent);
            Parent.EntityComponentDataArr[(int)ComponentDataType.LSSkillLogicComponent] = skillLogicComponent;
            var skillAbilityComponent = new LSSkillAbilityComponent();
            skillAbilityComponent.Init(game, Parent);
            Parent.EntityComponentDataArr[(int)ComponentDataType.LSSkillAbilityComponent] = skillAbilityComponent;
            // Message handlers let other components trigger item use, the end of a skill state,
            // item pickup, fast-move stage changes and buff acting without holding a reference to
            // this class.
            RegisterMsg<BattleCopyItem>((int)EntityMsg.UseItemSkill, OnUseItemSkillHandler);
            RegisterMsg((int)EntityMsg.SkillStateEnd, OnSkillStateEnd);
            RegisterMsg<BattleCopyItem>((int)EntityMsg.OnPlayerPickItem, OnPlayerPickItem);
            RegisterMsg<bool>((int)EntityMsg.FastMoveSkillStateChange,OnFastMoveSkillStateChange);
            RegisterMsg((int)EntityMsg.OnBuffActingBegin, OnBuffActingBegin);
            // The ability and logic systems hang off Parent so other components can reach them;
            // Destroy clears or destroys them.
            Parent.SkillAbilitySystem = new LSSkillAbilitySystem(game, Parent);
            Parent.SkillLogic = new LSSkillLogicSystem(game, Parent);
            ChargeSkillUnitSystem = new LSChargeSkillUnitSystem(game, this);
            // Routes this component's messages to the skill logic system as well.
            PlugInMsgPipe(Parent.SkillLogic);
            // Builds the skill objects, cooldowns, hotkeys and passive buffs from the seed list
            // that InitData prepared.
            InitSkill();
        }

        /// <summary>
        /// Pooled reuse: the three data objects are reinitialised with the new parameter before
        /// InitSkill rebuilds skills from the refreshed seeds.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            ComponentData.InitOnGetFromPool(param);
            Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent)
                .InitOnGetFromPool(param);
            Parent.GetEntityComponentData<LSSkillAbilityComponent>(ComponentDataType.LSSkillAbilityComponent)
                .InitOnGetFromPool(param);
            InitSkill();
        }

        /// <summary>
        /// Resets the same three data objects that InitOnGetFromPool reinitialises, so a recycled
        /// entity keeps no skill state.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            ComponentData.ResetOnRecycleByPool();
            Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent)
                .ResetOnRecycleByPool();
            Parent.GetEntityComponentData<LSSkillAbilityComponent>(ComponentDataType.LSSkillAbilityComponent)
                .ResetOnRecycleByPool();
        }

        /// <summary>
        /// Tears down the data and the systems that Init created; only the componentData cache is
        /// cleared here, so a later ComponentData read fetches again from Parent.
        /// </summary>
        public override void Destroy()
        {
            ComponentData.Destroy();
            // Nulling the cache makes the ComponentData getter go back to Parent instead of
            // returning the destroyed object.
            componentData = null;
            Parent.SkillAbilitySystem = null;
            Parent.SkillLogic.Destroy();
            ChargeSkillUnitSystem.Destroy();
        }

        /// <summary>
        /// For each seed (id, level, cd), looks up level config for the current match type, creates
        /// or reuses the skill, restarts its cooldown from the seed's cd, binds its hotkey and
        /// records passive or gift buffs.
        /// </summary>
        public void InitSkill()
        {
            // An entity with TemplateID 0 gets no skills, and Enable is left unchanged on this
            // path.
            if (Parent.TemplateID == 0) return;
            Enable = true;
            SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
            // lstSkills is re-read on every pass, so Count reflects any change AddSkill makes to
            // the seed list.
            for (int i = 0; i < lstSkills.Count; i++)
            {
                int nID = lstSkills[i].id;
                int nLevel = lstSkills[i].level;
                int cd = lstSkills[i].cd;
                MatchType eMatchType = game.GameModel.matchType;
                SkillLevelBaseData skillData = skillLevelTempData.GetSkillLevelBaseData(nID, eMatchType);
                // The seed's list index becomes the skill index; AddSkill returns an existing
                // skill when one with this ID is already known.
                LSBaseSkill skill = AddSkill(nID, i, nLevel, skillData, cd);
                if (skill != null)
                    skill.StartCoolDownByParam(cd);
                // PutHotkey and ParsePassiveAndGiftBuff also run when AddSkill returned null;
                // ParsePassiveAndGiftBuff ignores a null config.
                PutHotkey(nID, skillData);
                ParsePassiveAndGiftBuff(skillData);
            }
        }
        
        /// <summary>
        /// Per-tick advance: regular skills, then item skills, then the charge system only while a
        /// charge skill is in progress.
        /// </summary>
        public override void Update()
        {
            Dictionary<int, LSBaseSkill> dicSkill = ComponentData.GetDictSkillInfo();
            foreach (var item in dicSkill.Values)
            {
                item.Update();
            }

            Dictionary<int, LSBaseSkill> dicItemSkill = ComponentData.GetDictItemSkillInfo();
            foreach (var item in dicItemSkill.Values)
            {
                item.Update();
            }

            // Skips the charge system's update unless a charge skill is active, so its timers stay
            // idle otherwise.
            if (ComponentData.IsInChargeSkill)
            {
                ChargeSkillUnitSystem.Update();
            }
        }
        
        /// <summary>
        /// Handles one key event. It drops keys outside the skill range, ignores input during
        /// hurt-disappear, and turns the release of a held charge key into a release. A key that
        /// cannot fire now but would pass the stored-input check is buffered; otherwise the buffer
        /// is cleared and a use is requested.
        /// </summary>
        public void InputSkillKey(InputKeyDefine input, bool isKeyPress)
        {
            // Accepted keys lie from Skill_A up to but not including key_num; LongPressUnique is
            // the single exception. GetSkillIDByKeyDown maps LongPressUnique to SKL_INVALID, so
            // the RequestUseSkill call below rejects it.
            if ((input < InputKeyDefine.Skill_A || input >= InputKeyDefine.key_num) &&
                input != InputKeyDefine.LongPressUnique) return;
            // Without hurt-disappear behaviour data the entity counts as not in that state.
            var isInHurtDisappear = false;
            var bdHurtDisappear = Parent.BehaviorData.GetBehaviorData<BehaviorData_HurtDisappear>(BehaviorDataType.HurtDisappear);
            if (bdHurtDisappear != null)
            {
                isInHurtDisappear = bdHurtDisappear.IsInHurtDisappear;
            }

            // No skill input is taken while the entity is in hurt-disappear.
            if (isInHurtDisappear)
            {
                LSLog.LogImp($"RELEASE!!! OnSkillStateEnd ChooseState HurtDisappear");
                return;
            }

            /// 充能技能松手
            if (IsChargeSkill(input) && ComponentData.IsInChargeSkill && !isKeyPress)
            {
                // On the release of a charge-skill key while charging, only the press flag is
                // cleared; no new skill request is made.
                ChargeSkillUnitSystem.SetPress(false);
                return;
            }

            // The second CheckUsable passes isJudgeStore as true. When that looser check succeeds,
            // the key and its press state are kept on SkillLogicComponent for a later attempt
            // instead of firing now.
            if (!CheckUsable(input))
            {
                if (CheckUsable(input, true))
                {
                    SkillLogicComponent.PreSkillInput = input;
                    SkillLogicComponent.PreSkillInputIsKeyPress = isKeyPress;
                    return;
                }
            }

            // Reached when the skill is usable now, or fails both checks; either way the buffered
            // input is cleared before the request. isCommandInput lets a failed request shake the
            // local player's view.
            SkillLogicComponent.PreSkillInput = InputKeyDefine.Max;
            RequestUseSkill(GetSkillIDByKeyDown(input) , isCommandInput:true);

        }

        /// <summary>
        /// ParseStorageUnit must run first so the charge data in ComponentData is filled before the
        /// entity enters the ChargingSkill sub-state and the press starts.
        /// </summary>
        public void OnPressChargeSkill(int skillId)
        {
            ParseStorageUnit(skillId);
            Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.ChargingSkill ,skillId, ChargeSkillUnitSystem.skillStorageData);
            ChargeSkillUnitSystem.SetPress(true);
        }

        /// <summary>
        /// Keys at or past key_num never count as charge skills; other keys are resolved to their
        /// current skill ID first.
        /// </summary>
        public bool IsChargeSkill(InputKeyDefine input)
        {
            if (input >= InputKeyDefine.key_num)
                return false;

            var skillId = GetSkillIDByKeyDown(input);
            return IsChargeSkill(skillId);
        }

        /// <summary>
        /// A skill is a charge skill when its level config for the current match type has a
        /// positive m_nChargeId; with no config it is not.
        /// </summary>
        private bool IsChargeSkill(int skillId)
        {
            SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
            var matchType = game.GameModel.matchType;
            var skillData = skillLevelTempData.GetSkillLevelBaseData(skillId, matchType);
            if (skillData != null && skillData.configData.m_nChargeId > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Message adapter for EntityMsg.UseItemSkill; the success flag from OnUseItemSkill is
        /// dropped.
        /// </summary>
        public void OnUseItemSkillHandler(BattleCopyItem copyItem)
        {
            OnUseItemSkill(copyItem);
        }

        /// <summary>
        /// Returns RequestUseItemSkill's result unchanged.
        /// </summary>
        public bool OnUseItemSkill(BattleCopyItem copyItem)
        {
            bool isUse = false;
            if (RequestUseItemSkill(copyItem))
            {
                isUse = true;
            }
            return isUse;
        }

        /// <summary>
        /// Runs when the skill state ends: UsingSkillID returns to SKL_INVALID and the do-event
        /// return flag is cleared.
        /// </summary>
        public void OnSkillStateEnd()
        {
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                game.DebugLogger.LogDebug(
                    $"OnSkillStateEnd-{ComponentData.UsingSkillID},{Parent.TemplateID},{Parent.PID}", EntityWorld,
                    GameLogModule.editor);
            ComponentData.UsingSkillID = GlobleDefine.SKL_INVALID;
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Returns the stored list itself, so callers that add to it change the component data.
        /// </summary>
        public List<int> GetPassiveBuffList()
        {
            return ComponentData.GetPassiveBuffList();
        }

        /// <summary>
        /// Stores the charge config for skillId in ComponentData and wraps it with the level data
        /// in a new storage unit. A missing config or an m_nChargeId of zero or less leaves the
        /// current charge data as it was.
        /// </summary>
        private void ParseStorageUnit(int skillId)
        {
            SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
            SkillLevelBaseData skillData = skillLevelTempData.GetSkillLevelBaseData(skillId, game.GameModel.matchType);
            if (skillData == null) return;

            if (skillData.configData.m_nChargeId > 0)
            {
                ComponentData.curSkillStorageData = skillLevelTempData.GetSkillChargeData(skillData.configData.m_nChargeId);
                ComponentData.curChargeSkill= new LSSkillStorageUnitData(skillData,  ComponentData.curSkillStorageData);
            }
        }

        /// <summary>
        /// Forwards a reset to the charge system only while a charge skill is running;
        /// OnBuffActingBegin uses this.
        /// </summary>
        public void StorageSkillReset()
        {
            if(ComponentData.IsInChargeSkill)
                ChargeSkillUnitSystem.OnResetSkill();
        }
        /// <summary>
        /// Like StorageSkillReset, it forwards the end of the begin-acting phase only during a
        /// charge skill.
        /// </summary>
        public void StorageBeginActEnd()
        {
            if(ComponentData.IsInChargeSkill)
                ChargeSkillUnitSystem.OnBeginActingEnd();
        }
        /// <summary>
        /// Adds each buff ID of a Passive or Gift skill to the passive buff list, skipping IDs
        /// already there. Example: list [3] and skill buffs [3, 5] give [3, 5].
        /// </summary>
        public void ParsePassiveAndGiftBuff(SkillLevelBaseData data)
        {
            if (data == null)
                return;
            
            // Other skill types add nothing here; their buffs are applied when they are used,
            // through CheckSkillBuff.
            if (data.configData.m_nskilltype== (int)eSkillType.Passive
                || data.configData.m_nskilltype== (int)eSkillType.Gift)
            {
                int buffcount = data.m_listBuffID.Count;
                for (int i = 0; i < buffcount; i++)
                {
                    // Contains is a linear search, so this keeps the list free of duplicates at a
                    // cost that grows with its length.
                    if (ComponentData.GetPassiveBuffList().Contains(data.m_listBuffID[i]))
                        continue;
                    ComponentData.GetPassiveBuffList().Add(data.m_listBuffID[i]);
                }
            }
        }

        /// <summary>
        /// For each hotkey with both a jump variant and a ground variant, it binds the jump skill
        /// while InAirSkillState is set and the ground skill otherwise, then tells listeners about
        /// the change.
        /// </summary>
        private void ChangeJumpSkillKeySkill()
        {
            Dictionary<int ,JumpToSkillDefine> JumpSkillDefineDic = ComponentData.GetJumpSkillDefineDic();
            foreach (var kv in JumpSkillDefineDic)
            {
                if (kv.Value.nJumpSkill > 0 && kv.Value.nSkill > 0)
                {
                    int skillId = 0;
                    // Example: an entry with nSkill 10 and nJumpSkill 11 binds 11 in the air and
                    // 10 on the ground.
                    if (ComponentData.InAirSkillState)
                    {
                        skillId = kv.Value.nJumpSkill;
                    }
                    else
                    {
                        skillId = kv.Value.nSkill;
                    }

                    ComponentData.SetHotKeySkill(kv.Key , skillId);
                    
                    // The ChangeSkill broadcast is skipped for a dead entity, but the hotkey
                    // itself is still rebound.
                    if (!Parent.Attribute.IsDead)
                        Broadcast(CliSvrEventDef.ChangeSkill, Parent.PlayerGUID, kv.Key, skillId);
                }
            }
        }
        
        /// <summary>
        /// The fast-move slot holds the second-stage skill while the fast-move state runs and the
        /// base fast-move skill after it ends.
        /// </summary>
        private void OnFastMoveSkillStateChange(bool isStart)
        {
            int skillId = 0;
            if (isStart)
            {
                skillId = ComponentData.FastMoveSecondStageSkillId;
            }
            else
            {
                skillId = ComponentData.FastMoveSkillId;
            }
            LSLog.Log(LSLogTag.Skill, $"isStart:{isStart.ToString()},ComponentData.FastMoveSecondStageSkillId：{ComponentData.FastMoveSecondStageSkillId},ComponentData.FastMoveSkillId：{ComponentData.FastMoveSkillId}");
            ComponentData.SetHotKeySkill((int)InputKeyDefine.SkillFastMove , skillId);
            // The hotkey is set even when skillId is 0. Only a live entity in the same buddy as
            // EntitySelf, with a positive ID, broadcasts the change.
            if (!Parent.Attribute.IsDead && Parent.BuddyID == Parent.EntityWorld.EntitySelf.BuddyID && skillId > 0)
                Broadcast(CliSvrEventDef.ChangeSkill,
                    Parent.PlayerGUID, (int) InputKeyDefine.SkillFastMove, skillId);
        }
        
        /// <summary>
        /// Replaces the skill in the slot skillInfo.skillSort with another: source becomes target,
        /// or target becomes source when bReset is set. The seed keeps its level and cd, the new
        /// skill is created or reused, and with bCD it inherits the old skill's remaining cooldown.
        /// </summary>
        public void ChangeSkillBySort(ChangeSkillInfo skillInfo, bool bReset , bool bCD)
        {
            if (skillInfo != null)
            {
                // Example: source 101 and target 202 swap 101 for 202; with bReset the same info
                // swaps 202 back to 101.
                int soureSkill = bReset ? skillInfo.targetSkill : skillInfo.sourceSkill;
                int targetSkill = bReset ? skillInfo.sourceSkill : skillInfo.targetSkill;
                SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
                SkillLevelBaseData skillLevelBaseData =
                    skillLevelTempData.GetSkillLevelBaseData(targetSkill, game.GameModel.matchType);
                // GetSeedSkill returns a default seed (id 0) when the ID is not stored, so nothing
                // is swapped or created in that case.
                LSSkillSeed seed = GetSeedSkill(soureSkill);
                LSSkillSeed newSeed = default;
                newSeed.cd = seed.cd;
                newSeed.level = seed.level;
                newSeed.id = targetSkill;
                List<LSSkillSeed> lstLSSkillSeeds = ComponentData.GetLstSkills();
                // The old seed is removed by ID and the new one appended, so the seed list tracks
                // the replacement for later pool reinitialisation.
                if (lstLSSkillSeeds != null && lstLSSkillSeeds.Contains(seed))
                {
                    RemoveSkillSeedFromLocalStore(seed.id);
                    ComponentData.AddLstSkills(newSeed);
                }
                // An id of 0 means no source seed was found; the hotkey and skill are left as they
                // are.
                if (seed.id > 0)
                {

                    // AddSkill reuses the target skill if it already exists, so switching back and
                    // forth keeps one instance for each ID.
                    LSBaseSkill skill = AddSkill(targetSkill, 0, seed.level,
                        skillLevelBaseData);
                    if (skill != null)
                    {
                        // The remaining cooldown is read from the source skill, so the replacement
                        // cannot be used sooner than the skill it replaces.
                        if (bCD)
                        {
                            int currCD = GetSkill(soureSkill).GetCurrCoolDownTime();
                            skill.StartCoolDownByParam(currCD);
                        }
                    }

                    // The hotkey is rebound for every entity, but only the entity in EntitySelf's
                    // buddy broadcasts the change.
                    ComponentData.SetHotKeySkill(skillInfo.skillSort, targetSkill);
                    //暂时只同步自己的
                    if (Parent.EntityWorld.EntitySelf.BuddyID == Parent.BuddyID)
                    {
                        Broadcast(CliSvrEventDef.ChangeSkill,
                            Parent.PlayerGUID, skillInfo.skillSort, targetSkill);
                    }
                }
            }
        }

        /// <summary>
        /// Binds a skill to its hotkey slot in the component data; the config argument is passed
        /// through as given.
        /// </summary>
        public void PutHotkey(int nSkillID, SkillLevelBaseData skillData = null)
        {
            ComponentData.PutHotkey(nSkillID, skillData);
        }

        /// <summary>
        /// Indexes outside 0 to key_num-1 give SKL_INVALID without reaching the component data.
        /// </summary>
        public int GetSkillIDByHotKey(int nHotKeyIndex)
        {
            if (nHotKeyIndex < 0 || nHotKeyIndex >= (int)InputKeyDefine.key_num) return GlobleDefine.SKL_INVALID;
            return ComponentData.GetSkillIDByHotKey(nHotKeyIndex);
        }

        /// <summary>
        /// Reverse lookup: scans slots 0 to key_num-1 and returns the first slot holding the ID, or
        /// InputKeyDefine.Max when none does.
        /// </summary>
        public InputKeyDefine GetHoyKeyBySkillID(int nSkillID)
        {
            for (int i = 0; i < (int)InputKeyDefine.key_num; i++)
            {
                if (ComponentData.GetSkillIDByHotKey(i) == nSkillID) return (InputKeyDefine) i;
            }
            return InputKeyDefine.Max;
        }

        /// <summary>
        /// Finds the seed skill whose template sort equals the key. A seed with no skill object
        /// ends the search and falls back to the current hotkey mapping; no match at all gives 0.
        /// </summary>
        public int GetOriginalSkillIDByKeyDown(InputKeyDefine input)
        {
            MatchType matchType = game.GameModel.matchType;
            SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
            
            for (int i = 0; i < lstSkills.Count; i++)
            {
                int nID = lstSkills[i].id;
                LSBaseSkill skill = GetSkill(nID);
                // This fallback fires on the first seed without a skill, even when a later seed
                // would have matched.
                if (skill == null)
                {
                    return GetSkillIDByKeyDown(input);
                }


                // Comparing the template's m_nSort with the key value makes this ignore hotkey
                // remaps such as ChangeSkillBySort.
                if ((int)input == skill.sSkill.m_nSort)
                {
                    return nID;
                }
            }

            return 0;
        }

        /// <summary>
        /// Resolves a key to a skill ID, taking the current state into account for attack keys, the
        /// configured escape skills for VirtualEscape and the explore variant for UniqueSkill2.
        /// Keys with no mapping give SKL_INVALID.
        /// </summary>
        public int GetSkillIDByKeyDown(InputKeyDefine input)
        {
            int nSkillID = GlobleDefine.SKL_INVALID;
            switch (input)
            {
                // Attack key: in the CtrlJump child state it tries the pre-jump attack slot, then
                // the air attack slot. Outside CtrlJump it uses the ground attack slot, and slot 0
                // is the last fallback.
                case InputKeyDefine.Skill_A:

                    // The _bIsPre_Jump flag on the current child state decides whether the
                    // pre-jump attack slot is tried before the air attack slot.
                    if (Parent.Behavior.StateMain.GetCurrentChildStateID() ==
                        LSEntityStateType.CtrlJump)
                    {
                        if (Parent.Behavior.StateMain.GetCurrentChildState()._bIsPre_Jump)
                        {
                            nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Preposition_Jump_Atk);
                            if (nSkillID == GlobleDefine.SKL_INVALID)
                                nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Air_Atk);
                        }
                        else
                            nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Air_Atk);
                    }
                    else
                    {
                        nSkillID = GetGroundAttackSkillID(Parent);
                    }

                    // Slot 0 is the final fallback, so an entity with no air or ground attack
                    // binding still attacks with slot 0's skill.
                    if (nSkillID == GlobleDefine.SKL_INVALID) nSkillID = ComponentData.GetSkillIDByHotKey(0);
                    break;
                //空间缝合组合技
                case InputKeyDefine.Preposition_Atk:

                    // Same resolution as Skill_A, except that the key's own slot is tried before
                    // slot 0.
                    if (Parent.Behavior.StateMain.GetCurrentChildStateID() ==
                        LSEntityStateType.CtrlJump)
                    {
                        if (Parent.Behavior.StateMain.GetCurrentChildState()._bIsPre_Jump)
                        {
                            nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Preposition_Jump_Atk);
                            if (nSkillID == GlobleDefine.SKL_INVALID)
                                nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Air_Atk);
                        }
                        else
                            nSkillID = ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.Air_Atk);
                    }
                    else
                    {
                        nSkillID = GetGroundAttackSkillID(Parent);
                    }

                    // Example: with no air or ground attack bound, the Preposition_Atk slot is
                    // used; if that is empty too, slot 0.
                    if (nSkillID == GlobleDefine.SKL_INVALID) nSkillID = ComponentData.GetSkillIDByHotKey((int) input);
                    if (nSkillID == GlobleDefine.SKL_INVALID) nSkillID = ComponentData.GetSkillIDByHotKey(0);
                    break;

                // The active escape skill is chosen when it passes CheckUsable, then the be-hit
                // escape skill; when neither passes, the key resolves to SKL_INVALID.
                case InputKeyDefine.VirtualEscape:
                    int skillid = DataLayer.Instance.miscData.skill_Escape_Active;
                    if (CheckUsable(skillid))
                    {
                        nSkillID = skillid;
                    }

                    if (nSkillID == GlobleDefine.SKL_INVALID)
                    {
                        skillid = DataLayer.Instance.miscData.skill_Escape_BeHit;
                        if (CheckUsable(skillid))
                        {
                            nSkillID = skillid;
                        }
                    }

                    break;
                // Gives SKL_INVALID, so this key never maps to a skill through this method.
                case InputKeyDefine.LongPressUnique:
                    break;
                // Reads the key's own slot directly, without any state-based substitution.
                case InputKeyDefine.StorageUnit:
                    nSkillID = ComponentData.GetSkillIDByHotKey((int) input);
                    break;
                //机甲切换技能
                case InputKeyDefine.Rushjackin:
                    if (nSkillID == GlobleDefine.SKL_INVALID) nSkillID = ComponentData.GetSkillIDByHotKey((int) input);
                    break;
                // In explore mode the slot's skill is replaced by the m_nExplorSkillId from its
                // level config, read with MatchType.max rather than the game's match type.
                case InputKeyDefine.UniqueSkill2:
                    nSkillID = ComponentData.GetSkillIDByHotKey((int) input);
                    // The substitution only happens when the slot holds a valid ID.
                    if (nSkillID != GlobleDefine.SKL_INVALID && Parent.BehaviorData.IsInExplore)
                    {
                        SkillLevelTempData skillLevelTempData = DataLayer.Instance.skillLevelTplata;
                        SkillLevelBaseData skillLevelBaseData =
                            skillLevelTempData.GetSkillLevelBaseData(nSkillID, MatchType.max);
                        nSkillID = skillLevelBaseData.configData.m_nExplorSkillId;
                    }

                    break;
                // Every other key reads its own hotkey slot.
                default:
                    nSkillID = ComponentData.GetSkillIDByHotKey((int) input);
                    break;
            }

            return nSkillID;
        }

        /// <summary>
        /// Copies the seed IDs in list order into a new list, so callers can change the result
        /// without touching the stored seeds.
        /// </summary>
        public List<int> GetSkillList()
        {
            List<int> skillList = new List<int>(lstSkills.Count);
            for (int i = 0; i < lstSkills.Count; i++)
            {
                skillList.Add(lstSkills[i].id);
            }

            return skillList;
        }

        /// <summary>
        /// Creates a skill through the factory, files it under the matching dictionaries and
        /// records its seed. When GetSkill already finds a regular or item skill for this ID, that
        /// skill is returned unchanged and level, cd and index are ignored.
        /// </summary>
        public LSBaseSkill AddSkill(int skillID, int nIndex, int level, SkillLevelBaseData skillData, int cd = 0)
        {
            // Without level config, the type passed to the factory is whatever eSkillType value 1
            // is; otherwise it is the configured m_nskilltype.
            eSkillType eskillType = (eSkillType)(skillData == null ? 1 : skillData.configData.m_nskilltype);
            // GetSkill also looks at item skills and may create one, so an ID that has an item
            // template comes back as an item skill and no seed is stored.
            LSBaseSkill skill = GetSkill(skillID);
            if (skill != null)
            {
                return skill;
            }

            // A null factory result stops here, before any dictionary or seed is touched.
            skill = LSSkillFactory.CreatSkill(Parent.EntityWorld, skillID, nIndex, Parent, level, eskillType);
            if (skill == null) return null;
            if (!ComponentData.AddDictSkillInfo(skillID, skill))
            {
                LSLog.LogError($"AddSkillError:::skillID Duplicate{skillID}");
            }

            // The active dictionary takes any LSActiveSkill, subclasses included. The passive
            // dictionary takes only objects whose exact type is LSPassiveSkill, so passive
            // subclasses are filed in neither.
            if (skill is LSActiveSkill)
            {
                if (!ComponentData.AddDictActiveSkillInfo(skillID, skill))
                {
                    LSLog.LogError($"AddActiveSkillError:::skillID Duplicate :{skillID}");
                }
            }
            else if (skill.GetType() == typeof(LSPassiveSkill))
            {
                if (!ComponentData.AddDictPassiveSkillInfo(skillID, skill))
                {
                    LSLog.LogError($"AddPassiveSkillError:::skillID Duplicate :{skillID}");
                }
            }

            //添加技能临时数据
            LSSkillSeed seed = default;
            // The seed records the id, level and cd passed in, so pool reinitialisation through
            // InitSkill can rebuild the skill.
            seed.id = skillID;
            seed.level = level;
            seed.cd = cd;
            // A seed equal to one already stored is not added again.
            if (!ComponentData.GetLstSkills().Contains(seed))
                ComponentData.AddLstSkills(seed);
            return skill;
        }

        /// <summary>
        /// Returns the ID of the first active skill, in dictionary enumeration order, bound to this
        /// sort that is not a Flee, WeaponSkill or SwopSkill kind; 0 when there is none.
        /// </summary>
        public int GetSwichSkillIDBySort(int skillSort)
        {
            var enumerator = ComponentData.GetDictActiveSkillInfo().GetEnumerator();
            while (enumerator.MoveNext())
            {
                LSBaseSkill skill = enumerator.Current.Value;
                if (skill.GetSkillSort() == skillSort &&
                    skill.GetSkillKind() != eSkillKind.Flee &&
                    skill.GetSkillKind() != eSkillKind.WeaponSkill &&
                    skill.GetSkillKind() != eSkillKind.SwopSkill)
                {
                    return skill.GetSkillID();
                }
            }

            return 0;
        }

        /// <summary>
        /// With _skillKind false, matches the first active skill of this sort that is not SwopSkill
        /// or WeaponSkill. With true, only a CommonSkill of this sort matches. No match gives null.
        /// </summary>
        public LSBaseSkill GetSkillBySort(int skillSort, bool _skillKind = false)
        {
            var enumerator = ComponentData.GetDictActiveSkillInfo().GetEnumerator();
            while (enumerator.MoveNext())
            {
                LSBaseSkill skill = enumerator.Current.Value;
                // The mode flag picks the kind filter; the sort comparison is the same in both
                // branches.
                if (!_skillKind)
                {
                    if (skill.GetSkillSort() == skillSort && skill.GetSkillKind() != eSkillKind.SwopSkill &&
                        skill.GetSkillKind() != eSkillKind.WeaponSkill)
                    {
                        return skill;
                    }
                }
                else
                {
                    if (skill.GetSkillSort() == skillSort && skill.GetSkillKind() == eSkillKind.CommonSkill)
                        return skill;
                }
            }

            return null;
        }

        /// <summary>
        /// Swop use skips the cooldown cost and forces the use even when the checks fail, which
        /// also sets InSwitchHeroSkillState while DoUse runs.
        /// </summary>
        public bool RequestUseSwopSkill(int skillID)
        {
            return RequestUseSkill(skillID, false, true);
        }

        /// <summary>
        /// Tries a normal checked use first, and only when that returns false jumps straight into
        /// the skill's state through DoForceUsePoseSkill.
        /// </summary>
        public bool ForceUsePoseSkill(int nSkillID)
        {
            if (RequestUseSkill(nSkillID, true, false))
                return true;

            return DoForceUsePoseSkill(nSkillID);
        }

        /// <summary>
        /// Moves the entity straight into the sub-state named by the skill template's m_strStateID,
        /// using level 1 template data. An unknown state name sends it to IdleBase and returns
        /// false; a missing template returns false with no state change.
        /// </summary>
        private bool DoForceUsePoseSkill(int nSkillID)
        {
            bool ret = false;
            if (nSkillID != GlobleDefine.SKL_INVALID)
            {
                XplSkillTemplateNew.StructSkillTemplateNew pSkillData = null;
                // Template data is always read at level 1 here, whatever level the skill has.
                if (!skillTemplateData.GetSkillData(nSkillID, 1, ref pSkillData))
                {
                    return ret;
                }

                // -1 is the value this check treats as "no such state".
                int newStateID = DataLayer.Instance.skillTplata.GetStateIDByString(pSkillData.m_strStateID);
                if (newStateID != -1)
                {
                    ret = true;
                    Parent.Behavior.StateMain.GotoSubState(newStateID , (int)pSkillData.m_nSkillID);
                }
                else
                {
                    ret = false;
                    Parent.Behavior.StateMain.GotoSubState((int)LSEntityStateType.IdleBase);
                }
            }

            return ret;
        }

        /// <summary>
        /// True for SkillKind1, SwopSkill, Push and WeaponSkill; every other kind gives false.
        /// </summary>
        private bool IsSkillMatch(eSkillKind kind)
        {
            if (kind == eSkillKind.SkillKind1 || kind == eSkillKind.SwopSkill || kind == eSkillKind.Push ||
                kind == eSkillKind.WeaponSkill)
                return true;
            return false;
        }

        /// <summary>
        /// Gate for normal skill use, checked in order: component enabled, entity alive, behaviour
        /// not halted, not in perfect-shrink state, valid ID, known skill. A skill waiting in its
        /// use-again window is checked through its follow-up skill. It then applies the skill's own
        /// final check and the silence flag.
        /// </summary>
        public bool CheckUsable(int nSkillID, bool isJudgeStore = false, bool enableLog = false)
        {
            if (!Enable)
            {
                // The non-short-circuit & still means a log line appears only when debug logging
                // is on, enableLog is true and a logger exists.
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable Enable Not Id=" + nSkillID.ToString(), Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            // This failure is logged whenever debug logging is on, even when enableLog is false.
            if (!Parent.Attribute.IsAlive)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable IsAlive=false", Parent.EntityWorld, GameLogModule.lockstep);
                }

                return false;
            }

            if (Parent.Behavior != null && Parent.Behavior.Halt)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable Parent.Behavior.Halt=true", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            if (Parent.Behavior != null && Parent.BehaviorData.PerfectShrinkState)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable Parent.Behavior.PerfectShrinkState=true", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            if (nSkillID <= GlobleDefine.SKL_INVALID)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable nSkillID=SKL_INVALID", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            // Only the regular skill dictionary is searched, so item skills never pass this check.
            LSBaseSkill skill1 = null;
            ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out skill1);
            if (skill1 == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUsable skill1=null", Parent.EntityWorld, GameLogModule.lockstep);
                }

                return false;
            }

            // During the use-again window the follow-up skill named in m_SkillUseAgainData is what
            // gets checked, not the skill originally pressed.
            if (skill1.IsInWaitUseAgainCD && skill1.LeveBaseData.m_SkillUseAgainData != null)
            {
                ComponentData.GetDictSkillInfo().TryGetValue(skill1.LeveBaseData.m_SkillUseAgainData.nUseSkillId,
                    out skill1);
            }

            // Silence blocks use even when the skill itself reports it usable.
            return skill1.CheckFinalUsable(isJudgeStore, enableLog) && !ComponentData.Silence;
        }

        //检查需要通过协议使用的技能
        public bool CheckUnitSkillUsable(int nSkillID, bool isJudgeStore = false, bool enableLog = false)
        {
            // Looser gate for skills used through a protocol message: it checks enable, alive,
            // replay type, ID and existence. It has no halt, shrink, use-again or silence checks,
            // and the final check never logs.
            if (!Enable)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUnitSkillUsable Enable Not Id=" + nSkillID.ToString(),
                        Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            if (!Parent.Attribute.IsAlive)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUnitSkillUsable IsAlive=false", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            //跟随模式不允许使用 机甲变形和机甲合体技能
            if (game.BattleSeedData.type == (int) LSReplayType.follow) return false;
            // Unlike in CheckUsable, IDs at or below SKL_INVALID are rejected only after the
            // follow-replay check.
            if (nSkillID <= GlobleDefine.SKL_INVALID)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUnitSkillUsable nSkillID=SKL_INVALID", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            LSBaseSkill skill1 = null;
            ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out skill1);
            if (skill1 == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG & enableLog && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("CheckUnitSkillUsable skill1=null", Parent.EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            // enableLog is deliberately replaced by false, so the final check stays silent here.
            return skill1.CheckFinalUsable(isJudgeStore, false);
        }

        /// <summary>
        /// Key overload: keys outside Skill_A up to key_num fail at once; the rest are resolved and
        /// checked through the ID overload.
        /// </summary>
        public bool CheckUsable(InputKeyDefine input, bool isJudgeStore = false)
        {
            if (input < InputKeyDefine.Skill_A || input >= InputKeyDefine.key_num) return false;
            return CheckUsable(GetSkillIDByKeyDown(input), isJudgeStore);
        }

        /// <summary>
        /// True when the resolved skill's template sets m_bPressTrigger; an unknown skill or an
        /// out-of-range key gives false.
        /// </summary>
        public bool IsNeedPressTrigger(InputKeyDefine input)
        {
            if (input < InputKeyDefine.Skill_A || input >= InputKeyDefine.key_num) return false;
            int skillID = GetSkillIDByKeyDown(input);
            XplSkillTemplateNew.StructSkillTemplateNew skill = GetSkillByID(skillID);
            if (skill == null) return false;
            return skill.m_bPressTrigger;
        }

        /// <summary>
        /// Stricter than IsNeedPressTrigger: the template must set m_bPressTrigger and the live
        /// skill object must also report IsPressTrigger. Skills that only exist as item skills fail
        /// the second lookup.
        /// </summary>
        public bool IsSkillPressTrigger(InputKeyDefine input)
        {
            if (input < InputKeyDefine.Skill_A || input >= InputKeyDefine.key_num) return false;
            int skillID = GetSkillIDByKeyDown(input);
            XplSkillTemplateNew.StructSkillTemplateNew skill = GetSkillByID(skillID);
            if (skill == null) return false;
            LSBaseSkill baseSkill = null;
            ComponentData.GetDictSkillInfo().TryGetValue(GetSkillIDByKeyDown(input), out baseSkill);
            if (baseSkill == null) return false;
            return skill.m_bPressTrigger && baseSkill.IsPressTrigger;
        }

        /// <summary>
        /// Reports whether the skill on this key is in its trick cooldown; keys out of range or
        /// with no regular skill give false.
        /// </summary>
        public bool IsSkillInTrickState(InputKeyDefine input)
        {
            if (input < InputKeyDefine.Skill_A || input >= InputKeyDefine.key_num) return false;
            LSBaseSkill baseSkill = null;
            ComponentData.GetDictSkillInfo().TryGetValue(GetSkillIDByKeyDown(input), out baseSkill);
            if (baseSkill == null) return false;
            return baseSkill.IsInTrickCD;
        }

        /// <summary>
        /// Requests a use with cooldown cost and no forcing; the only difference from a plain
        /// request is the extra debug log line.
        /// </summary>
        public bool RequestUsePreSkill (int nSkillID)
        {
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
            {
                game.DebugLogger.LogDebug($"RequestUsePreSkill skill :{nSkillID}", EntityWorld, GameLogModule.lockstep);
            }
            return RequestUseSkill(nSkillID,true,false);
        }
        
        //技能请求
        public bool RequestUseSkill(int nSkillID, bool bNeedCDCost = true, bool bForceUse = false, bool bNeedEnergyCost = true, bool isCommandInput = false)
        {
            // Main use path. It validates the ID, swaps in the use-again follow-up, picks the
            // check by skill kind, then fires the skill with the cost flags and facing set. It
            // records the using ID, applies skill buffs and restarts the first skill's cooldown
            // after a follow-up use. The return value is the check result, so a forced use that
            // failed its checks still returns false.
            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                game.DebugLogger.LogDebug($"RequestUseSkill skill:{nSkillID}", EntityWorld,
                    GameLogModule.lockstep);
            if (nSkillID <= GlobleDefine.SKL_INVALID)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("RequestUseSkill skill INVALID", EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }
            
            // bCheckAgainSkill remembers that the follow-up skill was substituted, so the original
            // skill's cooldown can be restarted after use.
            LSBaseSkill skill = null;
            bool bCheckAgainSkill = false;
            ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out skill);
            if (skill == null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("RequestUseSkill skill == null id=" + nSkillID.ToString(), EntityWorld,
                        GameLogModule.lockstep);
                }

                return false;
            }

            // During the use-again window the follow-up skill replaces the pressed one; nSkillID
            // still holds the original ID for the check and the cooldown restart.
            if (skill.IsInWaitUseAgainCD && skill.LeveBaseData.m_SkillUseAgainData != null)
            {
                bCheckAgainSkill = true;
                ComponentData.GetDictSkillInfo()
                    .TryGetValue(skill.LeveBaseData.m_SkillUseAgainData.nUseSkillId, out skill);
            }
            else if (skill.bWaitForUseAgainSkillTrigger)
            {
                // A skill waiting for its use-again trigger, but not yet in the window, refuses
                // new use.
                return false;
            }

            bool isUsable = false;
            // WeaponSkill, SwopSkill, SkillKindTrick and StrikeBack use the protocol check with
            // isJudgeStore true; every other kind uses CheckUsable with logging. The kind is read
            // from the substituted skill, but the check gets the original nSkillID.
            if (!(skill.GetSkillKind() != eSkillKind.WeaponSkill && skill.GetSkillKind() != eSkillKind.SwopSkill &&
                skill.GetSkillKind() != eSkillKind.SkillKindTrick) || skill.GetSkillKind() == eSkillKind.StrikeBack)
            {
                isUsable = CheckUnitSkillUsable(nSkillID, true);
            }
            else
            {
                isUsable = CheckUsable(nSkillID, false, true);
            }

            if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                game.DebugLogger.LogDebug(
                    $"RequestUseSkill skill:{nSkillID}  usable:{isUsable} bForceUse:{bForceUse}", EntityWorld,
                    GameLogModule.lockstep);
            // A forced use fires even when the check failed.
            if (isUsable | bForceUse)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    if(Parent.IsCharacter)
                        game.DebugLogger.LogDebug($"seatid={Parent.SeatIndex} use skill={nSkillID}", EntityWorld,
                            GameLogModule.lockstep);
                    game.DebugLogger.LogDebug($"RequestUseSkill-{nSkillID},{Parent.TemplateID},{Parent.PID}",
                        EntityWorld, GameLogModule.editor);
                }


                //成功释放技能	清空技能缓存
                SkillLogicComponent.PreSkillInput = InputKeyDefine.Max;
                // Cost flags must be set before DoUse, which presumably consumes them;
                // RequestUseSwopSkill uses this to skip the cooldown cost.
                skill.SetNeedCost(bNeedCDCost, bNeedEnergyCost);
                SetFaceByInputAngle(nSkillID);

                // InSwitchHeroSkillState and ToUsingSkillID are only set while DoUse runs and are
                // cleared right after. UsingSkillID is written only after DoUse returns.
                if (bForceUse) ComponentData.InSwitchHeroSkillState = true;
                ComponentData.ToUsingSkillID = skill.GetSkillID();
                skill.DoUse();
                ComponentData.InSwitchHeroSkillState = false;
                ComponentData.ToUsingSkillID = 0;
                ComponentData.UsingSkillID = skill.GetSkillID();
                CheckSkillBuff(skill);

                // After a follow-up use, the first skill leaves its use-again window and starts
                // its normal cooldown.
                if (bCheckAgainSkill)
                {
                    LSBaseSkill baseSkill = null;
                    ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out baseSkill);
                    baseSkill.EndUseAgainSkillCoolDown();
                    baseSkill.StartCoolDown();
                }
                

                if (Parent.IsLocalPlayer)
                {
                    this.Broadcast(CliSvrEventDef.LocalRoleActiveSkill, (object)skill.sSkill, CliSvrEventDef.LocalRoleActiveSkill);
                }
            }
            else
            {
                // On a failed request from direct key input, the local player's view shakes only
                // when the cost is unmet, no trick trigger is pending and the skill is not already
                // in use.
                if (Parent.IsLocalPlayer & isCommandInput)
                {
                    if (!skill.CostOK() && !skill.bWaitForTrickSkillTrigger && !skill.SkillUsing)
                    {
                        Parent.Visual.StartRoleShake();
                    }

                }
            }

            return isUsable;
        }

        /// <summary>
        /// 获取当前探索技能
        /// </summary>
        /// <returns></returns>
        public LSBaseSkill GetCurUniQueSkill()
        {
            // Resolves through GetSkillIDByKeyDown, so in explore mode this returns the explore
            // replacement of the UniqueSkill2 slot.
            InputKeyDefine input = InputKeyDefine.UniqueSkill2;
            int skillID = GetSkillIDByKeyDown(input);
            LSBaseSkill skill = null;
            ComponentData.GetDictSkillInfo().TryGetValue(skillID, out skill);
            return skill;
        }
        
        /// <summary>
        /// Reads the UniqueSkill2 slot directly with no explore substitution, unlike
        /// GetCurUniQueSkill.
        /// </summary>
        public LSBaseSkill GetUniQueSkill()
        {
            InputKeyDefine input = InputKeyDefine.UniqueSkill2;
            int skillID = ComponentData.GetSkillIDByHotKey((int)input);
            LSBaseSkill skill = null;
            ComponentData.GetDictSkillInfo().TryGetValue(skillID, out skill);
            return skill;
        }

        /// <summary>
        /// Returns the current unique skill after copying state into it from lastSkill through
        /// OverrideData when the two are different objects.
        /// </summary>
        public LSBaseSkill ChangeExploreSkill(LSBaseSkill lastSkill)
        {
            LSBaseSkill skill = GetCurUniQueSkill();
            if (lastSkill != skill)
            {
                skill.OverrideData(lastSkill);
            }
            return skill;
        }

        /// <summary>
        /// Turns a character to face its move input at the moment of use: angles strictly between 0
        /// and 90 or between 270 and 360 face right, angles strictly between 90 and 270 face left.
        /// Exactly 0, 90 or 270 leave the facing unchanged.
        /// </summary>
        private void SetFaceByInputAngle(int nSkillID)
        {
            if (Parent.IsCharacter)
            {
                int inputAngle = 0;
                inputAngle = Parent.CommandHandler.moveAngle;
                {
                    // Example: a moveAngle of 45 faces right, 180 faces left, and 90 keeps the
                    // current facing.
                    if (inputAngle > 0 && inputAngle < 90
                        || inputAngle > 270 && inputAngle < 360)
                    {
                        Parent.Transform.FaceRight = true;
                    }
                    else if (inputAngle > 90 && inputAngle < 270)
                    {
                        Parent.Transform.FaceRight = false;
                    }
                }

            }
        }
        

        /// <summary>
        /// Uses the skill given by copyItem.m_nUseValue: a regular skill if one exists, otherwise
        /// an item skill created and cached on demand. The use happens only when the skill allows
        /// it in the entity's current state.
        /// </summary>
        public bool RequestUseItemSkill(BattleCopyItem copyItem)
        {
            if (!Enable)
                return false;
            if (!Parent.Attribute.IsAlive)
                return false;
            bool bReturn = false;
            // The item's m_nUseValue is used directly as the skill ID.
            int nSkillID = copyItem.m_nUseValue;

            if (nSkillID != GlobleDefine.SKL_INVALID)
            {
                LSBaseSkill skill = null;
                // Skills missing from the regular dictionary are looked up or created as item
                // skills.
                if (!ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out skill))
                {
                    skill = CreateItemSkill(nSkillID);
                }

                if (skill != null)
                {
                    // Item skills take the copy item's realUseCD as both cooldown values before
                    // the state check.
                    if (skill is LSItemSkill)
                        ((LSItemSkill) skill).SetCDInfo(copyItem.realUseCD, copyItem.realUseCD);

                    // CanUseInState is the only gate here; the CheckUsable rules such as silence
                    // or halt are not applied.
                    bReturn = skill.CanUseInState(Parent);
                    if (bReturn)
                    {
                        skill.DoUse(Parent, copyItem);
                        ComponentData.UsingSkillID = nSkillID;
                    }

                    // The talent list is cleared after every attempt and set again below only when
                    // the use succeeded, so a failed attempt leaves it null.
                    skill.copyItemTalentList = null;
                }

                // On success the skill keeps this item's talent info and its configured buffs are
                // applied.
                if (bReturn)
                {
                    skill.copyItemTalentList = copyItem.copyItemTalentServerInfo;
                    CheckSkillBuff(skill);
                }
            }

            return bReturn;
        }

        //vip词条技能释放
        public void RequestUseWordsSkill(int skillID)
        {
            // Fires a skill with no alive check, no usability check and no copy item; only Enable
            // and a valid ID are required.
            if (!Enable)
                return;
            if (skillID != GlobleDefine.SKL_INVALID)
            {
                LSBaseSkill skill = null;
                if (!ComponentData.GetDictSkillInfo().TryGetValue(skillID, out skill))
                {
                    skill = CreateItemSkill(skillID);
                }

                if (skill != null)
                {
                    skill.DoUse(Parent, null);
                    ComponentData.UsingSkillID = skillID;
                }

                // CheckSkillBuff accepts a null skill, so an ID with no item template just applies
                // no buffs.
                CheckSkillBuff(skill);
            }
        }

        /// <summary>
        /// Applies the buff IDs from the skill's level config to the entity through the buff
        /// system; a null skill, config, buff list or buff system makes this do nothing.
        /// </summary>
        private void CheckSkillBuff(LSBaseSkill skill)
        {
            LSBuffSystem buffSystem = Parent.BuffSystem;
            if (skill != null)
            {
                var baseData = skill.LeveBaseData;
                if (baseData != null && baseData.m_listBuffID != null)
                {
                    if (buffSystem != null) buffSystem.OnUseSkillAddBuffToEntity(baseData.m_listBuffID);
                }
            }
        }


        /// <summary>
        /// Regular skills come first; when none is found, the item-skill path runs, which can
        /// create and cache an item skill as a side effect.
        /// </summary>
        public LSBaseSkill GetSkill(int skillID)
        {
            LSBaseSkill skill;
            if (ComponentData.GetDictSkillInfo().TryGetValue(skillID, out skill))
            {
                return skill;
            }
            
            return CreateItemSkill(skillID);
        }

        /// <summary>
        /// Returns the skill's template data, or null when neither a regular nor an item skill
        /// exists for the ID.
        /// </summary>
        public XplSkillTemplateNew.StructSkillTemplateNew GetSkillByID(int skillID)
        {
            LSBaseSkill skill = GetSkill(skillID);
            if (skill == null) return null;
            return skill.sSkill;
        }

        /// <summary>
        /// Returns the cached item skill for the ID, or builds one at level 1 from the item
        /// template and caches it. It returns null when the ID has no item template.
        /// </summary>
        private LSBaseSkill CreateItemSkill(int skillID)
        {
            // The cache keeps one item skill per ID, so later lookups and uses share its cooldown
            // state.
            if (ComponentData.GetDictItemSkillInfo().ContainsKey(skillID))
            {
                return ComponentData.GetDictItemSkillInfo()[skillID];
            }

            LSBaseSkill skill = null;
            XplSkillTemplateNew.StructSkillTemplateNew ssk = skillTemplateData.GetItemSSkill(skillID);
            if (ssk != null)
            {
                // Only a successfully built skill is cached, so a missing template is looked up
                // again on each call.
                skill = new LSItemSkill(Parent.EntityWorld);
                skill.Construct(skillID, ssk, Parent, 1);
                ComponentData.GetDictItemSkillInfo().Add(skillID, skill);
            }

            return skill;
        }

        /// <summary>
        /// Like GetSkill, but searches the active dictionary before the item-skill fallback.
        /// </summary>
        public LSBaseSkill GetActiveSkill(int skillID)
        {
            LSBaseSkill skill;
            if (ComponentData.GetDictActiveSkillInfo().TryGetValue(skillID, out skill))
            {
                return skill;
            }
            
            return CreateItemSkill(skillID);
        }

        /// <summary>
        /// Returns the active or item skill bound to the SwitchHero slot, or null when that slot is
        /// empty.
        /// </summary>
        public LSBaseSkill GetSwitchSkill()
        {
            int skillID = ComponentData.GetSkillIDByHotKey((int)InputKeyDefine.SwitchHero);
            if (skillID != GlobleDefine.SKL_INVALID)
            {
                return GetActiveSkill(skillID);
            }
            return null;
        }

        /// <summary>
        /// Looks up the combined-skill config by the entity's base five-element value with index 0
        /// and returns its main skill, or null when there is no config or main skill ID.
        /// </summary>
        public LSBaseSkill GetUniteMainSkill()
        {
            //机甲组合技能
            UniteSkillData uniteData =
                commonData.GetUniteSkillData((FiveElements) Parent.Attribute.baseFiveElement , 0);
            // A null config means this element has no combined skill.
            if (uniteData == null) return null;
            int skillID = uniteData.MainSkillId;
            if (skillID != GlobleDefine.SKL_INVALID)
            {
                return GetActiveSkill(skillID);
            }

            return null;
        }
        
        /// <summary>
        /// Returns the Preposition_Atk slot's skill, falling back to the Skill_A slot when it is
        /// empty.
        /// </summary>
        public int GetNormalSkill()
        {
            int skillID = ComponentData.GetSkillIDByHotKey((int)InputKeyDefine.Preposition_Atk);
            if (skillID == GlobleDefine.SKL_INVALID)
            {
               
                skillID =ComponentData.GetSkillIDByHotKey((int)InputKeyDefine.Skill_A);
            }
            return skillID;
        }

        /// <summary>
        /// True only when a UniqueSkill slot skill exists and its remaining cooldown is 0 or less.
        /// </summary>
        public bool IsUniqueSkillNotInCoolDown()
        {
            int skillID = ComponentData.GetSkillIDByHotKey((int)InputKeyDefine.UniqueSkill);
            if (skillID == GlobleDefine.SKL_INVALID)
                return false;

            LSBaseSkill skill = GetSkill(skillID);
            if (null == skill)
                return false;
            // Example: a remaining cooldown of 120 gives false, and 0 gives true.
            return skill.GetCurrCoolDownTime() > 0 ? false : true;
        }

        /// <summary>
        /// Reads the SKill4 slot directly and returns SKL_INVALID when nothing is bound there.
        /// </summary>
        public int GetFitBodySkillID()
        {
            int skillID = ComponentData.GetSkillIDByHotKey((int)InputKeyDefine.SKill4);
            return skillID;
        }

        /// <summary>
        /// Restarts the cooldown at cd for every active skill whose sort equals the VirtualEscape
        /// key value. Entries added through AddSkill pass the LSActiveSkill test, which makes the
        /// cast hold for them.
        /// </summary>
        public void EscapeSkillStartCoolDown(int cd)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillSort() == (int) InputKeyDefine.VirtualEscape)
                {
                    ((LSActiveSkill) kv.Value).StartCoolDownByParam(cd);
                }
            }
        }

        /// <summary>
        /// Lowers by cd the cooldown of every active skill sorted under the SkillFastMove key.
        /// </summary>
        public void FastMoveSkillChangeCd(int cd)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillSort() == (int) InputKeyDefine.SkillFastMove)
                {
                    ((LSActiveSkill) kv.Value).DecreaseCD(cd);
                }
            }
        }

        /// <summary>
        /// Resets use counts on every Flee-kind active skill and, when isEndCoolDown is set, also
        /// ends their cooldowns.
        /// </summary>
        public void ResetFleeSkillUseTimes(bool isEndCoolDown)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillKind() == eSkillKind.Flee)
                {
                    kv.Value.ResetFleeSkillUseTimes();
                    if (isEndCoolDown)
                        ((LSActiveSkill) kv.Value).EndCoolDown();
                }
            }
        }

        /// <summary>
        /// Ends the cooldown of every active skill of the given kind.
        /// </summary>
        public void RestEndSkillCD(eSkillKind kind)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillKind() == kind)
                {
                    ((LSActiveSkill) kv.Value).EndCoolDown();
                }
            }
        }

        /// <summary>
        /// Applies ResetCoolDown with the value type and amount to every active skill with this
        /// sort.
        /// </summary>
        public void ResetEndSkillCDBySort(int skillSort, GameValueType valueType, int val)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillSort() == skillSort)
                {
                    ((LSActiveSkill) kv.Value).ResetCoolDown(valueType, val);
                }
            }
        }
        
        /// <summary>
        /// Like ResetEndSkillCDBySort, but selects active skills by kind.
        /// </summary>
        public void ResetEndSkillCDByKind(eSkillKind kind, GameValueType valueType, int val)
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                if (kv.Value.GetSkillKind() == kind)
                {
                    ((LSActiveSkill) kv.Value).ResetCoolDown(valueType, val);
                }
            }
        }

        /// <summary>
        /// Ends the cooldown of every active skill; passive and item skills are not touched.
        /// </summary>
        public void ResetSkillCD()
        {
            foreach (var kv in ComponentData.GetDictActiveSkillInfo())
            {
                ((LSActiveSkill) kv.Value).EndCoolDown();
            }
        }

        /// <summary>
        /// Ends one active skill's cooldown; an unknown ID does nothing.
        /// </summary>
        public void ResetSkillCD(int skillId)
        {
            LSBaseSkill skillData = null;
            ComponentData.GetDictActiveSkillInfo().TryGetValue(skillId, out skillData);
            if (skillData != null)
            {
                ((LSActiveSkill) skillData).EndCoolDown();
            }
        }

        /// <summary>
        /// Returns the first CommonSkill-kind skill in dictionary enumeration order, or null.
        /// </summary>
        private LSBaseSkill GetCommonAttackSkill()
        {
            foreach (var kv in ComponentData.GetDictSkillInfo())
            {
                if (kv.Value.GetSkillKind() == eSkillKind.CommonSkill)
                {
                    return kv.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the key of the first Shock-kind skill found, or SKL_INVALID.
        /// </summary>
        public int GetShockSkillID()
        {
            foreach (var kv in ComponentData.GetDictSkillInfo())
            {
                if (kv.Value.GetSkillKind() == eSkillKind.Shock)
                {
                    return kv.Key;
                }
            }

            return GlobleDefine.SKL_INVALID;
        }
        
        /// <summary>
        /// Returns the skill bound to the SkillGroundAttack slot; the entity parameter does not
        /// affect the result.
        /// </summary>
        private int GetGroundAttackSkillID(LSEntity entity)
        {
            int skillID = GlobleDefine.SKL_INVALID;

            bool isOnGround = true;
            return ComponentData.GetSkillIDByHotKey((int) InputKeyDefine.SkillGroundAttack);
        }

        /// <summary>
        /// SkillKindMax serves as the not-found result for invalid or unknown IDs.
        /// </summary>
        public eSkillKind GetSkillKind(int nSkillID)
        {
            if (nSkillID != GlobleDefine.SKL_INVALID)
            {
                LSBaseSkill skill = null;
                ComponentData.GetDictSkillInfo().TryGetValue(nSkillID, out skill);
                if (skill != null)
                {
                    return skill.GetSkillKind();
                }
            }

            return eSkillKind.SkillKindMax;
        }

        /// <summary>
        /// Same as GetSkillKind but searches only active skills, so a passive skill also gives
        /// SkillKindMax.
        /// </summary>
        public eSkillKind GetActiveSkillKind(int nSkillID)
        {
            if (nSkillID != GlobleDefine.SKL_INVALID)
            {
                LSBaseSkill skill = null;
                ComponentData.GetDictActiveSkillInfo().TryGetValue(nSkillID, out skill);
                if (skill != null)
                {
                    return skill.GetSkillKind();
                }
            }

            return eSkillKind.SkillKindMax;
        }

        /// <summary>
        /// Picks one shock-or-counter ID from the hero template at random using the world's
        /// GameRandom, which keeps the choice consistent across lockstep clients. A missing
        /// template, a missing list or an empty list gives SKL_INVALID.
        /// </summary>
        public int GetShockOrCounterID()
        {
            int ret = GlobleDefine.SKL_INVALID;
            HeroTplData heroTplData = DataLayer.Instance.entityTempData.GetheroTempData(Parent.TemplateID);
            if (heroTplData == null || heroTplData.listShockOrCounterID == null) return ret;
            int num = heroTplData.listShockOrCounterID.Count;
            if (num > 0)
            {
                // The randomDice < num check keeps the index inside the list before the cast to
                // int.
                long randomDice = Parent.EntityWorld.GameRandom.Range(0, num);
                if (randomDice < num)
                    ret = heroTplData.listShockOrCounterID[(int)randomDice];
            }

            return ret;
        }


        /// <summary>
        /// Reverse use-again lookup: returns the first skill whose m_SkillUseAgainData names
        /// skillId as its follow-up, or null.
        /// </summary>
        private LSBaseSkill GetUseAgainFirstSkill(int skillId)
        {
            foreach (var kv in ComponentData.GetDictSkillInfo())
            {
                if (kv.Value.LeveBaseData.m_SkillUseAgainData != null &&
                    kv.Value.LeveBaseData.m_SkillUseAgainData.nUseSkillId == skillId)
                {
                    return kv.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates and caches the item skill for a picked-up item, so a later RequestUseItemSkill
        /// finds it ready.
        /// </summary>
        private void OnPlayerPickItem(BattleCopyItem battleCopyItem)
        {
            if (battleCopyItem != null)
            {
                CreateItemSkill(battleCopyItem.m_nUseValue);
            }
        }

        /// <summary>
        /// Removes the first seed with this ID from the stored list; other seeds with the same ID
        /// stay.
        /// </summary>
        public void RemoveSkillSeedFromLocalStore(int skillID)
        {
            foreach (var item in lstSkills)
            {
                if (item.id == skillID)
                {
                    lstSkills.Remove(item);
                    // Returning right after Remove stops the foreach before it advances over the
                    // modified list, which List enumerators reject with an exception.
                    return;
                }
            }
        }

        /// <summary>
        /// Returns a copy of the first seed with this ID, or a default seed with id 0 that callers
        /// treat as "not found".
        /// </summary>
        private LSSkillSeed GetSeedSkill(int skillID)
        {
            LSSkillSeed skill = default;
            if (lstSkills != null)
            {
                for (int i = 0; i < lstSkills.Count; i++)
                {
                    if (lstSkills[i].id == skillID)
                    {
                        return lstSkills[i];
                    }
                }
            }

            return skill;
        }

        /// <summary>
        /// Passes a hit taken during a charge skill to the charge system, with no check of the
        /// charge state.
        /// </summary>
        public void OnInChargeSkillBeAttack()
        {
            ChargeSkillUnitSystem.OnBeAttack();
        }

        /// <summary>
        /// Handler for OnBuffActingBegin: a buff beginning to act resets a charge skill in
        /// progress.
        /// </summary>
        private void OnBuffActingBegin ()
        {
            StorageSkillReset();
        }
        /// <summary>
        /// Shortcuts to DataLayer singleton tables, read again on every access.
        /// </summary>
        BuddyStarData buddyStarData => DataLayer.Instance.buddyStartData;

        EntityTempData entityTempData => DataLayer.Instance.entityTempData;

        SkillTemplateData skillTemplateData => DataLayer.Instance.skillTplata;

        SkillLevelTempData skillLevelTempData => DataLayer.Instance.skillLevelTplata;

        public CommonData commonData => DataLayer.Instance.commonData;

        /// <summary>
        /// Copies state from another LSSkill. The charge system is mirrored: cleared when the
        /// source has none, otherwise created empty if missing and overwritten from the source.
        /// Base and custom field copying follow.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            // HasOverwrite stops a second copy into this instance, for example when the overwrite
            // pass reaches it more than once.
            if (HasOverwrite()) return;
            if (other is LSSkill)
            {
                LSSkill tmp = other as LSSkill;
                // A null source system leaves this side null too, so the two instances stay in
                // step.
                if (tmp.ChargeSkillUnitSystem == null)
                {
                    ChargeSkillUnitSystem = null;
                }
                else
                {
                    // The parameterless constructor only gives Overwrite an object to fill; it
                    // receives no game or owner here.
                    if (ChargeSkillUnitSystem == null)
                        ChargeSkillUnitSystem = new LSChargeSkillUnitSystem();

                    ChargeSkillUnitSystem.Overwrite(tmp.ChargeSkillUnitSystem);
                }
            }

            // Base and custom copying run after the charge system is mirrored, and also when other
            // is not an LSSkill.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
