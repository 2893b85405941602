/*
 * Runs the data side of an entity's buffs once per frame. Requests queued through AddBuff sit in
 * ListAdd until the next Update of a living owner, where each passes template lookup, attach mode,
 * type resists and the stacking or uniqueness rules before an instance is created and flagged
 * ToEnter. Update then ticks timers and buff components and marks finished buffs. It dispatches
 * enter, exit and stack-change flags to the sub-systems in buffBaseSystemList, commits removals
 * and evaluates battle conditions. All buff state lives in the owner's LSBuffsComponentData, which
 * is refetched on reuse from the pool and copied by Overwrite for snapshots.
 */
using System;
using System.Collections.Generic;
using DeepCopy;
using GameData;
using libLockstep;
using protocol;

namespace BattleLogic
{
    /// <summary>
    /// buff系统; 这里只处理buff相关的数据层逻辑。
    /// </summary>
    [Snapshot]
    public class LSBuffSystem : LSLogicComponent
    {
        /// <summary>
        /// Set in Init from Parent; buff data, attributes and the world frame index are all read
        /// through this entity.
        /// </summary>
        private LSEntity m_parent = null;
        /// <summary>
        /// Fetched from m_parent by ResetData, both in Init and whenever the component is taken
        /// from a pool, so it follows the current owner.
        /// </summary>
        private LSBuffsComponentData buffComponentData;

        /// <summary>
        /// Read from the global data layer on every access and not kept as a field, so Overwrite
        /// copies nothing of it.
        /// </summary>
        private GameData.BuffTemplateData m_dataBuff { get { return GameData.DataLayer.Instance.buffTemplateData; } }

        private LSBuffEffectVisualSystem m_effectSystem = null;
        private LSBuffConditionSystem conditionSystem = null;
        private LSBuffBaseAttrSystem baseAttrSystem = null;
        public LSBuffUIVisualSystem m_buffUiSystem = null;
        /// <summary>
        /// Evaluates the condition/action containers the buffs (conditionSystem) and the skills in
        /// use register on the owner, once a frame after the buffs are updated.
        /// </summary>
        private LSBattleConditionsSystem battleConditionsSystem = null;

        /// <summary>
        /// The order of this list is the order of dispatch: conditions, then base attributes, then
        /// effect visuals, then UI, for every enter, exit and stack change.
        /// </summary>
        private List<LSBuffBaseSystem> buffBaseSystemList = null;

        public override void Init(LSGame game,object obj)
        {
            base.Init(game, obj);
            m_parent = this.Parent as LSEntity;
            buffBaseSystemList = new List<LSBuffBaseSystem>();

            m_effectSystem = new LSBuffEffectVisualSystem();
            m_effectSystem.OnInit(game,m_parent);

            m_buffUiSystem = new LSBuffUIVisualSystem();
            m_buffUiSystem.OnInit(game, m_parent);

            conditionSystem=new LSBuffConditionSystem();
            conditionSystem.OnInit(game,m_parent);

            baseAttrSystem=new LSBuffBaseAttrSystem();
            baseAttrSystem.OnInit(game,m_parent);

            buffBaseSystemList.Add(conditionSystem);
            buffBaseSystemList.Add(baseAttrSystem);
            buffBaseSystemList.Add(m_effectSystem);
            buffBaseSystemList.Add(m_buffUiSystem);
            // Unlike the other sub-systems, this one takes game and owner through its constructor.
            // Update runs it separately after the flag pass instead of through buffBaseSystemList.
            battleConditionsSystem = new LSBattleConditionsSystem(game, m_parent);
            // Must come after m_parent is set, because it reads the component data from m_parent.
            ResetData();
        }

        private void ResetData()
        {
            buffComponentData = m_parent.GetEntityComponentData<LSBuffsComponentData>(ComponentDataType.LSBuffComponent);
        }

        public override void InitOnGetFromPool(object param)
        {
            ResetData();
        }
        public override void ResetOnRecycleByPool()
        {
        }

