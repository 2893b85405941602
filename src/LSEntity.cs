using System;
using System.Collections.Generic;
using AbstractVisual;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// One object of the battle world (hero, monster, missile, pit …). An entity is a bag of
    /// components built by LSEntityFactory; it routes messages to them through its message pipe,
    /// drives them every lockstep frame, and holds the entity-wide component data
    /// (EntityComponentDataArr) that the components share.
    /// </summary>
    public class LSEntity : LSBase_Entity
    {
        public const int LSEntityKind_PLAYER = (int)BattleLogic.LSEntityKind.LSEntityKind_ENTITY;
        public const int LSEntityKind_MONSTER = (int)BattleLogic.LSEntityKind.LSEntityKind_MONSTER;

        /// <summary>
        /// Kinds the AI treats specially. No factory of this battle code builds a thrown entity,
        /// so THROW lies outside LSEntityKind and no entity matches it.
        /// </summary>
        public enum KIND
        {
            THROW = 102,
        }

        #region identity

        /// <summary>Numeric LSEntityKind of this entity.</summary>
        public int Kind;
        /// <summary>Unique id of the entity in its world; snapshot caches key on it.</summary>
        public long BuddyID;
        public int TemplateID;
        /// <summary>Network id from the spawn info.</summary>
        public int PID;
        public int Camp;
        public int TeamID;
        public int SeatIndex;
        public int PosIndex;
        public long PlayerGUID;
        public string PlayerName;
        public int FashionAvatarID;
        public int DesignationID;
        public bool IsLocalPlayer;
        public bool IsAllyCamp;
        public bool IsRobot;
        /// <summary>The copy's end condition needs this entity killed.</summary>
        public bool NeedKill;
        /// <summary>This hero is the one a player currently fights with (brothers wait outside).</summary>
        public bool IsCurEntityInUse;
        /// <summary>Hero of a watcher, not of a fighter.</summary>
        public bool IsWatchEntity;
        /// <summary>
        /// Whether a push may move on (LSEntityState_PushItemMove): true unless a check-push item
        /// reports something standing in the way (LSBrokenEntityTriggerCheck).
        /// </summary>
        public bool BrokenCanMove = true;
        /// <summary>Frames the other side was predicted ahead; recorded with predict compare data.</summary>
        public int OtherPredictTime;
        public bool bPredict_Visual_Log;

        /// <summary>Spawn info the entity was built from; kept to rebuild it for a snapshot copy.</summary>
        public ObjInfo objInfo;
        public EntityGroupInfo EntityGroup;

        /// <summary>Entity that summoned or launched this one.</summary>
        public LSEntity Owner;
        /// <summary>Entity that dealt the killing blow.</summary>
        public LSEntity Killer;
        /// <summary>Summons this entity owns.</summary>
        public List<LSEntity> Lst_Summon = new List<LSEntity>();

        public bool IsCharacter { get { return Kind == (int)LSEntityKind.LSEntityKind_ENTITY; } }
        public bool IsMonster { get { return Kind == (int)LSEntityKind.LSEntityKind_MONSTER; } }
        public bool IsBrokenItem { get { return Kind == (int)LSEntityKind.LSEntityKind_BROKEN; } }
        public bool IsPit { get { return Kind == (int)LSEntityKind.LSEntityKind_PIT; } }
        public bool IsCommander { get { return Kind == (int)LSEntityKind.LSEntityKind_COMMANDER; } }
        public bool IsSummon { get { return Kind == (int)LSEntityKind.LSEntityKind_SUMMON; } }
        public bool IsJumpPoint { get { return Kind == (int)LSEntityKind.LSEntityKind_JUMPPOINT; } }
        public bool IsAura { get { return Kind == (int)LSEntityKind.LSEntityKind_AURA; } }
        public bool IsMissile { get { return Kind == (int)LSEntityKind.LSEntityKind_MISSILE; } }
        public bool IsMissileLauncher { get { return Kind == (int)LSEntityKind.LSEntityKind_MISSILE_LAUNCHER; } }
        public bool IsDropItem { get { return Kind == (int)LSEntityKind.LSEntityKind_DROPITEM; } }
        public bool IsVehicle { get { return Kind == (int)LSEntityKind.LSEntityKind_VEHICLE; } }

        /// <summary>The local player's hero that is on the field now.</summary>
        public bool IsCurMyFightHero()
        {
            return IsLocalPlayer && IsCurEntityInUse;
        }

        public string GetBuddyName()
        {
            return string.IsNullOrEmpty(PlayerName) ? TemplateID.ToString() : PlayerName;
        }

        /// <summary>True while one of this entity's summons is still alive.</summary>
        public bool HasSummon()
        {
            for (int i = 0; i < Lst_Summon.Count; i++)
            {
                LSEntity summon = Lst_Summon[i];
                if (summon != null && !summon.Destorying && summon.Attribute != null && summon.Attribute.IsAlive)
                    return true;
            }
            return false;
        }

        #endregion

        #region state flags

        /// <summary>A disabled entity is skipped by Update (a brother waiting off the field).</summary>
        public bool Enable = true;
        /// <summary>Set by Destroy; the entity manager removes and recycles the entity after its update.</summary>
        public bool Destorying;
        /// <summary>This entity drives the visual components (false for a logic entity that has a mirror).</summary>
        public bool bVisual = true;

        private int m_nBoxingIndex;
        private bool m_bBoxingThrow;
        private bool m_bBoxingThrowNeedClear;

        public void SetBoxingIndex(int index) { m_nBoxingIndex = index; }
        public int GetBoxingIndex() { return m_nBoxingIndex; }
        public void SetBoxingThrow(bool bThrow) { m_bBoxingThrow = bThrow; }
        public bool GetIsBoxingThrow() { return m_bBoxingThrow; }
        public void SetBoxingThrowNeedClear(bool bNeedClear) { m_bBoxingThrowNeedClear = bNeedClear; }
        public bool GetIsBoxingThrowNeedClear() { return m_bBoxingThrowNeedClear; }

        #endregion

        #region prediction

        /// <summary>Copy of this entity living in the prediction world (built by CreatePredictEntity).</summary>
        public LSEntity MirrorEntity;
        public LSEntity PredictEntity { get { return MirrorEntity; } }
        /// <summary>Preview copy of a player's hero, if the client made one.</summary>
        public LSEntity Preview;

        /// <summary>The entity lives in the prediction world of a game that predicts.</summary>
        public bool IsPrediction()
        {
            return game != null && game.IsOpenPredict() && EntityWorld != null && EntityWorld.IsPredictWorld();
        }

        /// <summary>A logic entity whose visuals are driven by its prediction mirror.</summary>
        public bool IsInPredictControl()
        {
            return MirrorEntity != null;
        }

        #endregion

        #region components

        /// <summary>Components in the order they were added; they update in this order.</summary>
        private List<LSComponent> m_listComponent = new List<LSComponent>();
        /// <summary>Components by the type(s) they were added as.</summary>
        private Dictionary<Type, LSComponent> m_dicComponent = new Dictionary<Type, LSComponent>();
        /// <summary>Set on recycle; the next AddComponent reinitialises the entity's own data.</summary>
        private bool m_bFromPool;

        /// <summary>Shared component data, indexed by ComponentDataType.</summary>
        public EntityComponentData[] EntityComponentDataArr = new EntityComponentData[(int)ComponentDataType.Count];

        public LSSkillLogicSystem SkillLogic;
        public LSSkillAbilitySystem SkillAbilitySystem;

        public LSEntity()
        {
        }

        public LSEntity(LSEntityWorld entityWorld) : base(entityWorld)
        {
            InitEntityComponentData();
        }

        /// <summary>
        /// The data the entity owns itself (transform, buffs, battle conditions); the behaviour
        /// and skill data are added by LSBehavior and LSSkill.
        /// </summary>
        private void InitEntityComponentData()
        {
            SetEntityComponentData(ComponentDataType.LSTransformData, new LSTransformData());
            SetEntityComponentData(ComponentDataType.LSBuffComponent, new LSBuffsComponentData());
            SetEntityComponentData(ComponentDataType.LSConditionActionComponent, new LSBattleConditionComponentData());
        }

        private void SetEntityComponentData(ComponentDataType type, EntityComponentData data)
        {
            data.Init(game, this);
            data.EntityWorld = EntityWorld;
            EntityComponentDataArr[(int)type] = data;
        }

        public T GetEntityComponentData<T>(ComponentDataType type) where T : EntityComponentData
        {
            return EntityComponentDataArr[(int)type] as T;
        }

        public LSBehaviorComponentData BehaviorData
        {
            get { return GetEntityComponentData<LSBehaviorComponentData>(ComponentDataType.LSBehaviorComponentData); }
        }

        public LSBuffsComponentData BuffsCompData
        {
            get { return GetEntityComponentData<LSBuffsComponentData>(ComponentDataType.LSBuffComponent); }
        }

        public T GetSkillAbilityData<T>() where T : LSSkillAbilityData
        {
            LSSkillAbilityComponent comp = GetEntityComponentData<LSSkillAbilityComponent>(ComponentDataType.LSSkillAbilityComponent);
            return comp == null ? null : comp.GetSkillAbilityData<T>();
        }

        /// <summary>Adds a component registered under its own type (see AddComponent&lt;T, TBase&gt;).</summary>
        public T AddComponent<T>(params object[] args) where T : LSComponent, new()
        {
            return AddComponent<T, T>(args);
        }

        /// <summary>
        /// Adds a T registered under both T and TBase, then Init(game, param) runs with the single
        /// argument (or the argument array when there are several). A pooled entity that already
        /// has a T under TBase keeps it and only runs InitOnGetFromPool(param).
        /// </summary>
        public T AddComponent<T, TBase>(params object[] args) where T : TBase, new() where TBase : LSComponent
        {
            object param = args == null || args.Length == 0 ? null : (args.Length == 1 ? args[0] : args);
            if (m_bFromPool)
            {
                m_bFromPool = false;
                InitOnGetFromPool(param);
            }

            LSComponent old;
            if (m_dicComponent.TryGetValue(typeof(TBase), out old))
            {
                if (old is T)
                {
                    m_dicComponent[typeof(T)] = old;
                    old.InitOnGetFromPool(param);
                    return (T)old;
                }
                RemoveComponent(old);
            }

            // The client's class factory may build its own kind of T (a visual component).
            T comp = AbstractVisual.LSClassFactory.Instance.CreateComponent<T>();
            comp.Parent = this;
            comp.EntityWorld = EntityWorld;
            m_listComponent.Add(comp);
            m_dicComponent[typeof(TBase)] = comp;
            m_dicComponent[typeof(T)] = comp;
            PlugInMsgPipe(comp);
            comp.Init(game, param);
            return comp;
        }

        public T GetComponent<T>() where T : LSComponent
        {
            LSComponent comp;
            if (m_dicComponent.TryGetValue(typeof(T), out comp))
                return comp as T;
            return null;
        }

        public void RemoveComponent<T>() where T : LSComponent
        {
            LSComponent comp = GetComponent<T>();
            if (comp != null)
                RemoveComponent(comp);
        }

        private void RemoveComponent(LSComponent comp)
        {
            comp.Destroy();
            PullOutMsgPipe(comp);
            m_listComponent.Remove(comp);
            List<Type> keys = new List<Type>();
            foreach (var pair in m_dicComponent)
            {
                if (pair.Value == comp)
                    keys.Add(pair.Key);
            }
            for (int i = 0; i < keys.Count; i++)
                m_dicComponent.Remove(keys[i]);
        }

        /// <summary>Destroys and drops every component (the entity is left empty).</summary>
        public void RemoveAllComp()
        {
            for (int i = m_listComponent.Count - 1; i >= 0; i--)
            {
                m_listComponent[i].Destroy();
                PullOutMsgPipe(m_listComponent[i]);
            }
            m_listComponent.Clear();
            m_dicComponent.Clear();
        }

        private void SetComponent<T>(T comp) where T : LSComponent
        {
            if (comp != null)
                m_dicComponent[typeof(T)] = comp;
            else
                m_dicComponent.Remove(typeof(T));
        }

        #endregion

        #region component accessors

        public LSTransform Transform { get { return GetComponent<LSTransform>(); } }
        public LSAttribute Attribute { get { return GetComponent<LSAttribute>(); } set { SetComponent(value); } }
        public LSVisual Visual { get { return GetComponent<LSVisual>(); } set { SetComponent(value); } }
        public LSModel Model { get { return GetComponent<LSModel>(); } set { SetComponent(value); } }
        public LSSkill LsSkill { get { return GetComponent<LSSkill>(); } set { SetComponent(value); } }
        public LSCommandHandler CommandHandler { get { return GetComponent<LSCommandHandler>(); } set { SetComponent(value); } }
        public LSBehaviorDirector Director { get { return GetComponent<LSBehaviorDirector>(); } set { SetComponent(value); } }
        public LSPassiveSkillComp PassiveSkillComp { get { return GetComponent<LSPassiveSkillComp>(); } set { SetComponent(value); } }
        public LSAwakeTri AwakeTri { get { return GetComponent<LSAwakeTri>(); } set { SetComponent(value); } }
        public LSDeadTri DeadTri { get { return GetComponent<LSDeadTri>(); } set { SetComponent(value); } }

        public LSBehavior Behavior { get { return GetComponent<LSBehavior>(); } }
        public LSAISystem AISystem { get { return GetComponent<LSAISystem>(); } }
        public LSBuffSystem BuffSystem { get { return GetComponent<LSBuffSystem>(); } }
        public LSGodComp GodComp { get { return GetComponent<LSGodComp>(); } }
        public LSCountProtectComp CountProtectComp { get { return GetComponent<LSCountProtectComp>(); } }
        public LSSteadyComp SteadyComp { get { return GetComponent<LSSteadyComp>(); } }
        public LSSteadyShieldComp SteadyShieldComp { get { return GetComponent<LSSteadyShieldComp>(); } }
        public LSFiveEleShieldComp FiveSteadyComp { get { return GetComponent<LSFiveEleShieldComp>(); } }
        public LSGravityComp GravityComp { get { return GetComponent<LSGravityComp>(); } }
        public LSMulDamageComp MulDamageComp { get { return GetComponent<LSMulDamageComp>(); } }
        public LSSwitchBrother SwitchBrother { get { return GetComponent<LSSwitchBrother>(); } }
        public LSMissileLauncher MissileLauncher { get { return GetComponent<LSMissileLauncher>(); } }
        public LSPlayerAutoFightComp PlayerAutoFightComp { get { return GetComponent<LSPlayerAutoFightComp>(); } }
        public LSTeamReviveComp TeamReviveComp { get { return GetComponent<LSTeamReviveComp>(); } }
        public LSPlayerReviveComp PlayerReviveComp { get { return GetComponent<LSPlayerReviveComp>(); } }
        public LSPushComponent PushComponent { get { return GetComponent<LSPushComponent>(); } }
        public LSComboCollectEnergyComp CollectEnergyComp { get { return GetComponent<LSComboCollectEnergyComp>(); } }
        public LSBehaviorTree AIBehaviorTree { get { return GetComponent<LSBehaviorTree>(); } }
        public LSCommandLostComp CommandLostComp { get { return GetComponent<LSCommandLostComp>(); } }
        public LSMobaUpgradeAttr MobaUpgradeAttr { get { return GetComponent<LSMobaUpgradeAttr>(); } }
        public LSEntityScaleComp EntityScaleComp { get { return GetComponent<LSEntityScaleComp>(); } }
        public LSPlayerOperationLimitComp OperationLimitComp { get { return GetComponent<LSPlayerOperationLimitComp>(); } }
        public LSUseItemComp UseItemComp { get { return GetComponent<LSUseItemComp>(); } }
        public LSTalen Talen { get { return GetComponent<LSTalen>(); } }
        public LSImmuneSkillList ImmuneSkillList { get { return GetComponent<LSImmuneSkillList>(); } }
        public LSCollisionEntityHurtList EntityHurtList { get { return GetComponent<LSCollisionEntityHurtList>(); } }
        public LSVehiclComponent VehicleComponent { get { return GetComponent<LSVehiclComponent>(); } }
        public LSSummonComp SummonComp { get { return GetComponent<LSSummonComp>(); } }
        public LSPredictHandler PredictHandler { get { return GetComponent<LSPredictHandler>(); } }
        public LSEntityTriggerComp EntityTriggerComp { get { return GetComponent<LSEntityTriggerComp>(); } }
        public LSChangeSkill ChangeSkillComp { get { return GetComponent<LSChangeSkill>(); } }
        public LSBlackDataComp BlackDataComp { get { return GetComponent<LSBlackDataComp>(); } }

        public LSHudComp HudComp { get { return GetComponent<LSHudComp>(); } }
        public LSAudio Audio { get { return GetComponent<LSAudio>(); } }
        public LSAvatar Avatar { get { return GetComponent<LSAvatar>(); } }
        public LSEffectVisual EffectVisual { get { return GetComponent<LSEffectVisual>(); } }
        public LSGhostingComp GhostingComp { get { return GetComponent<LSGhostingComp>(); } }
        public LSEntityColorTwinkle ColorTwinkle { get { return GetComponent<LSEntityColorTwinkle>(); } }
        public LSShadowComp ShadowComp { get { return GetComponent<LSShadowComp>(); } }
        public LSWarnEffComp WarnEffComp { get { return GetComponent<LSWarnEffComp>(); } }
        public LSPreload Preload { get { return GetComponent<LSPreload>(); } }
        public LSPickUpGodWeapon LSPickUpGodWeapon { get { return GetComponent<LSPickUpGodWeapon>(); } }

        public bool IsBeCatching
        {
            get { return CatchData != null && CatchData.IsBeCatching; }
            set { if (CatchData != null) CatchData.IsBeCatching = value; }
        }

        public bool IsCatchBegin
        {
            get { return CatchData != null && CatchData.IsCatchBegin; }
            set { if (CatchData != null) CatchData.IsCatchBegin = value; }
        }

        public bool IsCanCatch
        {
            get { return CatchData != null && CatchData.IsCanCatch; }
            set { if (CatchData != null) CatchData.IsCanCatch = value; }
        }

        /// <summary>Grab state (behaviour data).</summary>
        private BehaviorData_Catch CatchData
        {
            get { return BehaviorData == null ? null : BehaviorData.GetBehaviorData<BehaviorData_Catch>(BehaviorDataType.Catch); }
        }

        #endregion

        #region lifetime

        /// <summary>Moves the entity, its components and its data into another world.</summary>
        public void SetEntityWorld(LSEntityWorld entityWorld)
        {
            EntityWorld = entityWorld;
            if (entityWorld != null)
                game = entityWorld.game;
            for (int i = 0; i < m_listComponent.Count; i++)
                m_listComponent[i].EntityWorld = entityWorld;
            for (int i = 0; i < EntityComponentDataArr.Length; i++)
            {
                if (EntityComponentDataArr[i] != null)
                    EntityComponentDataArr[i].EntityWorld = entityWorld;
            }
            if (SkillLogic != null) SkillLogic.EntityWorld = entityWorld;
            if (SkillAbilitySystem != null) SkillAbilitySystem.EntityWorld = entityWorld;
        }

        /// <summary>Runs after every component is attached, in the order they were added.</summary>
        public void PostInit()
        {
            for (int i = 0; i < m_listComponent.Count; i++)
                m_listComponent[i].PostInit();
        }

        /// <summary>The entity enters its world: each component shows itself / registers.</summary>
        public void AttachToWorld()
        {
            for (int i = 0; i < m_listComponent.Count; i++)
            {
                LSComponent comp = m_listComponent[i];
                if (!comp.IsVisualComponent || bVisual)
                    comp.AttachToWorld();
            }
        }

        public void DetachFromWorld()
        {
            for (int i = m_listComponent.Count - 1; i >= 0; i--)
            {
                LSComponent comp = m_listComponent[i];
                if (!comp.IsVisualComponent || bVisual)
                    comp.DetachFromWorld();
            }
        }

        /// <summary>
        /// One lockstep frame: every component updates in the order it was added, then every
        /// component's LateUpdate runs. Visual components run only on the entity that drives visuals.
        /// </summary>
        public void Update()
        {
            if (!Enable || Destorying)
                return;
            for (int i = 0; i < m_listComponent.Count; i++)
            {
                LSComponent comp = m_listComponent[i];
                if (!comp.IsVisualComponent || bVisual)
                    comp.Update();
            }
            for (int i = 0; i < m_listComponent.Count; i++)
            {
                LSComponent comp = m_listComponent[i];
                if (!comp.IsVisualComponent || bVisual)
                    comp.LateUpdate();
            }
        }

        /// <summary>Puts the hero back in shape after a revive.</summary>
        public void Reset()
        {
            if (Behavior != null) Behavior.Reset();
            if (AISystem != null) AISystem.Reset();
            if (CountProtectComp != null) CountProtectComp.Reset();
        }

        public void SetRender(bool bRender)
        {
            if (Avatar != null) Avatar.SetRender(bRender);
            if (ShadowComp != null) ShadowComp.SetRender(bRender);
            if (HudComp != null) HudComp.SetRender(bRender);
        }

        public void SetZRenderQ(int renderQueue)
        {
            if (Visual != null) Visual.SetZRenderQ(renderQueue);
            if (ShadowComp != null) ShadowComp.SetZRenderQ(renderQueue);
        }

        /// <summary>Marks the entity for removal; its manager recycles it after this frame's update.</summary>
        public override void Destroy()
        {
            Destorying = true;
        }

        /// <summary>Reuse after a recycle: the entity's own data is reset before the factory adds components again.</summary>
        private void InitOnGetFromPool(object param)
        {
            Enable = true;
            Destorying = false;
            for (int i = 0; i < EntityComponentDataArr.Length; i++)
            {
                if (i != (int)ComponentDataType.LSTransformData && OwnsData(i) && EntityComponentDataArr[i] != null)
                    EntityComponentDataArr[i].InitOnGetFromPool(param);
            }
        }

        /// <summary>Clears the entity before it goes back to the pool; its components stay for reuse.</summary>
        public void ResetOnRecycleByPool()
        {
            for (int i = 0; i < m_listComponent.Count; i++)
                m_listComponent[i].ResetOnRecycleByPool();
            for (int i = 0; i < EntityComponentDataArr.Length; i++)
            {
                if (OwnsData(i) && EntityComponentDataArr[i] != null)
                    EntityComponentDataArr[i].ResetOnRecycleByPool();
            }
            // A pooled entity stands for no one: what still holds it (a launcher's missile list, a
            // released hit entry) is skipped by a rollback, as SnapshotHelper skips BuddyID 0.
            BuddyID = 0;
            objInfo = null;
            EntityGroup = null;
            Owner = null;
            Killer = null;
            MirrorEntity = null;
            Preview = null;
            Lst_Summon.Clear();
            IsCurEntityInUse = false;
            IsLocalPlayer = false;
            IsAllyCamp = false;
            IsRobot = false;
            NeedKill = false;
            BrokenCanMove = true;
            bVisual = true;
            m_nBoxingIndex = 0;
            m_bBoxingThrow = false;
            m_bBoxingThrowNeedClear = false;
            m_bFromPool = true;
        }

        /// <summary>Data slots the entity creates itself; the others belong to a component.</summary>
        private static bool OwnsData(int index)
        {
            return index == (int)ComponentDataType.LSTransformData
                || index == (int)ComponentDataType.LSBuffComponent
                || index == (int)ComponentDataType.LSConditionActionComponent;
        }

        #endregion
            #region snapshot

        /// <summary>
        /// Copies the state of another entity (the logic entity) into this one (its copy in the
        /// prediction world). Identity and flags are copied, entity references are mapped through
        /// SnapshotHelper, and every logic component and component data is overwritten from the
        /// one of the same type; visual components and the world binding stay this entity's own.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if (HasOverwrite(this)) return;
            LSEntity target = other as LSEntity;
            if (target != null)
            {
                Kind = target.Kind;
                BuddyID = target.BuddyID;
                TemplateID = target.TemplateID;
                PID = target.PID;
                Camp = target.Camp;
                TeamID = target.TeamID;
                SeatIndex = target.SeatIndex;
                PosIndex = target.PosIndex;
                PlayerGUID = target.PlayerGUID;
                PlayerName = target.PlayerName;
                FashionAvatarID = target.FashionAvatarID;
                DesignationID = target.DesignationID;
                IsLocalPlayer = target.IsLocalPlayer;
                IsAllyCamp = target.IsAllyCamp;
                IsRobot = target.IsRobot;
                NeedKill = target.NeedKill;
                IsCurEntityInUse = target.IsCurEntityInUse;
                IsWatchEntity = target.IsWatchEntity;
                BrokenCanMove = target.BrokenCanMove;
                OtherPredictTime = target.OtherPredictTime;
                Enable = target.Enable;
                Destorying = target.Destorying;
                m_nBoxingIndex = target.m_nBoxingIndex;
                m_bBoxingThrow = target.m_bBoxingThrow;
                m_bBoxingThrowNeedClear = target.m_bBoxingThrowNeedClear;
                objInfo = target.objInfo;
                EntityGroup = target.EntityGroup;

                Owner = SnapshotHelper.Overwrite_LSEntity(Owner, target.Owner);
                Killer = SnapshotHelper.Overwrite_LSEntity(Killer, target.Killer);
                if (Lst_Summon == null) Lst_Summon = new List<LSEntity>();
                if (target.Lst_Summon == null) Lst_Summon.Clear();
                else Lst_Summon.Overwrite(target.Lst_Summon);

                if (game == null) game = target.game;
                OverwriteComponentData(target);
                OverwriteComponents(target);
                if (SkillLogic != null && target.SkillLogic != null) SkillLogic.Overwrite(target.SkillLogic);
                if (SkillAbilitySystem != null && target.SkillAbilitySystem != null) SkillAbilitySystem.Overwrite(target.SkillAbilitySystem);
            }
            base.Overwrite(other);
        }

        private void OverwriteComponentData(LSEntity target)
        {
            for (int i = 0; i < EntityComponentDataArr.Length; i++)
            {
                EntityComponentData src = target.EntityComponentDataArr[i];
                if (src == null)
                {
                    EntityComponentDataArr[i] = null;
                    continue;
                }
                EntityComponentData dst = EntityComponentDataArr[i];
                if (dst == null || dst.GetType() != src.GetType())
                {
                    dst = (EntityComponentData)Activator.CreateInstance(src.GetType());
                    dst.Init(game, this);
                    EntityComponentDataArr[i] = dst;
                }
                dst.EntityWorld = EntityWorld;
                dst.Overwrite(src);
            }
        }

        private void OverwriteComponents(LSEntity target)
        {
            for (int i = 0; i < target.m_listComponent.Count; i++)
            {
                LSComponent src = target.m_listComponent[i];
                if (IsSnapshotIgnored(src))
                    continue;
                LSComponent dst;
                if (!m_dicComponent.TryGetValue(src.GetType(), out dst))
                {
                    // A component the copy was built without: add an empty one to take the state.
                    dst = (LSComponent)Activator.CreateInstance(src.GetType());
                    dst.Parent = this;
                    dst.EntityWorld = EntityWorld;
                    m_listComponent.Add(dst);
                    foreach (var pair in target.m_dicComponent)
                    {
                        if (pair.Value == src)
                            m_dicComponent[pair.Key] = dst;
                    }
                    PlugInMsgPipe(dst);
                }
                dst.Overwrite(src);
            }
        }

        /// <summary>Visual components and the other types snapshots leave out (SnapshotHelper.IgnoreTypes).</summary>
        private static bool IsSnapshotIgnored(LSComponent comp)
        {
            if (comp.IsVisualComponent)
                return true;
            Type type = comp.GetType();
            for (int i = 0; i < SnapshotHelper.IgnoreTypes.Count; i++)
            {
                if (SnapshotHelper.IgnoreTypes[i].IsAssignableFrom(type))
                    return true;
            }
            return false;
        }

        public override void VerifyOverwrite(string path, LSBase_Entity other)
        {
            LSEntity target = other as LSEntity;
            if (target != null)
            {
                VerifyValue(path, "Kind", Kind, target.Kind);
                VerifyValue(path, "BuddyID", BuddyID, target.BuddyID);
                VerifyValue(path, "TemplateID", TemplateID, target.TemplateID);
                VerifyValue(path, "PID", PID, target.PID);
                VerifyValue(path, "Camp", Camp, target.Camp);
                VerifyValue(path, "TeamID", TeamID, target.TeamID);
                VerifyValue(path, "SeatIndex", SeatIndex, target.SeatIndex);
                VerifyValue(path, "PosIndex", PosIndex, target.PosIndex);
                VerifyValue(path, "PlayerGUID", PlayerGUID, target.PlayerGUID);
                VerifyValue(path, "PlayerName", PlayerName, target.PlayerName);
                VerifyValue(path, "IsLocalPlayer", IsLocalPlayer, target.IsLocalPlayer);
                VerifyValue(path, "IsCurEntityInUse", IsCurEntityInUse, target.IsCurEntityInUse);
                VerifyValue(path, "Enable", Enable, target.Enable);
                VerifyValue(path, "Destorying", Destorying, target.Destorying);
                VerifyValue(path, "m_nBoxingIndex", m_nBoxingIndex, target.m_nBoxingIndex);
                VerifyValue(path, "m_bBoxingThrow", m_bBoxingThrow, target.m_bBoxingThrow);
                VerifyValue(path, "m_bBoxingThrowNeedClear", m_bBoxingThrowNeedClear, target.m_bBoxingThrowNeedClear);
                SnapshotHelper.VerifyOverwrite_LSEntity(path + "-Owner", Owner, target.Owner);
                SnapshotHelper.VerifyOverwrite_LSEntity(path + "-Killer", Killer, target.Killer);
                if (Lst_Summon != null && target.Lst_Summon != null)
                    Lst_Summon.VerifyOverwrite(path + "-Lst_Summon", target.Lst_Summon);

                for (int i = 0; i < EntityComponentDataArr.Length; i++)
                {
                    EntityComponentData mine = EntityComponentDataArr[i];
                    EntityComponentData theirs = target.EntityComponentDataArr[i];
                    if (mine == null || theirs == null)
                    {
                        if (mine != theirs)
                            OverwriteManager.PushErrorOverwrite(string.Format("{0}-EntityComponentDataArr[{1}]", path, i), mine == null ? "null" : "not null", theirs == null ? "null" : "not null");
                        continue;
                    }
                    mine.VerifyOverwrite(string.Format("{0}-{1}", path, mine.GetType().Name), theirs);
                }

                for (int i = 0; i < m_listComponent.Count; i++)
                {
                    LSComponent mine = m_listComponent[i];
                    if (IsSnapshotIgnored(mine))
                        continue;
                    LSComponent theirs;
                    if (!target.m_dicComponent.TryGetValue(mine.GetType(), out theirs))
                    {
                        OverwriteManager.PushErrorOverwrite(string.Format("{0}-{1}", path, mine.GetType().Name), "not null", "null");
                        continue;
                    }
                    mine.VerifyOverwrite(string.Format("{0}-{1}", path, mine.GetType().Name), theirs);
                }
            }
            base.VerifyOverwrite(path, other);
        }

        private static void VerifyValue<T>(string path, string name, T value, T other)
        {
            if (!EqualityComparer<T>.Default.Equals(value, other))
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-{1}", path, name), value == null ? "null" : value.ToString(), other == null ? "null" : other.ToString());
        }

        #endregion
    }
}
