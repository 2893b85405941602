/*
 * Implements an active battle skill on top of LSBaseSkill. Construct reads the per-level config
 * into cooldown, mana, rage, collected-energy and HP-cost fields, then starts the initial
 * cooldown. Callers check CostOK, or CostUniteSkillOK for rage skills shared across ally teams,
 * before use. DoUse and NtfUse enter the skill's state through ProcessSkillState and then deduct
 * costs and start cooldowns through ProcessSkillCost; ForceUse only enters the state. Update
 * counts the normal, trick and use-again timers down by one frame per call, and ReturnSkillCost
 * refunds energy, rage and cooldowns when a cast is cancelled.
 */
using System;

using System.Collections.Generic;
using GameData;
using DeepCopy;
namespace BattleLogic
{
    [Snapshot]
    public class LSActiveSkill : LSBaseSkill
    {
        /// <summary>
        /// DecreaseCD shortens the cooldown only while this is true. Update sets it back to true
        /// whenever the cooldown runs out, and Overwrite copies it from a snapshot.
        /// </summary>
        protected bool bDecrease = true;

        public LSActiveSkill() : base() { }

        public LSActiveSkill(LSEntityWorld entityWorld) : base(entityWorld) { }

        /// <summary>
        /// m_nRageChange is reset to 0 for every skill, so only the ally-body kind gets a rage
        /// value, which comes from the game config. CostOK, ProcessSkillCost and ReturnSkillCost
        /// treat only a negative m_nRageChange as a rage cost.
        /// </summary>
        public override bool Construct(int nSkillID, XplSkillTemplateNew.StructSkillTemplateNew data, LSEntity owner, int index = 1, int level = 1)
        {
            base.Construct(nSkillID, data, owner, index, level);
            if (LeveBaseData != null)
            {
                m_nCDTime = new FrameCast(LeveBaseData.configData.m_nCD);
                m_nInitCDTime = new FrameCast(LeveBaseData.configData.m_nInitCD);
                m_nManaCost = LeveBaseData.configData.m_nCostMp;
                m_nRageChange = 0;
                m_nCommanderId = LeveBaseData.configData.m_nCommanderId;
                m_nCollectEnergyCost = LeveBaseData.configData.m_ncollectEnergy;
                m_nCollectEnergyStageCost = LeveBaseData.configData.m_ncostCollectEnergyStage;
                m_nCollectEnergyStage = LeveBaseData.configData.m_ncollectEnergyStage;
                m_nHpCost = LeveBaseData.configData.m_nCostHp;
                m_nSort = GetSkillSort();
                // StartInitCoolDown reloads the same config fields and zeroes m_nRageChange again,
                // so the ally-body rage assignment has to run after this call.
                StartInitCoolDown();
            }

            if (GetSkillKind() == eSkillKind.KIND_ALLY_BODY_CELB)
            {
                m_nRageChange = DataLayer.Instance.gameConfigData.m_nFitBodyCost;
            }
            return true;
        }

        /// <summary>
        /// Enters the skill state but charges no energy, rage, HP or cooldown.
        /// </summary>
        public override bool ForceUse()
        {
            ProcessSkillState();
            return true;
        }
        public override bool DoUse()
        {
            #region 训练场技能不消耗CD和魔法
            ProcessSkillState();
            // The state is entered before this check, so in a practice copy with zero consume the
            // skill still plays but skips ProcessSkillCost entirely.
            if (game.CurCopy.GetCopyType() == CopyAndSceneType.practice)
            {
                if (DebugModel.bPracticeZeroConsume)
                {
                    return true;
                }
            }
            ProcessSkillCost();
            #endregion
            return true;
        }

        /// <summary>
        /// Passing false keeps the skill uid increment and the charge notification but skips the
        /// substate change. Costs are always applied here, without the practice exemption that
        /// DoUse has.
        /// </summary>
        public override void NtfUse()
        {
            ProcessSkillState(false);
            ProcessSkillCost();
        }