        public override void Update()
        {
            // Without a current copy or an owner, nothing runs this frame: no adds, timers, hooks,
            // removals or battle conditions.
            if (this.game.CurCopy == null) return;
            if (m_parent == null) return;
            
            // While the owner is dead, queued adds stay in ListAdd and no timers or components
            // run, but the flag pass, removal and battle conditions below still run.
            if (m_parent.Attribute.IsAlive == true)
            {
                DoAddBuff();

                //buff计时
                // 现在是遍历所有的Buff实例 进行检查计时+执行
                foreach (var e in buffComponentData.m_dictBuffData)
                {
                    LSBuffInstanceData data = e.Value;
                    if (data.bPermanent == false)
                    {
                        // Elapsed frames are counted from nStartFrame. For example, with
                        // nStartFrame 100 and nMaxFrame 30, frame 129 gives 29 and the buff stays,
                        // while frame 130 gives 30 and it is marked for destroying.
                        int nElapsedTime = this.Parent.EntityWorld.GetFrameIndex() - data.nStartFrame;
                        if (nElapsedTime >= data.nMaxFrame)
                        {
                            // 计时完成 进行退出操作
                            data.destorying = true;
                        }
                    }
                    // A buff still flagged ToEnter, for example one added a moment ago by
                    // DoAddBuff, is not updated before its enter hooks have run in the flag pass
                    // below.
                    if (data.effectBuff != null && !data.ToEnter)
                    {
                        data.effectBuff.Update();
                        // A component may end its buff (a used-up resist destroys its BuffInstance).
                        if (data.effectBuff.Destorying) data.destorying = true;
                    }
                    if (data.Destorying)
                    {
                        // Finished buffs are handed to RemoveBuff here; the exit hooks run in the
                        // flag pass, and DoRemoveBuff runs only after that pass.
                        buffComponentData.RemoveBuff(data);
                    }
                    
                    // If a buff's update has killed the owner, the remaining buffs are not ticked
                    // this frame.
                    if (!m_parent.Attribute.IsAlive)
                    {
                        break;
                    }

                }
            }

            // The list is indexed afresh on each access, not cached, because hooks run inside this
            // loop can change it.
            for (int i = 0; i < m_parent.BuffsCompData.m_listBuffData.Count; i++)
            {
                if (m_parent.BuffsCompData.m_listBuffData[i].ToEnter)
                {
                    // Each flag is cleared before its hooks run, so every transition is dispatched
                    // once even if a hook sets further flags.
                    m_parent.BuffsCompData.m_listBuffData[i].ToEnter = false;
                    for (int j = 0; j < buffBaseSystemList.Count; j++)
                    {
                        buffBaseSystemList[j].OnEnter(m_parent.BuffsCompData.m_listBuffData[i]);
                    }
                    if (m_parent.BuffsCompData.m_listBuffData[i].effectBuff != null)
                        m_parent.BuffsCompData.m_listBuffData[i].effectBuff.Enter();
                    // An entry that kills the owner removes its buffs from this list (DoDead).
                    if (i >= m_parent.BuffsCompData.m_listBuffData.Count) break;
                }
                
                // A buff can enter and exit in the same frame; its OnEnter hooks then run before
                // its OnExit hooks.
                if (m_parent.BuffsCompData.m_listBuffData[i].ToExit)
                {
                    m_parent.BuffsCompData.m_listBuffData[i].ToExit = false;
                    for (int j = 0; j < buffBaseSystemList.Count; j++)
                    {
                        buffBaseSystemList[j].OnExit(m_parent.BuffsCompData.m_listBuffData[i]);
                    }
                    if (m_parent.BuffsCompData.m_listBuffData[i].effectBuff != null)
                    {
                        m_parent.BuffsCompData.m_listBuffData[i].effectBuff.Exit();
                        // The effect buff is exited and then destroyed only after every sub-system
                        // has received OnExit.
                        m_parent.BuffsCompData.m_listBuffData[i].effectBuff.Destroy();
                    }
                }
                
                if (m_parent.BuffsCompData.m_listBuffData[i].OnStacksChange)
                {
                    m_parent.BuffsCompData.m_listBuffData[i].OnStacksChange = false;
                    for (int j = 0; j < buffBaseSystemList.Count; j++)
                    {
                        buffBaseSystemList[j].OnStacksChange(m_parent.BuffsCompData.m_listBuffData[i]);
                    }
                }
            }

            //删除buff
            buffComponentData.DoRemoveBuff();

            // Battle conditions are evaluated last, after this frame's adds, enters, exits and
            // removals.
            battleConditionsSystem.Update();
        }

