/*
 * Spawns missile entities for the entity it is attached to (Parent), keeps track of the missiles
 * it launched, and caps the combined damage rate of child missiles per id. The integer overloads
 * look up a missile template, take its first "param" entry, and hand it to LaunchMissile or
 * LaunchMissileByParam. Those resolve lock and trace targets, may launch one missile per found
 * target, and for each missile call CalculateMissileParam (facing, position, velocity,
 * acceleration, curve) and then LaunchSingleMissile (creates the entity, adds it to the world,
 * builds its attack data). The missile lists filled by LaunchSingleMissile are what the key,
 * skill-event, flash, target and clear methods later read or destroy. Init allocates the lists,
 * InitOnGetFromPool reloads the hand table, ResetOnRecycleByPool empties state for reuse, and
 * Overwrite copies every field from another instance.
 */
using GameData;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleLogic
{
    /// 导弹发射组件
    [DeepCopy.Snapshot]
    public class LSMissileLauncher : LSLogicComponent
    {
        /// <summary>
        /// Only KeyB is forwarded, and only to missiles in m_CtrlMissile, which LaunchSingleMissile
        /// fills with missiles that are themselves launchers and have key-down control set.
        /// Controlled missiles whose Behavior is null are skipped.
        /// </summary>
        public void OnKeyDown(InputKeyDefine input)
        {
            if (InputKeyDefine.KeyB == input)
            {
                for (int i = 0, imax = m_CtrlMissile.Count; i < imax; ++i)
                {
                    if (null == m_CtrlMissile[i].Behavior) continue;
                    
                    m_CtrlMissile[i].Behavior.StateMain.OnKeyDown(input);
                }
            }
        }
        /// 实体模板数据
        GameData.EntityTempData m_entityTpData;
        /// <summary>
        /// Fetched from the data layer on first read and cached in m_entityTpData for later reads;
        /// OnSkillTriggerEvent reads it.
        /// </summary>
        GameData.EntityTempData EntityTpData
        {
            get
            {
                if (null == m_entityTpData)
                    m_entityTpData = GameData.DataLayer.Instance.entityTempData;
                return m_entityTpData;
            }
        }

        /// 道具技能对应手的信息.key为道具或技能类型,value为 1-主手 2-副手 0-无
        Dictionary<string, int> m_dictItemSkillHand;

        /// 当前这次技能发射的子弹造成的总伤害
        List<sLSChildMissileHurtMember> curChildMissileHurtMemList;

        /// <summary>
        /// The missile lists are allocated on every Init and only cleared afterwards.
        /// m_LauncherSaveChildList is not allocated here; LauncherSaveChild creates it on first
        /// use.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);

            m_CtrlMissile = new List<LSEntity>();
            m_listToRemove = new List<LSEntity>();
            m_allMissile = new List<LSEntity>();
            m_FlashToMissile = new List<LSEntity>();
            m_operateMissiles = new List<LSEntity>();
            // A template ID of 0 returns before the hand table is loaded, so m_dictItemSkillHand
            // stays null and GetItemSkillHand then returns 0 for every type.
            if (0 == Parent.TemplateID) return;
            // Only hero templates carry a hand table; for any other template the cast yields null
            // and m_dictItemSkillHand is left unchanged.
            var heroData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as GameData.HeroTplData;
            if (null != heroData)
                m_dictItemSkillHand = heroData.dictItemSkillHand;

        }

        /// <summary>
        /// Reloads only the hand table. Unlike Init it does not check for a template ID of 0, and
        /// it reuses the lists that Init allocated and ResetOnRecycleByPool emptied.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            var heroData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as GameData.HeroTplData;
            if (null != heroData)
                m_dictItemSkillHand = heroData.dictItemSkillHand;
        }

        /// <summary>
        /// Empties the lists without destroying the missile entities they hold. Use ClearAllMissile
        /// or ClearCtrlMissile first if those missiles must go away.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            m_dictItemSkillHand = null;

            curChildMissileHurtMemList = null;

            m_CtrlMissile.Clear();
            m_listToRemove.Clear();
            m_nCountTemp = 0;
            m_operateMissiles.Clear();
            OnLaunchMissile = null;
            m_allMissile.Clear();
            m_FlashToMissile.Clear();
            // The null-conditional is needed because this list exists only after LauncherSaveChild
            // has run once.
            m_LauncherSaveChildList?.Clear();
            // Put back to zero so a reused component does not launch from the previous owner's
            // base position.
            InitPos = LSVector.Zero;
        }

        public override void PostInit()
        {

        }
        public override void Update()
        {

        }

        /// <summary>
        /// Clears only m_allMissile and m_FlashToMissile, without destroying those entities;
        /// m_CtrlMissile and the saved-child list keep their entries.
        /// </summary>
        public override void Destroy()
        {
            OnLaunchMissile = null;
            m_allMissile.Clear();
            m_FlashToMissile.Clear();
        }

        public override void AttachToWorld()
        {
        }

        public override void DetachFromWorld()
        {
        }

        #region 数据

        int m_nCountTemp = 0;					    // 发射导弹计数
        List<LSEntity> m_CtrlMissile;		// 控制的导弹ID
        List<LSEntity> m_listToRemove;

        /// <summary>
        /// Public base position that LaunchMissile(MissileParamData) passes to
        /// CalculateMissileParam. It is used only when no launch node is configured and no lock
        /// target is found.
        /// </summary>
        public LSVector InitPos = LSVector.Zero;		   // 导弹的偏移

        /// <summary>
        /// Scratch list that OnSkillTriggerEvent fills with a copy of m_allMissile, so that changes
        /// made to m_allMissile during the forwarding loop do not affect which missiles the loop
        /// visits.
        /// </summary>
        List<LSEntity> m_operateMissiles;
        List<LSEntity> m_allMissile;  // 发射的所有导弹
        List<LSEntity> m_FlashToMissile;  // 发射的闪导弹
        List<LSEntity> m_LauncherSaveChildList;  // 发射的子类炸弹数据存储，下次进战斗由不同的子类炸弹自身解决

        /// <summary>
        /// 发射导弹回调
        /// </summary>
        public delegate void Delegate_OnLaunchMissile(LSEntity e);
        /// <summary>
        /// Called once for every missile LaunchSingleMissile creates, after the missile is added to
        /// the world and before its attack data is built. It is cleared by Destroy and by
        /// ResetOnRecycleByPool.
        /// </summary>
        public Delegate_OnLaunchMissile OnLaunchMissile;

        /// <summary>
        /// Launches from Parent's own nodes. Nothing happens if the template, its launch data or
        /// its parameter list is missing, and nothing is returned.
        /// </summary>
        public void LaunchMissile(int nMissileID, LSEntity lockTarget = null, LSEntity traceTarget = null, int triggerSkillID = 0)
        {

            if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
            {
                game.DebugLogger.LogDebug($"LaunchMissile nMissileID:{nMissileID} triggerSkillID:{triggerSkillID}", Parent.EntityWorld, GameLogModule.lockstep);
            }
            var e = DataLayer.Instance.entityTempData;
            var mtpl = e.GetMissileTplData(nMissileID);
            if (null != mtpl
                && null != mtpl.XplMissileData
                && null != mtpl.XplMissileData.m_oMissileParamDatas)
            {
                foreach (XplMissileLaunch.StructMissileLaunch.MissileParamData missileParamTemp in mtpl.XplMissileData.m_oMissileParamDatas)
                {
                    // Only the first entry of type "param" is launched; the break skips every
                    // later entry.
                    if (missileParamTemp.m_strMissileParamType == "param")
                    {
                        // If this entry does not lock a target, any lock target the caller passed
                        // is dropped, so the missile starts from its node or InitPos and not from
                        // the target's position.
                        if (!missileParamTemp.m_bLockTarg)
                        {
                            lockTarget = null;
                        }

                        LaunchMissile(missileParamTemp, null, lockTarget, traceTarget, triggerSkillID);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as LaunchMissile(int), but it passes Launcher, whose model nodes then give
        /// the start position, and it keeps the caller's lockTarget even when the entry has
        /// m_bLockTarg off.
        /// </summary>
        public void LaunchMissileByID(int nMissileID, LSEntity Launcher = null, LSEntity lockTarget = null, LSEntity traceTarget = null, int triggerSkillID = 0)
        {
            var e = DataLayer.Instance.entityTempData;
            var mtpl = e.GetMissileTplData(nMissileID);
            if (null != mtpl
                && null != mtpl.XplMissileData
                && null != mtpl.XplMissileData.m_oMissileParamDatas)
            {
                foreach (XplMissileLaunch.StructMissileLaunch.MissileParamData missileParamTemp in mtpl.XplMissileData.m_oMissileParamDatas)
                {
                    if (missileParamTemp.m_strMissileParamType == "param")
                    {
                        LaunchMissile(missileParamTemp, Launcher, lockTarget, traceTarget, triggerSkillID);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the list adding up weights and returns the id of the first entry whose running
        /// total reaches randomValue. With weights 30 and 50 the totals are 30 and 80: 10 gives the
        /// first id, 30 still gives the first id because the test is &lt;=, 45 gives the second,
        /// and 90 passes every total and falls back to nMissileTplID. A null or empty list also
        /// returns nMissileTplID.
        /// </summary>
        public int GetRandomMissileID(int randomValue, int nMissileTplID, List<XplMissileLaunch.StructMissileLaunch.MissileParamData.RandomMissile> listRandomMissileLaunch)
        {
            if (listRandomMissileLaunch == null || listRandomMissileLaunch.Count == 0) { return nMissileTplID; }

            float nMissileWeight = 0;
            for (int i = 0; i < listRandomMissileLaunch.Count; i++)
            {
                if (i == 0)
                {
                    nMissileWeight = listRandomMissileLaunch[i].m_nweight;
                }
                else
                {
                    nMissileWeight += listRandomMissileLaunch[i].m_nweight;
                }

                if (randomValue <= nMissileWeight)
                {
                    return listRandomMissileLaunch[i].m_nid;
                }
            }

            return nMissileTplID;

        }

        /// <summary>
        /// Works like LaunchMissile(MissileParamData), but takes the base position as a parameter
        /// instead of InitPos and also plays the launch sound. Only the single-missile branch
        /// returns the missile; the multi-target branches return null.
        /// </summary>
        public LSEntity LaunchMissileByParam(XplMissileLaunch.StructMissileLaunch.MissileParamData missileParam, LSVector initPos, LSEntity launcher = null, LSEntity lockTarget = null, LSEntity traceTarget = null, int triggerskillID = 0)
        {
            // When locking is configured and the caller gave no target, one entity is searched. If
            // none is found, lockTarget stays null and the launch goes on without a lock.
            if (lockTarget == null && missileParam.m_bLockTarg)
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, lt, missileParam.m_emLockType, missileParam.m_nLockArea, missileParam.m_nLockMaxY, 1))
                {
                    lockTarget = lt[0];
                }
            }
            // m_nAutoAim above 0 searches one trace target in the same way, and only when the
            // caller passed none.
            if (traceTarget == null && missileParam.m_nAutoAim > 0)
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, lt, missileParam.m_emTraceType, missileParam.m_emTraceLockType, missileParam.m_nLockArea, 1))
                {
                    traceTarget = lt[0];
                }
            }
            LSMissileLaunchingParam lmpt = null;
            LSEntity missile = null;

            /// 搜索符合条件的实体发射联锁导弹,这种情况下,traceTarget和autoaim的数量将无效,只会用第一个符合条件的实体被发射导弹
            if (missileParam.m_bLockTarg && missileParam.m_nAutoAimLauncherNum > 1 )
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, lt, missileParam.m_emLockType, missileParam.m_nLockArea, missileParam.m_nLockMaxY, missileParam.m_nAutoAimLauncherNum))
                {
                    for (int j = 0; j < lt.Count; ++j)
                    {
                        lmpt = CalculateMissileParam(missileParam, initPos, launcher, lt[j], traceTarget, triggerskillID);
                        LaunchSingleMissile(lmpt, missileParam, triggerskillID);
                    }
                }
            }
            /// 搜索符合条件的实体发射联锁导弹,这种情况下,traceTarget和autoaim的数量将无效,只会用第一个符合条件的实体被发射导弹
            else if (missileParam.m_nAutoAim > 0 && missileParam.m_nAutoAimLauncherNum > 1 )
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, lt, missileParam.m_emTraceType, missileParam.m_emTraceLockType, missileParam.m_nLockArea, missileParam.m_nAutoAimLauncherNum))
                {
                    for (int j = 0; j < lt.Count; ++j)
                    {
                        lmpt = CalculateMissileParam(missileParam, initPos, launcher, lockTarget, lt[j], triggerskillID);
                        LaunchSingleMissile(lmpt, missileParam, triggerskillID);
                    }
                }
            }
            else
            {
                lmpt = CalculateMissileParam(missileParam, initPos, launcher, lockTarget, traceTarget, triggerskillID);
                missile = LaunchSingleMissile(lmpt, missileParam);
            }

            // The sound and effect play once per call, not once per missile. They are skipped when
            // a multi-target search found nothing, because lmpt is then still null.
            if (null != lmpt)
            {
                Parent.Audio.PlayActionAudio(missileParam.m_strLaunchSound, true);
                AbstractVisual.LSEffectVisual.PlaySceneEffect(missileParam.m_strLaunchEffect, Parent, lmpt.ptPos);
            }
            return missile;

        }

        /// <summary>
        /// Creates the list on first use and ignores an entity that is already stored, so each
        /// child appears at most once.
        /// </summary>
        public void LauncherSaveChild(LSEntity childMissile)
        {
            if (m_LauncherSaveChildList == null)
            {
                m_LauncherSaveChildList = new List<LSEntity>();
            }
            if (!m_LauncherSaveChildList.Contains(childMissile))
            {
                m_LauncherSaveChildList.Add(childMissile);
            }
          
        }
        
        /// <summary>
        /// Destroys only stored entities whose BuddyID is not 0, but empties the whole list, so
        /// entries with a BuddyID of 0 are dropped without being destroyed.
        /// </summary>
        public void ClearSaveChildList()
        {
            if (m_LauncherSaveChildList == null)
                return;
            for (int i = 0; i < m_LauncherSaveChildList.Count; i++)
            {
                if(m_LauncherSaveChildList[i] != null && m_LauncherSaveChildList[i].BuddyID!=0)
                {
                    m_LauncherSaveChildList[i].Destroy();
                }
            }
            m_LauncherSaveChildList.Clear();
        }

        /// <summary>
        /// Main launch path. It uses the InitPos field as the fallback base position, plays the
        /// launch effect but no sound, and returns the missile only when a single missile was
        /// launched, otherwise null.
        /// </summary>
        public LSEntity LaunchMissile(XplMissileLaunch.StructMissileLaunch.MissileParamData missileDisc, LSEntity launcher = null, LSEntity lockTarget = null, LSEntity traceTarget = null, int triggerSkillID = 0)
        {
            if (lockTarget == null && missileDisc.m_bLockTarg)
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, lt, missileDisc.m_emLockType, missileDisc.m_nLockArea, missileDisc.m_nLockMaxY, 1))
                {
                    lockTarget = lt[0];
                }
            }
            if (traceTarget == null && missileDisc.m_nAutoAim > 0)
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, lt, missileDisc.m_emTraceType, missileDisc.m_emTraceLockType, missileDisc.m_nLockArea, 1))
                {
                    traceTarget = lt[0];
                }
            }
            LSMissileLaunchingParam lmpt = null;
            LSEntity missile = null;

            /// 搜索符合条件的实体发射联锁导弹,这种情况下,traceTarget和autoaim的数量将无效,只会用第一个符合条件的实体被发射导弹
            if (missileDisc.m_bLockTarg && missileDisc.m_nAutoAimLauncherNum > 1 )
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, lt, missileDisc.m_emLockType, missileDisc.m_nLockArea, missileDisc.m_nLockMaxY, missileDisc.m_nAutoAimLauncherNum))
                {
                    for (int j = 0; j < lt.Count; ++j)
                    {
                        lmpt = CalculateMissileParam(missileDisc, InitPos, launcher, lt[j], traceTarget, triggerSkillID);
                        LaunchSingleMissile(lmpt, missileDisc);
                    }
                }
            }
            /// 搜索符合条件的实体发射联锁导弹,这种情况下,traceTarget和autoaim的数量将无效,只会用第一个符合条件的实体被发射导弹
            else if (missileDisc.m_nAutoAim > 0 && missileDisc.m_nAutoAimLauncherNum > 1 )
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.TraceEntity(Parent, lt, missileDisc.m_emTraceType, missileDisc.m_emTraceLockType, missileDisc.m_nLockArea, missileDisc.m_nAutoAimLauncherNum))
                {
                    for (int j = 0; j < lt.Count; ++j)
                    {
                        lmpt = CalculateMissileParam(missileDisc, InitPos, launcher, lockTarget, lt[j], triggerSkillID);
                        LaunchSingleMissile(lmpt, missileDisc);
                    }
                }
            }
            else
            {
                lmpt = CalculateMissileParam(missileDisc, InitPos, launcher, lockTarget, traceTarget, triggerSkillID);
                missile = LaunchSingleMissile(lmpt, missileDisc);
            }
            if (null != lmpt)
            {
                AbstractVisual.LSEffectVisual.PlaySceneEffect(missileDisc.m_strLaunchEffect, Parent, lmpt.ptPos);
            }
            return missile;
        }


        /// <summary>
        /// Creates one missile from precomputed launch parameters. It builds the spawn info, picks
        /// the template, creates the entity and adds it to the world, fires OnLaunchMissile, builds
        /// attack data in one of two ways, and finally registers the missile in the tracking lists.
        /// </summary>
        LSEntity LaunchSingleMissile(LSMissileLaunchingParam param, XplMissileLaunch.StructMissileLaunch.MissileParamData missileLaunch, int TriggerskillID = 0)
        {
            // 创建导弹
            var objInit = new GameData.ObjInfo();
            // The missile takes Parent's camp and the position CalculateMissileParam worked out.
            objInit.eMyCamp = (GameData.eCampKind)Parent.Camp;
            objInit.vecPos = param.ptPos;
            objInit.bRotation = false;
            if (null != missileLaunch.m_oRotation)
            {
                objInit.bRotation = true;
                objInit.vecRotaion = new LSVector(missileLaunch.m_oRotation.m_nX, missileLaunch.m_oRotation.m_nY, missileLaunch.m_oRotation.m_nZ);
            }

            if (null != missileLaunch.m_oScale)
            {
                objInit.bScale = true;
                var vecScale = new LSVector(missileLaunch.m_oScale.m_nX, missileLaunch.m_oScale.m_nY, missileLaunch.m_oScale.m_nZ);
                objInit.vecScale = vecScale;
                if (missileLaunch.m_bChangeScaleByOwner)
                {
                    // The owner ratio is in units of 1/10000: a configured scale of 100 on each
                    // axis with nInalScaleRatio 15000 becomes 100 * 15000 / 10000 = 150, and a
                    // ratio of 10000 keeps the configured scale.
                    objInit.vecScale = vecScale * Parent.Transform.nInalScaleRatio / 10000;
                }
            }

            // A random number is drawn on every launch, even when the entry has no random missile
            // list and the configured template is always used.
            int randomNumber = Parent.EntityWorld.GameRandom.Range(0, 100);
            // The chosen template can differ from m_nMissileTplID, which is why the missile
            // template is later looked up from missile.TemplateID and not from the configuration.
            objInit.nTemplateID = GetRandomMissileID(randomNumber, missileLaunch.m_nMissileTplID, missileLaunch.m_oRandomMissiles);

            var missile = LSEntityFactory.CreateMissile(Parent.EntityWorld, objInit, missileLaunch, param, Parent, PredictCreateOption.NoCreate);
            missile.bVisual = Parent.bVisual;
            Parent.EntityWorld.AddEntity(missile);

            if (null != OnLaunchMissile)
                OnLaunchMissile(missile);


            // Collects the distinct m_nindex values of the physical effects, in configuration
            // order, and passes them to MakeAttackData in both branches.
            List<int> listIndex = new List<int>();
            if(missileLaunch.m_oPhysicalEffects!=null)
            {
                foreach(var attackPhysEffect in missileLaunch.m_oPhysicalEffects)
                {
                    if (!listIndex.Contains(attackPhysEffect.m_nindex))
                    {
                        listIndex.Add(attackPhysEffect.m_nindex);
                    }
                }
            }

            // 创建普通攻击
            string indexCell = null;  // 配置的DamageIndex，一般为如下形式 ： DI_0|DI_1;3;5;5;5    "DI_0|DI_1;3"
            int count = 0;  //  DamageIndex代表的个数
            byte[] actives = null;  // 单个伤害上限
            // With no DamageIndex configured, indexCell stays null, count stays 0 and actives
            // stays null.
            if (!string.IsNullOrEmpty(missileLaunch.m_strDamageIndex))
                GetDamageValues(missileLaunch.m_strDamageIndex, ref indexCell, ref count, ref actives);

            Dictionary<int, XplCommon.AttackPhysEffect> dicAttackPhysEffects = new Dictionary<int, XplCommon.AttackPhysEffect>();
            XplCommon.AttackPhysEffect mainAttackPhysEffect = null;
            // Read from the template the missile was actually created with; its hit type fills in
            // effects that have none of their own.
            MissileTplData missileData = GameData.DataLayer.Instance.entityTempData.GetEntityTempByID(missile.TemplateID) as GameData.MissileTplData;
            if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
            {
                if (missileLaunch.m_oPhysicalEffects != null)
                {
                    game.DebugLogger.LogDebug($"missileLaunch.m_oPhysicalEffects.Count:{missileLaunch.m_oPhysicalEffects.Count}", EntityWorld, GameLogModule.lockstep);
                }
                else
                {
                    game.DebugLogger.LogDebug($"missileLaunch.m_oPhysicalEffects null", EntityWorld, GameLogModule.lockstep);
                }
            }

            if (missileLaunch.m_oPhysicalEffects != null)
            {
                //now use physical count as attack index                        
                foreach (var attackPhysEffect in missileLaunch.m_oPhysicalEffects)
                {
                    // The missile's hit type is written into the configured effect object itself,
                    // so it stays set for every later launch that uses these parameters.
                    if (string.IsNullOrEmpty(attackPhysEffect.m_strHitType) && !string.IsNullOrEmpty(missileData.XplMissileData.m_strHitType))
                    {
                        attackPhysEffect.m_strHitType = missileData.XplMissileData.m_strHitType;
                    }
                    // Dictionary.Add throws on a repeated key, so two physical effects with the
                    // same m_nindex make the launch fail.
                    dicAttackPhysEffects.Add(attackPhysEffect.m_nindex, attackPhysEffect);
                    if (mainAttackPhysEffect == null)
                    {
                        // The first effect in configuration order is the main effect.
                        mainAttackPhysEffect = attackPhysEffect;
                    }
                }
            }

            //覆盖模式
            if (null != missileLaunch.m_oDamageParam)
            {
                GameData.DamageEx damageEx = new GameData.DamageEx();

                // Override mode takes the damage from the string instead of from a skill. An empty
                // string or "0" passes an empty DamageEx.
                if (!string.IsNullOrEmpty(missileLaunch.m_oDamageParam.m_strDamage) && !missileLaunch.m_oDamageParam.m_strDamage.Equals("0"))
                {
                    damageEx = new GameData.DamageEx();
                    damageEx.dictAttr = new System.Collections.Generic.Dictionary<int, GameData.SectionAttrValue>();
                    damageEx.eEleType = GameData.FiveElements.FIVE_ELEMENTS_NONE;
                    // Quotes are stripped and the cleaned string is written back into the
                    // configuration, so later launches parse the cleaned text.
                    missileLaunch.m_oDamageParam.m_strDamage = missileLaunch.m_oDamageParam.m_strDamage.Replace("\"", "");
                    // Entries are split by '|' and each has the form attrId;value;section. For
                    // example "5;200;1|7;50" adds attribute 5 with value 200 and section 1, and
                    // attribute 7 with value 50 and section 0. A one-field entry keeps the zero
                    // value. int.Parse throws on non-numeric fields, and a repeated attribute id
                    // throws in Add.
                    string[] strs = missileLaunch.m_oDamageParam.m_strDamage.Split('|');

                    for (var m = 0; m < strs.Length; m++)
                    {
                        if (string.IsNullOrEmpty(strs[m])) { continue; }
                        GameData.SectionAttrValue value = GameData.SectionAttrValue.Zero;
                        var strParam = strs[m].Split(';');
                        if (strParam.Length > 1)
                            value.nValue = int.Parse(strParam[1]);
                        if (strParam.Length > 2)
                            value.nSection = int.Parse(strParam[2]);
                        else
                            value.nSection = 0;
                        if (strParam.Length >= 1)
                            damageEx.dictAttr.Add(int.Parse(strParam[0]), value);
                    }
                }
                // This overload gets count and actives from DamageIndex but not indexCell, and
                // passes skill level 0.
                missile.Attribute.MakeAttackData(count, actives, dicAttackPhysEffects, damageEx, mainAttackPhysEffect, missileLaunch.m_nHurtInterval, missileLaunch.m_bAutoClearHurt, 0, listIndex);

            }
            else
            {
                // The skill id comes from the launch parameters that CalculateMissileParam filled
                // in, not from this method's TriggerskillID argument.
                int triggerskillID = param.TriggerSkillID;
                GameData.MatchType matchType = game.GameModel.matchType;
                GameData.SkillLevelTempData skillTempData = GameData.DataLayer.Instance.skillLevelTplata;

                GameData.SAttackPower damage;
                // With no trigger skill, the attack power for indexCell comes from Parent's
                // behavior; otherwise it comes from that skill's level data for the current match
                // type.
                if (triggerskillID == 0)
                {
                    damage = Parent.Behavior.GetAttackPower(indexCell);
                }
                else
                {
                    var skillLevelData = skillTempData.GetSkillLevelBaseData(triggerskillID, matchType);
                    damage = skillLevelData.GetAttackPower(indexCell);
                }
                GameData.XplSkillTemplateNew.StructSkillTemplateNew skillTemplateNew = null;
                int skillLevel = 0;
                var skillCmp = Parent.GetEntityComponentData<LSSkillLogicComponent>(ComponentDataType.LSSkillLogicComponent);
                // Without a base skill, the template passed on stays null and the level stays 0.
                if (skillCmp.baseSkill != null)
                {
                    skillTemplateNew = skillCmp.baseSkill.sSkill;
                    skillLevel = skillCmp.baseSkill.GetLevel();
                }
                var csCmp = Parent.GetEntityComponentData<LSSkillComponentData>(ComponentDataType.LSSkillComponentData);
                missile.Attribute.MakeAttackData(indexCell, count, actives, damage, dicAttackPhysEffects, mainAttackPhysEffect, skillTemplateNew, csCmp.CurEntitySkillUid, Parent.Behavior.CurSkillDataByLevel,
                                                   missileLaunch.m_nHurtInterval, missileLaunch.m_bAutoClearHurt, skillLevel, 0, missileLaunch.m_bGroundAttacking, csCmp.DataCurCopyItem,
                                                  listIndex, missileLaunch.m_nMultipleAttack, missileLaunch.m_nForbidEscapeTime);
            }

            // Order of registration: a missile that is itself a launcher and has key-down control
            // goes in m_CtrlMissile for OnKeyDown, every missile goes in m_allMissile, and
            // missiles with a flash type above 0 also go in m_FlashToMissile for
            // GetCanFlashToMissile.
            if (missile.IsMissileLauncher && missileLaunch.m_bKeyDownControl) m_CtrlMissile.Add(missile);
            m_allMissile.Add(missile);
            if (missileLaunch.m_emFlashToSelfType > 0)
            {
                m_FlashToMissile.Add(missile);
            }
            return missile;
        }

        /// <summary>
        /// 获取伤害值,默认的输出为100%伤害,当计算所需的配置为如下 DI_0|DI_1;3;5;5;5 : DI_0伤害低100%, DI_1伤害是AttackIndex下的伤害值.那么
        ///index = DI_0|DI_1, count = 3, actives = int[] { 5, 5, 5 }
        /// </summary>
        public static void GetDamageValues(string damage, ref string index, ref int count, ref byte[] actives)
        {
            string[] strDamages = damage.Split('|');
            if (strDamages.Length >= 1)
            {
                string[] strActives = strDamages[0].Split(';');
                if (strActives.Length >= 1)
                {
                    index = strActives[0];
                    count = 0;
                }

                if (strActives.Length == 2)
                {
                    count = int.Parse(strActives[1]);
                }

                actives = null;
            }

            if (count > 0 && strDamages.Length == 2)
            {
                string[] damages = strDamages[1].Split(';');//模板只会配置1个值,因为伤害值需要公式临时计算出来,传第二个参数,这里必须处理成int
                if (damages.Length == count)
                {
                    actives = new byte[count];
                    for (int i = 0; i < count; i++)
                    {
                        actives[i] = byte.Parse(damages[i]);
                    }
                }
                else
                {
                    LSLog.LogError("DamageIndex配置错误:" + damage);
                }
            }
        }

        /// <summary>
        /// Builds the launch parameters. Facing decides the sign of x for offset, velocity and
        /// acceleration; the start position is base plus random offset (or a marked object's
        /// position); velocity and acceleration are converted to per-frame values; and a curve is
        /// added when configured. Random draws come from the world's GameRandom.
        /// </summary>
        public LSMissileLaunchingParam CalculateMissileParam(XplMissileLaunch.StructMissileLaunch.MissileParamData missileDisc, LSVector initPos, LSEntity launcher = null, LSEntity lockTarget = null, LSEntity traceTarget = null, int triggerSkillID = 0)
        {
            LSMissileLaunchingParam ret = new LSMissileLaunchingParam();

            // 这里的正负方向，相当于都加了-1
            bool bFaceRight = Parent.Transform.FaceRight;
            // m_bFaceReverse flips Parent's facing. When Parent is itself a missile launcher and
            // m_bMatchFace is set, facing is forced to left, so none of the x flips below apply.
            bFaceRight = missileDisc.m_bFaceReverse ? !bFaceRight : bFaceRight;
            if (Parent.IsMissileLauncher)
                bFaceRight = missileDisc.m_bMatchFace ? false : bFaceRight;
            ret.bFaceRight = bFaceRight;

            // Defaults to hand 1 when no use type is configured. A configured type that is missing
            // from the hand table gives 0, and every value other than 1 selects m_strLaunchNode_2.
            int skillhand = 1;
            if (missileDisc.m_strHeroUseType != null)
            {
                //获取发射所用手
                skillhand = GetItemSkillHand(missileDisc.m_strHeroUseType);
            }
            string node = skillhand == 1 ? missileDisc.m_strLaunchNode_1 : missileDisc.m_strLaunchNode_2;

            ret.TriggerSkillID = triggerSkillID;

            // Without an explicit launcher, Parent's model gives the launch nodes.
            if (null == launcher)
                launcher = Parent;
            ret.launcher = launcher;


            // Priority of the base position, from lowest to highest: initPos, the hand node,
            // m_strLaunchNode, and the lock target's position, which replaces any node position.
            LSVector tempPos = initPos;
            if (!string.IsNullOrEmpty(missileDisc.m_strLaunchNode))// 初始挂点
            {
                tempPos = launcher.Model.GetAttackBoxPos(missileDisc.m_strLaunchNode);
            }
            else if (!string.IsNullOrEmpty(node))
            {
                tempPos = launcher.Model.GetAttackBoxPos(node);
            }

            if (lockTarget != null)
            {
                ret.transLockTarget = lockTarget;
                tempPos = ret.transLockTarget.Transform.Pos;
            }

            if (traceTarget != null)
            {
                ret.traceTarget = traceTarget;
            }

            // Each axis is drawn between the two listed values, or fixed to the single value when
            // only one is listed. X must be present to use the offset at all; a missing Y or Z
            // list leaves that axis at 0.
            if (missileDisc.m_oPosPitch != null && missileDisc.m_oPosPitch.m_arrX != null)  // 生成偏移
            {
                int posPitchX = 0;
                int posPitchY = 0;
                int posPitchZ = 0;
                if (missileDisc.m_oPosPitch.m_arrX.Count > 1)
                {
                    posPitchX = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrX[0], missileDisc.m_oPosPitch.m_arrX[1]);
                }
                else
                {
                    posPitchX = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrX[0], missileDisc.m_oPosPitch.m_arrX[0]);
                }
                if (missileDisc.m_oPosPitch.m_arrY != null )
                {
                    if (missileDisc.m_oPosPitch.m_arrY.Count > 1)
                    {
                        posPitchY = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrY[0], missileDisc.m_oPosPitch.m_arrY[1]);
                    }
                    else
                    {
                        posPitchY = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrY[0], missileDisc.m_oPosPitch.m_arrY[0]);
                    }
                }
                
                if (missileDisc.m_oPosPitch.m_arrZ != null)
                {
                    if (missileDisc.m_oPosPitch.m_arrZ.Count > 1)
                    {
                        posPitchZ = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrZ[0], missileDisc.m_oPosPitch.m_arrZ[1]);
                    }
                    else
                    {
                        posPitchZ = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oPosPitch.m_arrZ[0], missileDisc.m_oPosPitch.m_arrZ[0]);
                    }
                }

                ret.ptPos = new LSVector(posPitchX, posPitchY, posPitchZ);
            }
            else
            {
                ret.ptPos = LSVector.Zero;
            }

            //根据场景某个对象(比如放子弹托的位置)决定导弹创建位置
            bool overrideByObjectPos = false;
            // With a marked target, the first entity found within 1000 gives the absolute start
            // position. The facing flip, the base position, the ground height, the boundary clamp
            // and ret.offset are then all skipped.
            if (missileDisc.m_bSearchMarkTarget)
            {
                List<LSEntity> lt = new List<LSEntity>();
                if (Parent.EntityWorld.EntitySeekHelper.FindEntitys(Parent, lt, missileDisc.m_emLockType, 1000, missileDisc.m_nLockMaxY, 1))
                {
                    LSEntity target = lt[0];
                    if (null != target)
                    {
                        ret.ptPos = target.Transform.Pos;
                        overrideByObjectPos = true;
                    }
                }
            }
            
            // Example: offset (50,0,0) facing right becomes (-50,0,0); with base (1000,200,0) the
            // start is (950,200,0). ret.offset keeps the flipped offset before the base is added.
            if (!overrideByObjectPos)
            {
                // 根据bFaceRight再加一次符号
                if (bFaceRight)
                    ret.ptPos.x *= -1;
                ret.offset = ret.ptPos;
                ret.ptPos += tempPos;
                // 取得地面高度
                if (!(ret.ptPos.y > -1000 * 100)) // 大于-1000的是指特殊地图，这些地图没有地板配置
                    ret.ptPos.y = game.GroundPickManager.CalculatePointHeight(ref ret.ptPos);

                // When configured, the start point is clamped back inside the map boundary.
                if (missileDisc.m_bLaunchStayBoundary)
                    game.GroundPickManager.TestOutBound(ref ret.ptPos);
            }

            #region 速度计算

            int vx, vy, vz;
            // The velocity axes are drawn like the position offset and divided by LS_FRAME_RATE
            // with integer division, so any drawn value smaller in size than LS_FRAME_RATE becomes
            // 0.
            if (missileDisc.m_oVel != null && missileDisc.m_oVel.m_arrX != null)
            {
                vx = 0;
                vy = 0;
                vz = 0;
                if (null != missileDisc.m_oVel.m_arrX)
                {
                    if (missileDisc.m_oVel.m_arrX.Count > 1)
                    {
                        vx = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrX[0], missileDisc.m_oVel.m_arrX[1])/ LSDefine.LS_FRAME_RATE;
                    }
                    else
                    {
                        vx = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrX[0], missileDisc.m_oVel.m_arrX[0])/ LSDefine.LS_FRAME_RATE;
                    }
                }

                if (null != missileDisc.m_oVel.m_arrY)
                {
                    if (missileDisc.m_oVel.m_arrY.Count > 1)
                    {
                        vy = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrY[0], missileDisc.m_oVel.m_arrY[1]) / LSDefine.LS_FRAME_RATE;
                    }
                    else
                    {
                        vy = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrY[0], missileDisc.m_oVel.m_arrY[0]) / LSDefine.LS_FRAME_RATE;
                    }
                }
                
                if (null != missileDisc.m_oVel.m_arrZ)
                {
                    if (missileDisc.m_oVel.m_arrZ.Count > 1)
                    {
                        vz = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrZ[0], missileDisc.m_oVel.m_arrZ[1]) / LSDefine.LS_FRAME_RATE;
                    }
                    else
                    {
                        vz = Parent.EntityWorld.GameRandom.Range(missileDisc.m_oVel.m_arrZ[0], missileDisc.m_oVel.m_arrZ[0]) / LSDefine.LS_FRAME_RATE;
                    }
                }

                ret.ptVel = new LSVector(vx, vy, vz);
            }
            else
            {
                ret.ptVel = LSVector.Zero;
            }

            // 施法者使用和释放者是同一方向
            if (bFaceRight) ret.ptVel.x *= -1;
            #endregion

            #region 加速度计算

            // Acceleration is divided by LS_FRAME_RATE too, and facing right flips its x just like
            // velocity.
            ret.ptAcc = LSVector.Zero;

            if (missileDisc.m_oAcc != null)
            {
                ret.ptAcc = new LSVector(missileDisc.m_oAcc.m_nX / LSDefine.LS_FRAME_RATE, missileDisc.m_oAcc.m_nY / LSDefine.LS_FRAME_RATE, missileDisc.m_oAcc.m_nZ / LSDefine.LS_FRAME_RATE);
            }
            if (bFaceRight) ret.ptAcc.x *= -1;

            #endregion

            // Every missile starts with a hit limit of 100.
            ret.cMaxHitCount = 100;


            // A curve is attached only when it has more than one keyframe; one keyframe alone is
            // ignored.
            if (missileDisc.m_oMissileCurve != null && missileDisc.m_oMissileCurve.m_oCurveKeyFrames.Count > 1)
            {
                ret.curve = new LSCurve(missileDisc.m_oMissileCurve);
            }

            return ret;
        }

       
        /// <summary>
        /// 获取道具技能对应手的信息
        /// </summary>
        /// <param name="strItemSkillType"></param>
        /// <returns>1-主手 2-副手 0-无 （null传0）</returns>
        int GetItemSkillHand(string strItemSkillType)
        {
            if (string.IsNullOrEmpty(strItemSkillType))
                strItemSkillType = "0";

            int hand = 0;

            if (null != m_dictItemSkillHand)
                m_dictItemSkillHand.TryGetValue(strItemSkillType, out hand);

            return hand;
        }


        #endregion

        /// <summary>
        /// 子弹是否击中了伤害上限
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsHitMissileDamageceiling(long id)
        {
            if (curChildMissileHurtMemList == null)
                return false;

            var missileLaunch = ((LSMissileLauncherBehavior)Parent.Behavior).MissileLaunch;
            if (missileLaunch == null)
                return false;

            //子弹群伤害上限
            for (int i= 0; i < curChildMissileHurtMemList.Count; ++i)
            {
                if(curChildMissileHurtMemList[i].id == id)
                { 
                    if (curChildMissileHurtMemList[i].nSkillDamageRate >= missileLaunch.m_nLauncherTotalDamageLimitRate)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 受子弹群限制,当前子弹发射的实际伤害比例
        /// </summary>
        /// <param name="nSkillDamageRate"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetChildMissileSkillDamageRate(int nSkillDamageRate, long id)
        {
            int realDamageRate = nSkillDamageRate;
            if (curChildMissileHurtMemList == null)
                return realDamageRate;

            var missileLaunch = ((LSMissileLauncherBehavior)Parent.Behavior).MissileLaunch;
            if (missileLaunch == null)
                return realDamageRate;

            if (missileLaunch.m_nLauncherTotalDamageLimitRate <= 0)
                return realDamageRate;

            //子弹群伤害上限
            bool isfirst = false;
            for (int i = 0; i < curChildMissileHurtMemList.Count; ++i)
            {
                if (curChildMissileHurtMemList[i].id == id)
                {
                    isfirst = true;
                    if (curChildMissileHurtMemList[i].nSkillDamageRate >= missileLaunch.m_nLauncherTotalDamageLimitRate)
                    {
                        realDamageRate = 0;
                    }
                    else if (curChildMissileHurtMemList[i].nSkillDamageRate + realDamageRate > missileLaunch.m_nLauncherTotalDamageLimitRate)
                    {
                        realDamageRate = missileLaunch.m_nLauncherTotalDamageLimitRate - curChildMissileHurtMemList[i].nSkillDamageRate;
                        if (realDamageRate <= 0)
                            realDamageRate = 0;
                    }

                    curChildMissileHurtMemList[i].nSkillDamageRate += realDamageRate;
                }
            }
            if (!isfirst)
                curChildMissileHurtMemList.Add(new sLSChildMissileHurtMember(id, nSkillDamageRate));

            return realDamageRate;
        }
        /// <summary>
        /// 清理可控制导弹
        /// </summary>
        public void ClearCtrlMissile()
        {
            for (int i = 0; i < m_CtrlMissile.Count; i++)
            {
                m_CtrlMissile[i].Destroy();
            }
            m_CtrlMissile.Clear();
        }

        /// <summary>
        /// Destroys every non-null tracked missile and empties m_allMissile; m_CtrlMissile and
        /// m_FlashToMissile still hold their references afterwards.
        /// </summary>
        public void ClearAllMissile()
        {
            if (m_allMissile != null)
            {
                for (int i = 0; i < m_allMissile.Count; i++)
                {
                    if (m_allMissile[i] != null)
                    {
                        m_allMissile[i].Destroy();
                    }
                }
                m_allMissile.Clear();
            }
        }

        /// <summary>
        /// Removes one entity from m_allMissile without destroying it; the other lists are not
        /// touched.
        /// </summary>
        public void RemoveAllMissile(LSEntity entity)
        {
            if (m_allMissile != null)
            {
                m_allMissile.Remove(entity);
            }
        }

        /// <summary>
        /// 所有子弹执行相同的技能效果控制
        /// </summary>
        public void OnSkillTriggerEvent(GameData.SkillLevelBaseData levelData, int index, string funcName)
        {
            if (m_allMissile == null || m_allMissile.Count <= 0)
                return;

            if (levelData == null || levelData.ObjFindCondition == null || levelData.ObjFindCondition.Count < index + 1)
                return;

            LSEntity member = null;
            int nTempMissileID = int.Parse(levelData.ObjFindCondition[index]);

            m_operateMissiles.Clear();
            for (int i = 0; i < m_allMissile.Count; i++)
            {
                m_operateMissiles.Add(m_allMissile[i]);
            }
            for (var i = 0; i < m_operateMissiles.Count; i++)
            {
                member = m_operateMissiles[i];
                if (member == null)
                    continue;

                if (member.TemplateID == nTempMissileID)
                {
                    GameData.EntityTplData entityTpData = EntityTpData.GetEntityTempByID(nTempMissileID);
                    
                    LSBehavior tempBehavior = null;
                    tempBehavior = member.GetComponent<LSBehavior>();
                    if (tempBehavior != null)
                        tempBehavior.OnSkillTriggerEvent(levelData, index, funcName);
                }
            }
        }

        /// <summary>
        /// Returns the earliest launched entry that is a missile, still has a flash type above 0 in
        /// its own launch data, and is not being destroyed. Entries that fail the test are not
        /// removed from the list.
        /// </summary>
        public LSEntity GetCanFlashToMissile()
        {
            if (m_FlashToMissile != null)
            {
                for (int i = 0; i < m_FlashToMissile.Count; i++)
                {
                    if(m_FlashToMissile[i] != null &&m_FlashToMissile[i].IsMissile
                        && ((LSMissileBehavior)m_FlashToMissile[i].Behavior).MissileLaunch.m_emFlashToSelfType > 0
                        && m_FlashToMissile[i].Destorying == false)
                    {
                        return m_FlashToMissile[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 动作数据中一定时机触发事件发送给子弹枪（类似炮塔）
        /// </summary>
        public void OnSkillSendEventToMissile(XplActTemplate.StructActTemplate.FrameData.Event.SendEventToMissile EventToMissile)
        {
            for (int i = 0; i < m_allMissile.Count; i++)
            {
                m_allMissile[i].Behavior.StateMain.ProcessMsg((int)GameData.LSEntityMsgID.LEMID_TRIGGERSENDEVENTTOMISSILE, EventToMissile, MsgDispatchDir.MDD_INNER_CALL_DOWN_UP);
            }
        }

        /// <summary>
        /// Returns the first target of the earliest launched missile that has any target, or null
        /// when none has one.
        /// </summary>
        public LSEntity GetMissileTarget()
        {
            for (int i =0;i< m_allMissile.Count; i++)
            {
                if (m_allMissile[i].BehaviorData.TargetList.Count > 0)
                {
                    return m_allMissile[i].BehaviorData.TargetList[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Copies state from another launcher. Each list is set to null when the source's list is
        /// null; otherwise an existing list is reused (created if missing) and its contents
        /// overwritten from the source. OnLaunchMissile is not copied. When other is not an
        /// LSMissileLauncher, the fields are skipped but the base and custom overwrite still run.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            // Returns at once when LSBase.HasOverwrite reports this instance, so neither the
            // fields nor the base state are copied again.
            if (LSBase.HasOverwrite(this))
                return;
            if (other is LSMissileLauncher)
            {
                var o = other as LSMissileLauncher;
                var dict_m_dictItemSkillHand = o.m_dictItemSkillHand;
                if (dict_m_dictItemSkillHand == null) m_dictItemSkillHand = null;
                else{
                    if (m_dictItemSkillHand == null)
                        m_dictItemSkillHand =
                            new System.Collections.Generic.Dictionary<string, System.Int32>();
                    m_dictItemSkillHand.Overwrite(dict_m_dictItemSkillHand);
                }
                var list_curChildMissileHurtMemList = o.curChildMissileHurtMemList;
                if (list_curChildMissileHurtMemList == null) curChildMissileHurtMemList = null;
                else{
                    if (curChildMissileHurtMemList == null)
                        curChildMissileHurtMemList =
                            new System.Collections.Generic.List<BattleLogic.sLSChildMissileHurtMember>();
                    curChildMissileHurtMemList.Overwrite(list_curChildMissileHurtMemList);
                }
                var list_m_CtrlMissile = o.m_CtrlMissile;
                if (list_m_CtrlMissile == null) m_CtrlMissile = null;
                else{
                    if (m_CtrlMissile == null)
                        m_CtrlMissile = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_CtrlMissile.Overwrite(list_m_CtrlMissile);
                }
                var list_m_listToRemove = o.m_listToRemove;
                if (list_m_listToRemove == null) m_listToRemove = null;
                else{
                    if (m_listToRemove == null)
                        m_listToRemove = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_listToRemove.Overwrite(list_m_listToRemove);
                }
                m_nCountTemp = o.m_nCountTemp;
                var list_m_operateMissiles = o.m_operateMissiles;
                if (list_m_operateMissiles == null) m_operateMissiles = null;
                else{
                    if (m_operateMissiles == null)
                        m_operateMissiles = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_operateMissiles.Overwrite(list_m_operateMissiles);
                }
                var list_m_allMissile = o.m_allMissile;
                if (list_m_allMissile == null) m_allMissile = null;
                else{
                    if (m_allMissile == null)
                        m_allMissile = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_allMissile.Overwrite(list_m_allMissile);
                }
                var list_m_FlashToMissile = o.m_FlashToMissile;
                if (list_m_FlashToMissile == null) m_FlashToMissile = null;
                else{
                    if (m_FlashToMissile == null)
                        m_FlashToMissile = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_FlashToMissile.Overwrite(list_m_FlashToMissile);
                }
                var list_m_LauncherSaveChildList = o.m_LauncherSaveChildList;
                if (list_m_LauncherSaveChildList == null) m_LauncherSaveChildList = null;
                else{
                    if (m_LauncherSaveChildList == null)
                        m_LauncherSaveChildList = new System.Collections.Generic.List<BattleLogic.LSEntity>();
                    m_LauncherSaveChildList.Overwrite(list_m_LauncherSaveChildList);
                }
                // The result of Overwrite is assigned back to InitPos.
                InitPos = InitPos.Overwrite(o.InitPos);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

    }
}