        /// <summary>
        /// 判断己方技能是否可以释放
        /// </summary>
        /// <returns></returns>
        public override bool CostOK()
        {
            if (game.CurCopy.GetCopyType() == CopyAndSceneType.practice)
            {
                if (DebugModel.bPracticeZeroConsume)
                {
                    return true;
                }
            }

            bool bCostOK = true;
            // A rage skill checks only team rage. For example, m_nRageChange -100 needs
            // TeamCurRage of at least 100. Every other skill goes through the energy, HP and
            // collected-energy checks below.
            if (m_nRageChange < 0)
            {
                if (m_Owner.Attribute.TeamCurRage < -m_nRageChange)
                {
                    bCostOK = false; // 角色无法释放奥义技能
                }
            }
            else
            {
                if (m_Owner.Attribute.teamAttr.TeamCurEnergy < GetCostEnergy())
                {
                    bCostOK = false;
                }

                if (m_nHpCost > 0)
                {
                    long curhp = m_Owner.Attribute.GetAttr((int)AttrID.HP_CURR);
                    long hpMax = m_Owner.Attribute.GetAttr((int)AttrID.HP_MAX);
                    // Returns false outright when max HP is not positive, which also keeps the
                    // percentage division below from dividing by zero.
                    if (!(hpMax > 0))
                    {
                        return false;
                    }
                    // Integer percent of current HP, which must be strictly above the cost. For
                    // example, 450 of 1000 HP gives 45, so an m_nHpCost of 45 fails and 44 passes.
                    long percenthp = curhp * 100 / hpMax;
                    if (!(percenthp > m_nHpCost))
                    {
                        bCostOK = false;
                    }
                }

                if (!CostCollectEnergyOk())
                {
                    bCostOK = false;
                }
            }

            return bCostOK;
        }

        public override bool CostCollectEnergyOk()
        {
            // Stage and energy are folded into one comparable number, stage*10000 + energy. For
            // example, stage 2 with 3000 energy gives 23000, against a cost of stage 1 and 5000
            // energy, which gives 15000, so the check passes.
            int curstage = m_Owner.Attribute.TeamCurCollectEnergyStage * 10000 + m_Owner.Attribute.TeamCurCollectEnergy;
            int coststage = m_nCollectEnergyStage;
            // A negative required stage is treated as 0, so only the energy part is compared.
            if (coststage < 0)
            {
                coststage = 0;
            }
            int cost = coststage*10000 +m_nCollectEnergyCost;

            return curstage >= cost;
        }
        /// <summary>
        /// 判定限制行为 主动技能连携技能不要计入限制行为中
        /// </summary>
        /// <returns></returns>
        public override bool CostUniteSkillOK()
        {
            // Only rage skills can pass. There must be more than one ally team, and every team's
            // current entity must hold at least the rage cost; a null or single-team list fails.
            bool bCostOK = true;
            if (m_nRageChange < 0)
            {
                List<LSPlayerTeam> teamList = m_Owner.EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
                if (teamList != null && teamList.Count > 1)
                {
                    for (int i = 0; i < teamList.Count; i++)
                    {
                        bCostOK &= teamList[i].CurEntity.Attribute.TeamCurRage >= -m_nRageChange;
                    }
                }
                else
                {
                    bCostOK = false;
                }
            }
            else
            {
                bCostOK = false;
            }
            return bCostOK;
        }