        /// <summary>
        /// 添加buff属性
        /// </summary>
        /// <param name="attrs"></param>
        public void AddBuffAttr(int uid,AttrDict attrs)
        {
            // The total is rebuilt from scratch on each call: final is cleared, the entry for uid
            // is set or replaced, and every stored entry is combined into final again. Calling
            // twice with the same uid therefore replaces that source's attributes instead of
            // applying them twice.
            m_parent.BuffsCompData.final.Clear();
            m_parent.BuffsCompData.dictAllBuffAttrs[uid] = attrs;
            foreach (var obj in m_parent.BuffsCompData.dictAllBuffAttrs.Values)
            {
                m_parent.BuffsCompData.final += obj;
            }
            //重设基础属性
            m_parent.Attribute.ParseBuffAttr(m_parent.BuffsCompData.final);
        }

        /// <summary>
        /// 增加一个buff
        /// </summary>
        /// <param name="context"></param>
        public void AddBuff(GameData.SBuffAddContext context)
        {
            // Only queues the request; it is applied during the next Update in which the owner is
            // alive.
            buffComponentData.ListAdd.Add(context);
        }

        /// <summary>
        /// 执行添加buff
        /// </summary>
        private void DoAddBuff()
        {
            // Count is re-read on each pass, so adds queued while this loop runs are handled in
            // the same pass before the list is cleared. AddBuffSelf called from ResistByType is
            // one such add.
            for (int i = 0; i < buffComponentData.ListAdd.Count; ++i)
            {
               
                OnddBuff(buffComponentData.ListAdd[i]);
            }
            buffComponentData.ListAdd.Clear();

        }

        /// <summary>
        /// 执行添加buff
        /// </summary>
        private void OnddBuff(SBuffAddContext context)
        {
            if (m_parent == null) return;

            // Requests with an unknown buff ID are dropped without a log.
            BuffTemplate buffTemp = m_dataBuff.GetBuffTemp(context.nBuffID);
            if (buffTemp == null)
            {
                return;
            }
            
            // The god check is not applied here, since false is passed for isCheckGodAttachMode.
            if (!IsBuffCanAttach(buffTemp.buffAttachMode,false))
            {
                return;
            }

            // A resisted request uses up one resist, and may add the resist's own buff, even
            // though this buff is not added.
            if (ResistByType(buffTemp.nBuffType)) {
                return;
            }

            // JudgeNewBuffToAdd may already have stacked onto an existing instance or removed a
            // lower-priority one; true means a new instance is still needed.
            if (JudgeNewBuffToAdd(ref context, buffTemp))
            {
                DoAddBuff(buffTemp, ref context);
            }
            
        }

        public void DoAddAura(SBuffAddContext context)
        {
            if (m_parent == null) return;
            // The aura template is looked up by context.nBuffID.
            AuraTblTemplate tblTemplate = DataLayer.Instance.buffTemplateData.GetAura(context.nBuffID);
            
            SAuraParam param = new SAuraParam();
            param.auraId = tblTemplate.nAuraID;
            // The aura starts at the owner's current position, with the owner as its target.
            param.vecPos = m_parent.Transform.Pos;
            param.target = m_parent;
            
            AuraDataDisc auraData = new AuraDataDisc();
            auraData.auraId = tblTemplate.nAuraID;
            auraData.ntriggerNetID = context.triggerNetID;
            auraData.auraRange = tblTemplate.auraRange;
            auraData.followTarget = tblTemplate.bAuraFollow;
            auraData.followOffset = new LSVector(tblTemplate.nFollowOffsetX,tblTemplate.nFollowOffsetY,tblTemplate.nFollowOffsetZ);
            auraData.kind = tblTemplate.ebuffKind;
            auraData.nAddBuffId = tblTemplate.nAuraBuffID;
            auraData.nPeriod = tblTemplate.IntervalTime;
            auraData.nTotalTime = tblTemplate.DuraTime;
            auraData.nRadius = tblTemplate.nAuraRadius;
            // Attack-kind auras affect enemies; every other kind affects allies.
            auraData.affectMode = tblTemplate.ebuffKind==eBuffKind.BK_Attack ? eTargetType.Enemy : eTargetType.Ally;
            auraData.buffAttachMode = tblTemplate.buffAttachMode;
            auraData.bAuraAutoEnd = tblTemplate.bAuraAutoEnd;
            param.auraDataDisc=auraData;
            AddAura(param);
        }