        public void ProcessSkillState(bool bDoState = true)
        {
            if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
            {
                game.DebugLogger.LogDebug("LSActiveSkill ProcessSkillState m_levelBaseData.configData.m_nChargeId:" + m_levelBaseData.configData.m_nChargeId.ToString(), EntityWorld, GameLogModule.lockstep);
            }

            eSkillKind kind = GetSkillKind();
            // Command skills return before any uid, state or log work.
            if (kind == eSkillKind.KIND_COMMAND_SKILL)
            {
                // 卡片冲锋技能不需要播放动作
                return;
            }
            else if (m_levelBaseData.configData.m_nChargeId > 0)
            {
                m_Owner.LsSkill.OnPressChargeSkill(m_nSkillID);
                if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                {
                    game.DebugLogger.LogDebug("LSActiveSkill OnPressChargeSkill m_nChargeId:" +m_levelBaseData.configData.m_nChargeId.ToString(), EntityWorld, GameLogModule.lockstep);
                }
            }
            else
            {
                if (LeveBaseData != null && LeveBaseData.m_dictAttr != null)
                {
                    // The uid on the owner's skill component is advanced only when level attribute
                    // data exists; otherwise only a warning is logged.
                    m_Owner.GetEntityComponentData<LSSkillComponentData>(ComponentDataType.LSSkillComponentData).CurEntitySkillUid++;
                }
                else
                {
                    if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                    {
                        game.DebugLogger.LogDebug("ProcessSkillState" + m_Owner.GetType()?.ToString() + "'s skill level attr is null!", EntityWorld, GameLogModule.lockstep);
                    }
                    LSLog.LogWarning(m_Owner.GetType()?.ToString() + "'s skill level attr is null!");
                }

                if (bDoState)
                {
                    // The target substate is resolved from the template's state string. An
                    // unresolved id drops the owner to Stand instead of leaving it in its current
                    // state.
                    int stateId = DataLayer.Instance.skillTplata.GetStateIDByString(m_Skill.m_strStateID);
                    if (stateId != ((int)LSEntityStateType.LSES_INVALID))
                    {
                        if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                        {
                            game.DebugLogger.LogDebug("LSActiveSkill GotoSubState m_nSkillID:" +m_nSkillID.ToString(), EntityWorld, GameLogModule.lockstep);
                        }
                        behavior.StateMain.GotoSubState(stateId, m_nSkillID); // 进入状态后自行管理自循环
                    }
                    else
                    {
                        if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                        {
                            game.DebugLogger.LogDebug("ProcessSkillState nDoState failed ="+m_nSkillID.ToString(), EntityWorld, GameLogModule.lockstep);
                        }
                        behavior.StateMain.GotoSubState((int)eLSEntityStateType.Stand);
                        // 动作不对，就不移动位置了，退出状态啥的也麻烦
                    }
                }
                else
                {
                    if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                    {
                        game.DebugLogger.LogDebug("ProcessSkillState bDoState = false", EntityWorld, GameLogModule.lockstep);
                    }
                }

                if (kind == eSkillKind.KIND_COMMAND_SKILL && m_Owner.Transform.InAir)
                {
                    // 空中卡片技能一进来就啪啪啪
                    DoShock(m_Skill);
                }

                if (kind == eSkillKind.KIND_COMMAND_SKILL)
                {
                    m_Owner.IsBeCatching = false;
                }

                if (m_nSort == 11)
                    behavior.OnExploreBegin();
            }
        }

        /// <summary>
        /// Plays only the first acting entry, and only when the owner is in the air and the acting
        /// list is non-empty. It then records the skill class on the owner's attributes.
        /// </summary>
        private void DoShock(XplSkillTemplateNew.StructSkillTemplateNew skillInfo)
        {
            if (!m_Owner.Transform.InAir)
                return;

            if (SkillActingList == null)
                return;

            if (SkillActingList.Count == 0)
                return;

            behavior.PlayAct(SkillActingList[0]);

            m_Owner.Attribute.SetAttackSkillClass(skillInfo.m_emSkillClass);
        }
        /// <summary>
        /// 执行到一半的时候或者翘姿势时候被取消，返还魔法值跟冷却时间
        /// </summary>
        public override void ReturnSkillCost()
        {
            // Energy is refunded by GetCostEnergy and rage by the negated change, for example -100
            // returns 100. This skill's cooldown and every listed shared-cooldown active skill are
            // then ended.
            m_Owner.Attribute.ModifyTeamCurEnergy(GetCostEnergy());
            if (m_nRageChange < 0) m_Owner.Attribute.ModifyTeamCurRage(-m_nRageChange);
            EndCoolDown();
            LSSkill skill = m_Owner.LsSkill;
            if (skill != null)
            {
                if (LeveBaseData != null && LeveBaseData.m_shareCoolDownList != null)
                {
                    int nCount = LeveBaseData.m_shareCoolDownList.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        int nSkillID = LeveBaseData.m_shareCoolDownList[i];
                        // Ids that are missing or not active skills yield null from the as-cast
                        // and are skipped.
                        LSActiveSkill actSkill = skill.GetSkill(nSkillID) as LSActiveSkill;
                        if (actSkill != null)
                        {
                            actSkill.EndCoolDown();
                        }
                    }
                }
            }
        }

        public void ProcessSkillCost()
        {
            // Charge skills start no cooldown here; only their resource costs below apply.
            if (!(m_levelBaseData.configData.m_nChargeId > 0))
            {
                if (m_Skill.m_bIsTrickSkill == false && m_levelBaseData.m_SkillUseAgainData == null)
                {
                    // 逃脱技也无CD，但不卡
                    if (m_Skill.m_nSort == (int)eSkillSort.ESCAPE)
                    {
                        // Escape skills do not start their own cooldown. The config CD multiplied
                        // by LS_FRAME_RATE goes to the team through OnEscapeSkillShareCD.
                        if (m_playerTeam != null) m_playerTeam.OnEscapeSkillShareCD(m_levelBaseData.configData.m_nCD * LSDefine.LS_FRAME_RATE);
                    }
                    else
                    {
                        if (GetCoolDownTime(false) >= 0 && m_bNeedCDCost) StartCoolDown();
                    }
                }
                else if (m_levelBaseData.m_SkillUseAgainData != null)
                {
                    // Use-again and trick skills only raise a wait flag here instead of starting
                    // the cooldown, and Update starts it when their own timers end.
                    bWaitForUseAgainSkillTrigger = true;
                }
                else
                {
                    bWaitForTrickSkillTrigger = true;
                }
            }

            // 蓝量处理
            if (m_bNeedEnergyCost)
            {
                // Energy is deducted only when m_bNeedEnergyCost is set, but ReturnSkillCost
                // refunds it without checking that flag.
                m_Owner.Attribute.ModifyTeamCurEnergy(-GetCostEnergy());
            }

            if (m_nRageChange < 0)
            {
                // m_nRageChange is negative here, so adding it lowers team rage.
                m_Owner.Attribute.ModifyTeamCurRage(m_nRageChange);
            }

            if (m_nCollectEnergyCost > 0 || m_nCollectEnergyStageCost > 0)
            {
                m_Owner.Attribute.ModifyTeamCurCollectEnergy(m_nCollectEnergyCost, m_nCollectEnergyStageCost);
            }

            // 生命值处理
            if (m_nHpCost > 0)
            {
                // The HP cost is broadcast as a RequestCostHp message rather than subtracted
                // directly.
                this.Broadcast(DgMsgID.RequestCostHp, m_Owner, m_nHpCost, m_Owner.BuddyID);
            }

            // 共有CD技能
            LSSkill skill = m_Owner.LsSkill;
            // Every active skill in the shared-cooldown list starts its own cooldown, computed
            // from its own GetCoolDownTime(true).
            if (skill != null)
            {
                if (LeveBaseData != null && LeveBaseData.m_shareCoolDownList != null)
                {
                    int nCount = LeveBaseData.m_shareCoolDownList.Count;
                    for (int i = 0; i < nCount; i++)
                    {
                        int nSkillID = LeveBaseData.m_shareCoolDownList[i];
                        LSActiveSkill actSkill = skill.GetSkill(nSkillID) as LSActiveSkill;
                        if (actSkill != null)
                        {
                            actSkill.StartCoolDown();
                        }
                    }
                }
            }
        }

        public override void StartCoolDown()
        {
            // Cooldown is held in frames. CheckFinalUsable refreshes m_bIsUsable, which
            // GetFinalUsable reports.
            m_nCurrCoolDownTime = GetCoolDownTime(true);
            IsInCD = true;
            CheckFinalUsable(false, false);
        }

        public virtual void EndCoolDown()
        {
            m_nCurrCoolDownTime = 0;
            IsInCD = false;
            CheckFinalUsable(false, false);
        }

        public void ReturnCoolDown()
        {
            EndCoolDown();
            if (OnReturnSkillCD != null)
            {
                OnReturnSkillCD();
            }
        }

        public virtual void ResetCoolDown(GameValueType valueType, int val)
        {
            // PROPORTION values are in thousandths of the full cooldown. For example, val -200
            // with a 600-frame cooldown adds -120 frames. Any other type adds val frames directly.
            if (valueType == GameValueType.PROPORTION) m_nCurrCoolDownTime += val * GetCoolDownTime() / LSDefine.LS_THOUSAND_RATE;
            else m_nCurrCoolDownTime += val;
            // Leaving IsInCD true only for a positive remainder means a reset to zero or below
            // ends the cooldown immediately.
            IsInCD = m_nCurrCoolDownTime > 0;
            CheckFinalUsable(false, false);
        }