        private void AddAura(SAuraParam param)
        {
            CreateAura(param);
        }

        private void CreateAura(SAuraParam param)
        {
            // The aura is registered with both the world and its entity collection before it is
            // launched with the same param.
            LSEntity aura = LSEntityFactory.CreateAura(this.Parent.EntityWorld, param, PredictCreateOption.NoCreate);
            aura.bVisual = this.Parent.bVisual; //防止表现层进来 AO不启用
            this.Parent.EntityWorld.AddEntity(aura);
            this.Parent.EntityWorld.EntityCollection.AddAura(aura);

            if (aura != null && aura.Behavior != null)
            {
                LSAuraBehavior beha = aura.Behavior as LSAuraBehavior;
                beha.LaunchAura(param);
            }
        }

        public void DoAddBuff(GameData.BuffTemplate buffTemp, ref SBuffAddContext context)
        {
            // Control-kind buffs are dropped while the owner's steady shield holds. Because the
            // check is made here, it also covers callers of this public method that skip OnddBuff.
            if (this.Parent.SteadyShieldComp != null && this.Parent.SteadyShieldComp.IsInSteadyShield() && buffTemp.ebuffKind == eBuffKind.BK_Ctrl) return;
            

            LSBuffInstanceData buffData = (LSBuffInstanceData)LSBuffFactory.CreateBuffInstance(this.game, buffTemp, context,this.Parent);
            buffComponentData.AddBuffInstance(buffData);
            // The instance is stored now, but its enter hooks run in the next flag pass of Update,
            // so the add event below is sent before OnEnter.
            buffData.ToEnter = true;

            this.game.ProcessGameMsg(this.Parent.EntityWorld, LSMsgSimple.BuffEvent_OnAddBuff, this.Parent,buffData);

        }
        //判断buff是否添加;
        private bool JudgeNewBuffToAdd(ref GameData.SBuffAddContext context, GameData.BuffTemplate buffTemp)
        {
            // While an immune buff is present, control-kind buffs are neither added nor stacked.
            if(buffTemp.ebuffKind== eBuffKind.BK_Ctrl && buffComponentData.HasImmuneBuff())  return false; //免疫状态下，不更新buff

            int tempBuffId = context.nBuffID;
            List<LSBuffInstanceData> buffsToJudge = buffComponentData.GetBuffByBuffId(tempBuffId);
            // Stacking applies only when instances with the same buff ID exist. Type 0 stacks onto
            // the first instance whatever the source. Type 1 stacks onto the instance with the
            // same triggerNetID, and a new source falls through to a new instance, as do all other
            // types.
            if (buffsToJudge.Count > 0)
            {
                // 如果是叠加当前buff的，就 直接在当前buff上 ++；
                // 不增加新的buff
                if (buffTemp.nAddLayerType == 0) //BUFF不区分来源增加层数
                {
                    //当前buff不再加入到组件上，而是叠加到当前buff组件上层数
                    buffsToJudge[0].Overlay(context.defaultOverlayCount, context.triggerNetID);
                    game.ProcessGameMsg(this.Parent.EntityWorld, LSMsgSimple.BuffEvent_OnBuffStacksChanged, this.Parent, tempBuffId);
                    return false;
                }
                else if(buffTemp.nAddLayerType == 1) //Buff区分来源增加层数
                {
                    for (int index = 0; index < buffsToJudge.Count; index++)
                    {
                        if (buffsToJudge[index].triggerNetID == context.triggerNetID)
                        {
                            buffsToJudge[index].Overlay(context.defaultOverlayCount, context.triggerNetID);
                            game.ProcessGameMsg(this.Parent.EntityWorld, LSMsgSimple.BuffEvent_OnBuffStacksChanged, this.Parent, tempBuffId);
                            return false;
                        }
                    }
                    
                }
            }
     
            // Uniqueness is checked by buff type. For example, against an existing same-type buff
            // of priority 3, a new one of priority 3 is rejected, while one of priority 5 removes
            // the existing buff by its ID and is then added.
            if (buffTemp.isBuffTypeUnique)
            {
                // 唯一性的buff，系列buff级别区分，高优先级覆盖低优先级
                if (buffComponentData.TryGetSameTypeBuff(buffTemp.nBuffType, out var pers))
                {
                    //优先级小于同类型buff 不加入实例组件
                    if(buffTemp.nPriority<=pers.buffTempData.nPriority)
                        return false;

                    // 如果是已经存在同类型的buff，但现在的buff优先级更高，需要把其他 相同类型的buff 移除掉
                    buffComponentData.OnRemoveBuffByBuffID(pers.buffId);
                  
                }
                // This event is sent for every unique-type buff that gets past the priority check,
                // including when no same-type buff existed.
                game.ProcessGameMsg(this.Parent.EntityWorld, LSMsgSimple.BuffEvent_OnBuffStacksChanged, this.Parent, tempBuffId);
            }

            return true;
        }