        protected virtual void StartInitCoolDown()
        {
            eSkillKind emKind = eSkillKind.KIND_GENERAL;
            if (m_Skill != null)
            {
                emKind = m_Skill.m_emType;
            }
            if (LeveBaseData != null)
            {
                m_nCDTime = new FrameCast(LeveBaseData.configData.m_nCD);
                m_nInitCDTime = new FrameCast(LeveBaseData.configData.m_nInitCD);
                m_nManaCost = LeveBaseData.configData.m_nCostMp;
                m_nRageChange = 0;
                m_nCommanderId = LeveBaseData.configData.m_nCommanderId;
            }

            // IsInCD is set even when the initial time is 0. The next Update then drops the count
            // to -1 and calls EndCoolDown.
            m_nCurrCoolDownTime = GetInitCoolDownTime();
            m_nMaxCDTime = GetCoolDownTime();
            IsInCD = true;
            CheckFinalUsable(false, false);
        }

        public int GetIndex()
        {
            return m_nIndex;
        }

        public bool GetFinalUsable()
        {
            return m_bIsUsable;
        }

        public override int GetCoolDownTime(bool startCoolDown = false)
        {
            // The cooldown is the base m_nCDTime plus a flat attribute bonus converted by
            // TimeToFrame, plus a ratio attribute in thousandths of the base. For example, base
            // 300 frames with ratio -200 gives 300 - 60 = 240. The result is clamped at 0.
            int nAttributeTime = (int)m_Owner.Attribute.GetAttrBySortAndType(eAttrSkillUseType.SKILL, m_nSort, startCoolDown);
            int nFinalTime = 0;
            if (nAttributeTime != 0)
            {
                nFinalTime = LSDefine.TimeToFrame(nAttributeTime);
            }
            int nRatio = (int)m_Owner.Attribute.GetAttrBySortAndType(eAttrSkillUseType.SKILL_RATIO, m_nSort, startCoolDown);
            if (nRatio != 0)
            {
                nFinalTime += (m_nCDTime.Value * nRatio) / LSDefine.LS_THOUSAND_RATE;
            }

            int retTime =  Math.Max(m_nCDTime.Value + nFinalTime, 0);
            return retTime;
        }

        /// <summary>
        /// The input is converted to frames with LS_FRAME_RATE. This does not end the cooldown
        /// itself; the next Update does once the count is no longer positive.
        /// </summary>
        public void DecreaseCD(int CdTime)// 秒级
        {
            if (IsInCD&&bDecrease)
            {
                m_nCurrCoolDownTime -= (CdTime * LSDefine.LS_FRAME_RATE);
            }
           
        }
        public override void Update()
        {
            if (IsInCD)
            {
                // Each timer loses one frame per Update call and ends when it reaches zero or
                // below.
                m_nCurrCoolDownTime--;
                if (!(m_nCurrCoolDownTime > 0))
                {
                    EndCoolDown();
                    bDecrease = true;
                }
            }

            if (IsInTrickCD)
            {
                m_nCurrTrickCoolDownTime--;
                if (!(m_nCurrTrickCoolDownTime > 0))
                {
                    // When the trick timer ends, the regular cooldown starts, so the skill's
                    // cooldown runs only after the trick window closes.
                    EndTrickSkillCoolDown();
                    StartCoolDown();
                    IsInTrickCD = false;
                }
            }

            if (IsInWaitUseAgainCD)
            {
                m_nCurrUseAgainCoolDownTime--;
                if (!(m_nCurrUseAgainCoolDownTime > 0))
                {
                    EndUseAgainSkillCoolDown();
                    StartCoolDown();
                }
            }
        }

        MiscData miscData
        {
            get
            {
                return DataLayer.Instance.miscData;
            }
        }

        public override void Overwrite(LSBase_Entity other)
        {
            // Returns early when LSBase.HasOverwrite reports this instance as already handled.
            // Otherwise it copies bDecrease, then the base fields, then any custom state.
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSActiveSkill)
            {
                var p = other as LSActiveSkill;
                this.bDecrease = p.bDecrease;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