        /// <summary>
        /// buff能否给到该物体上
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="isCheckGodAttachMode"></param>
        /// <returns></returns>
        public bool IsBuffCanAttach(eBuffAttachMode mode,bool isCheckGodAttachMode=false)
        {
            // OnlyAlive rejects a dead owner and, only when isCheckGodAttachMode is set, a god
            // owner as well. OnlyGod rejects an owner whose GodComp reports IsGod. OnlyDie rejects
            // a living owner. All and any other value are accepted.
            if (mode == eBuffAttachMode.OnlyAlive)
            {
                if (!m_parent.Attribute.IsAlive)
                {
                    return false;
                }
                if (isCheckGodAttachMode && m_parent.GodComp!=null && m_parent.GodComp.IsGod())
                {
                    return false;
                }
            }
            else if (mode == eBuffAttachMode.All)
            {

            }
            else if (mode == eBuffAttachMode.OnlyGod)
            {
                if (this.Parent.GodComp!=null && this.Parent.GodComp.IsGod())
                {
                    return false;
                }
            }
            else if (mode == eBuffAttachMode.OnlyDie)
            {
                if (m_parent.Attribute.IsAlive)
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// True if any registered resist entry covers this buff type; entries are keyed by the buff
        /// id that granted them. The entry counts the resist, adds its resistOKAddBuff to the
        /// owner, and once its resists are used up ends the buff that granted it.
        /// </summary>
        public bool ResistByType(int type) {
            bool isResist = false;
            int resistBuffID = 0;
            // Only the first covering entry in enumeration order is used, even if several would
            // resist the type.
            foreach (var item in buffComponentData.m_BuffResistInfoDict) {
                if (item.Value.IsResistType(type))
                {
                    isResist = true;
                    resistBuffID = item.Key;
                    break;
                }
            }

            if (isResist)
            {
                // Resist is called on a local copy, which is then written back, so the dictionary
                // holds the updated counters.
                BuffResistInfo info = buffComponentData.m_BuffResistInfoDict[resistBuffID];
                bool isOver = info.Resist();
                buffComponentData.m_BuffResistInfoDict[resistBuffID] = info;
                LSLog.LogFormat(LSLogTag.LSBuffSystem, "[{0}] frame:{1} ResistBuffType type:{2} by buffId:{3} times:{4}/{5}",
                    m_parent.EntityWorld.Tag, m_parent.EntityWorld.GetFrameIndex(), type, resistBuffID, info.resistTimes, info.resistTimesMax);
                // The granted buff goes through AddBuff, so it is queued rather than added at
                // once.
                if (info.resistOKAddBuff > 0)
                    AddBuffSelf(info.resistOKAddBuff);
                // Once the resist is used up, each instance of the granting buff that carries a
                // LSBuff_ResistBuffByType component is told which type ended it.
                if (isOver)
                {
                    List<LSBuffInstanceData> resistBuffs = buffComponentData.GetBuffByBuffId(resistBuffID);
                    for (int i = 0; i < resistBuffs.Count; i++)
                    {
                        LSBuff_ResistBuffByType resist = resistBuffs[i].effectBuff != null ? resistBuffs[i].effectBuff.GetComponent<LSBuff_ResistBuffByType>() : null;
                        if (resist != null)
                            resist.OnBuffResistOver(type);
                    }
                }
            }

            return isResist;
        }

        public void AddToResistType(BuffResistInfo resistInfo) {
            // An ID of 0 is never registered; registering an existing buffID replaces its entry.
            if (resistInfo.buffID == 0) return;
            buffComponentData.m_BuffResistInfoDict[resistInfo.buffID]=resistInfo;
        }
        public void RemoveResistType(int buffID) {
            if (buffComponentData.m_BuffResistInfoDict.ContainsKey(buffID))
            {

                buffComponentData.m_BuffResistInfoDict.Remove(buffID);
            }
            
        }
        //切换英雄效果处理
        public void OnSwitchHero(LSEntity brother)
        {
            // Buffs marked keepOnSwitchHero are queued on brother with the same start frame and
            // stack count, so their elapsed time carries over. They are removed from this owner by
            // UID even when brother is null.
            foreach (var item in buffComponentData.m_dictBuffData)
            {
                if (item.Value.buffTempData.keepOnSwitchHero)
                {
                    LSBuffInstanceData oldData = item.Value;
                    if (brother != null && brother.BuffSystem != null)
                    {
                        SBuffAddContext context = SBuffAddContext.New();
                        context.bIsAddSelf = oldData.bIsAddSelf;
                        context.nBuffID = oldData.buffId;
                        context.nStartFrame = oldData.nStartFrame;
                        context.eTypeUse = eUseType.Skill;
                        context.addPath = new List<eSrcPath>() { eSrcPath.AddBuff };
                        context.triggerNetID = this.Parent.BuddyID;
                        context.nBufferDamage = 0;
                        context.nOrgAllDamage = 0;
                        context.defaultOverlayCount = oldData.overlayCount;//保持层数
                        context.nFinalDamage = 0;
                        brother.BuffSystem.AddBuff(context);
                    }
                    this.Parent.BuffsCompData.OnRemoveBuffByUID(oldData.nbuffUid);
                }
            }

            // Runs after the loop and after the kept buffs have been handed over and removed.
            Parent.BuffsCompData.RemoveAllBuffExceptNotTime();

        }

        public void OnBuffRenderShow(bool isShow)
        {
            foreach (var item in buffComponentData.m_dictBuffData)
            {
                m_effectSystem.SetActiveAllAttachEffect(item.Value, isShow);
            }
        }

        public void OnBuffScale(int scaleNum) {
            foreach (var item in buffComponentData.m_dictBuffData)
            {
                m_effectSystem.DoScale(item.Value, scaleNum);
            }
        }

        /// <summary>
        /// Stops at the first unknown ID. For example, with [11, 99, 12] where 99 is unknown, 11 is
        /// queued while 12 is not, and an error is logged.
        /// </summary>
        public void OnUseSkillAddBuffToEntity(List<int> buffIdList)
        {
            if (this.m_dataBuff == null) return;
            if (buffIdList == null) return;
            int buffListCount = buffIdList.Count;
            int buffID = 0;
            GameData.BuffTemplate buffTemp = null;
            for (int buffIdx = 0; buffIdx < buffListCount; buffIdx++)
            {
                buffID = buffIdList[buffIdx];
                buffTemp = m_dataBuff.GetBuffTemp(buffID);
                if (buffTemp == null)
                {
                    LSLog.LogError(string.Format("not exsit this buffid : {0}", buffID));
                    return;
                }

                SBuffAddContext context = SBuffAddContext.New();

                
                context.triggerNetID = m_parent.BuddyID;
                context.nBuffID = buffTemp.nBuffID;
                context.nStartFrame = this.Parent.EntityWorld.GetFrameIndex();
                context.eTypeUse = eUseType.Skill;
                context.addPath = new List<eSrcPath>() { eSrcPath.SkillAddBuff };
                context.nBufferDamage = 0;
                context.nOrgAllDamage = 0;
                context.defaultOverlayCount = 0;
                // Each request is queued and applied during the next Update.
                this.Parent.BuffSystem.AddBuff(context);
            }
        }

        public void AddBuffSelf(int buffId)
        {
            // Self-added buffs start at the current frame with one stack and have the owner as
            // trigger, which the stacking rules compare against.
            SBuffAddContext context=SBuffAddContext.New();
            context.nBuffID = buffId;
            context.nStartFrame = this.Parent.EntityWorld.GetFrameIndex();
            context.eTypeUse = eUseType.Skill;
            context.addPath = new List<eSrcPath>() { eSrcPath.AddBuff };
            context.triggerNetID = this.Parent.BuddyID;
            context.nBufferDamage = 0;
            context.nOrgAllDamage = 0;
            context.defaultOverlayCount = 1;
            context.nFinalDamage = 0;
            context.bIsAddSelf = true;
            
            AddBuff(context);
        }
        
        public void DoAddBuffOnReconnect(BuddyBuff buddyBuff)
        {
            //增加buff
            GameData.BuffTemplate buffTemp=m_dataBuff.GetBuffTemp(buddyBuff.buffid);
            if (buffTemp == null)
            {
                return;
            }
            SBuffAddContext context = SBuffAddContext.New();
            context.triggerNetID = this.Parent.BuddyID;
            context.nBuffID = buffTemp.nBuffID;
            context.nBuffUID=0;
            // The saved time becomes the start frame, so elapsed frames keep counting from the
            // original start, and the saved layer count is used as the stack count.
            context.nStartFrame = buddyBuff.time;
            context.eTypeUse = eUseType.Skill;
            context.addPath = new List<eSrcPath>() { eSrcPath.SkillAddBuff };
            context.nBufferDamage = 0;
            context.nOrgAllDamage = 0;
            context.defaultOverlayCount = buddyBuff.layer;
            AddBuff(context);
        }

        // 继承下来的依赖属性
        public override void Overwrite(LSComponent other)
        {
            // Each nested object becomes null when the source's is null; otherwise it is created
            // if missing and then overwritten in place from the source.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSBuffSystem)
            {
                LSBuffSystem target = other as LSBuffSystem;
                // The owner reference is resolved through SnapshotHelper and not taken straight
                // from the source.
                m_parent = SnapshotHelper.Overwrite_LSEntity(m_parent, target.m_parent);
                if (target.buffComponentData == null)
                {
                    buffComponentData = null;
                }
                else
                {
                    if (buffComponentData == null) buffComponentData = new LSBuffsComponentData(); //在赋值

                    buffComponentData.Overwrite(target.buffComponentData);
                }
                if (target.m_effectSystem == null)
                {
                    m_effectSystem = null;
                }
                else
                {
                    if (m_effectSystem == null) m_effectSystem = new LSBuffEffectVisualSystem();//继承的时候初始化

                    m_effectSystem.Overwrite(target.m_effectSystem);
                }
                if (target.conditionSystem == null)
                {
                    conditionSystem = null;
                }
                else
                {
                    if (conditionSystem == null) conditionSystem = new LSBuffConditionSystem();//继承的时候初始化

                    conditionSystem.Overwrite(target.conditionSystem);
                }
                if (target.baseAttrSystem == null)
                {
                    baseAttrSystem = null;
                }
                else
                {
                    if (baseAttrSystem == null) baseAttrSystem = new LSBuffBaseAttrSystem();//继承的时候初始化

                    baseAttrSystem.Overwrite(target.baseAttrSystem);
                }
                if (target.battleConditionsSystem == null)
                {
                    battleConditionsSystem = null;
                }
                else
                {
                    if (battleConditionsSystem == null) battleConditionsSystem = new LSBattleConditionsSystem();

                    battleConditionsSystem.Overwrite(target.battleConditionsSystem);
                }
                if (target.buffBaseSystemList == null)
                {
                    buffBaseSystemList = null;
                }
                else
                {
                    if (buffBaseSystemList == null) buffBaseSystemList = new List<LSBuffBaseSystem>();

                    buffBaseSystemList.Overwrite(target.buffBaseSystemList);
                }
            }

            // The base state is copied after this class's own fields, and the custom part last.
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
