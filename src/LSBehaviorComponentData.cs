/*
 * Per-entity behavior data that the battle logic reads and rolls back. It holds a dictionary of
 * states keyed by the int value of LSStateType, with lazily cached typed accessors. It also holds
 * hit-map dictionaries and be-hit acting templates taken from the entity template in ResetData,
 * many behavior flags, a ten-slot array of behavior data addressed by index, and a
 * ForbidEscapeData. Init builds the owned objects and loads the template. When the entity comes
 * back from the pool, InitOnGetFromPool clears the flags, rebuilds what recycling dropped, resets
 * the slots and loads the template again. OverrideData copies flags and nested values in place,
 * while Overwrite mirrors nearly every field, including collections.
 */
using System;
using System.Collections.Generic;
using GameData;
using static GameData.XplCommon;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
    public class  LSBehaviorComponentData :EntityComponentData
	{
        /// <summary>
        /// Signature of the callback stored in OnStuckFinished. ResetOnRecycleByPool clears that
        /// field, so a pooled entity does not keep an earlier subscriber.
        /// </summary>
        public delegate void Delegate_OnStuckFinished();

		public Delegate_OnStuckFinished OnStuckFinished;

		/// <summary>
		/// Created empty in Init. Overwrite mirrors it from the source, or sets it to null when the
		/// source's is null.
		/// </summary>
		public Dictionary<System.Type,BehaviorDataBase> BehaviorDataBaseDic;

		/// <summary>
		/// Fixed ten-slot store filled by AddBehaviorData. The index is the key that callers share;
		/// this class reads slot 1 as BehaviorData_SlowDown, slot 2 as BehaviorData_Catch and slot
		/// 8 as BehaviorData_Restricted.
		/// </summary>
		private BehaviorDataBase[] arr_BehaviorDataBase;

        #region param
        /// <summary>
        /// Holds one state per LSStateType, keyed by its int value. AddEntityState keeps the first
        /// state added for a type, and RemoveEntityState also clears the matching cached field
        /// below.
        /// </summary>
        public Dictionary<int, LSState> dictState = new Dictionary<int, LSState>();

        /// <summary>
        /// Cached lookup into dictState, filled lazily by the StateMain getter; it is cleared
        /// when RemoveEntityState takes the entry out of the dictionary.
        /// </summary>
        [IgnoreSnapshot]
        private LSState stateMain;

        /// <summary>
        /// Lazy cache of the HeroSpecial entry in dictState, like stateMain. It is left out of
        /// snapshots, and RemoveEntityState clears it.
        /// </summary>
        [IgnoreSnapshot]
        private LSState stateHeroSpecial;

        /// <summary>
        /// Lazy cache of the Entrance entry in dictState. It is left out of snapshots, and
        /// RemoveEntityState clears it.
        /// </summary>
        [IgnoreSnapshot]
        private LSState stateEntrance;

        /// <summary>
        /// Lazy cache of the BossSpecial entry in dictState. It is left out of snapshots, and
        /// RemoveEntityState clears it.
        /// </summary>
        [IgnoreSnapshot]
        private LSState stateBossSpecial;
        #endregion

        /// <summary>
        /// The five hit maps are references to the template's own dictionaries, assigned in
        /// ResetData and set to null by ResetOnRecycleByPool.
        /// </summary>
        private Dictionary<string, string> m_dictHitMapGround = null;
        private Dictionary<string, string> m_dictHitMapAir = null;
        private Dictionary<string, string> m_dictHitMapLay = null;
        private Dictionary<string, string> m_dictHitMapBounce = null;
        private Dictionary<string, string> m_dictHitMapElement = null;
        private BeHitEntityActing m_curBeHitActing = null;
        /// <summary>
        /// The lay, bounce and attract templates are looked up in ResetData under fixed keys. Each
        /// stays null when its key is missing from a freshly recycled component.
        /// </summary>
        private XplActTemplate.StructActTemplate m_layActing = null;
        private XplActTemplate.StructActTemplate m_bounceActing = null;
        private XplActTemplate.StructActTemplate m_AttractActing = null;
        private bool inLay = false;
        private bool inBounce = false;
        protected bool halt = false;
        protected bool inTrappedForHelp = false;
        protected bool bInBackLash = false;
        private bool inSleeping = false;
        protected bool forceWalk = false;
        protected bool bPerfectShrinkState = false;
        private bool enableAnimSlowDownTextKey = false;
        private int m_bSurviveTargetPid = 0;
        protected List<LSEntity> m_TargetList = new List<LSEntity>();
        private BattleEntityActing m_curActing = null;
        private bool m_bIsInExplore = false;
        public EntityTplData entityTplData;
        /// <summary>
        /// Starts at 3. Overwrite is the method here that copies it; Init and the pool methods
        /// leave it unchanged.
        /// </summary>
        public int nMaxBeDownAttackedNum  = 3;
        private int m_nCurBeDownAttackedNum = 0;
		
		private bool beHitState;

		public bool InSkillState;

		public bool enableGroundPick;

		private bool entranceFinished;

		public bool PitEnableIdle;

		public bool isSameDir;

		public bool bBackBeHit;

        public string ModelAniName; //模型骨骼名

        public bool FollowOwner; //跟随主人

        public bool IsSoliderMatrix; //士兵阵法中

        public bool EnableDeadFlashing; //死亡时流光效果

        public bool EnableSteadyEff; //永动机状态 流光效果

        public bool ImmuneSkillDamage; //免疫技能伤害

		private bool damageTargetOnly;

		public bool bHaveCameraEffect;

        public bool AttackFrameBegin; // 攻击整个帧数开始    同SkillComponent中的ConCurrent属性相关

        public bool IsAdsorb;

        public int CurExploreTime;          // 将物体击退到墙体上产生的伤害 （击退方向与墙面呈垂直状态）

		public long attackTargetBuddyId;

		public long behitAttackerId;

        public BehaviorDataState BehaviorDataState;

        public ForbidEscapeData forbidEscapeData;

        /// <summary>
        /// Returns null when the index is past the end, when the slot was never filled, or when the
        /// slot holds a type other than T. For example,
        /// GetBehaviorData&lt;BehaviorData_SlowDown&gt;(1) is null until
        /// AddBehaviorData&lt;BehaviorData_SlowDown&gt;(1) runs. A negative index throws, because
        /// only the upper bound is checked.
        /// </summary>
        public T GetBehaviorData<T>(int index) where T : BehaviorDataBase
		{
			if (index >= this.arr_BehaviorDataBase.Length)
			{
				return default(T);
			}
			return this.arr_BehaviorDataBase[index] as T;
		}

		/// <summary>
		/// Needs Init to have run first, since Init creates the array, and needs an index below 10.
		/// The new object is initialised with this component's game and Parent and replaces
		/// whatever the slot held.
		/// </summary>
		public void AddBehaviorData<T>(int index) where T : BehaviorDataBase, new()
		{
			T t = Activator.CreateInstance<T>();
			t.Init(this.game, this.Parent);
			this.arr_BehaviorDataBase[index] = t;
		}

		/// <summary>
		/// TryGetValue writes null into the cache when the key is absent, so the lookup repeats on
		/// the next read until a Main state exists. The as-cast returns null if the stored state is
		/// not an LSEntityMainState, though the cache still keeps it.
		/// </summary>
		public LSEntityMainState StateMain
		{
			get
			{
                if (stateMain == null)
                    dictState.TryGetValue((int)LSStateType.Main, out stateMain);
                return stateMain as LSEntityMainState;
            }
        }

		/// <summary>
		/// Uses the same lazy pattern as StateMain, but reads the HeroSpecial key. The result is
		/// also cast to LSEntityMainState, so a HeroSpecial state of any other type reads as null.
		/// </summary>
		public LSEntityMainState StateHeroSpecial
		{
			get
			{
                if (stateHeroSpecial == null)
                    dictState.TryGetValue((int)LSStateType.HeroSpecial, out stateHeroSpecial);
                return stateHeroSpecial as LSEntityMainState;
            }
        }

		/// <summary>
		/// Lazy lookup of the Entrance key in dictState. The result is null until an
		/// LSEntityEntranceState is added under that key.
		/// </summary>
		public LSEntityEntranceState StateEntrance
		{
			get
			{
                if (stateEntrance == null)
                    dictState.TryGetValue((int)LSStateType.Entrance, out stateEntrance);
                return stateEntrance as LSEntityEntranceState;
            }
        }

		/// <summary>
		/// Lazy lookup of the BossSpecial key in dictState. The result is null when no
		/// LSBossSpecialState is stored there.
		/// </summary>
		public LSBossSpecialState StateBossSpecial
		{
			get
			{
                if (stateBossSpecial == null)
                    dictState.TryGetValue((int)LSStateType.BossSpecial, out stateBossSpecial);
                return stateBossSpecial as LSBossSpecialState;
            }
        }

		public Dictionary<string, string> HitMapGroundDict
		{
            get
            {
                return m_dictHitMapGround;
            }
        }

		public Dictionary<string, string> HitMapAirDict
		{
			get
			{
                return m_dictHitMapAir;
            }
        }

		public Dictionary<string, string> HitMapLayDict
		{
			get
			{
                return m_dictHitMapLay;
            }
        }

		public Dictionary<string, string> HitMapBounceDict
		{
			get
			{
                return m_dictHitMapBounce;
            }
        }

		public BeHitEntityActing CurBeHitActing
		{
			get
			{
                return m_curBeHitActing;
            }
            set
            {
                m_curBeHitActing = value;
            }
        }

		public XplActTemplate.StructActTemplate LayActing
		{
			get
			{
                return m_layActing;
            }
        }

		public XplActTemplate.StructActTemplate BounceActing
		{
			get
			{
                return m_bounceActing;
            }
        }

		public XplActTemplate.StructActTemplate AttractActing
		{
			get
			{
                return m_AttractActing;
            }
        }

		public bool InLay
		{
			get
			{
                return inLay;
            }
            set
            {
                inLay = value;
            }
        }

		public bool InBounce
		{
			get
			{
                return inBounce;
            }
            set
            {
                inBounce = value;
            }
        }
        /// <summary>
        /// 是否为催眠状态
        /// </summary>
		public bool Halt
		{
			get
			{
				BehaviorData_Restricted behaviorData = this.Parent.BehaviorData.GetBehaviorData<BehaviorData_Restricted>(8);
				if (behaviorData != null && behaviorData.RestrictedTimeList[1] > 0)
				{
					return true;
				}
				return false;
			}
        }

		public bool InTrappedForHelp
		{
			get
			{
                return inTrappedForHelp;
            }
            set
            {
                inTrappedForHelp = value;
            }
        }

		public bool InBackLash
		{
			get
			{
                return bInBackLash;
            }
            set
            {
                bInBackLash = value;
            }
        }
        //判断催眠
        public bool InSleeping
		{
			get
			{
                return inSleeping;
            }
            set
            {
                inSleeping = value;
            }
        }

		public bool ForceWalk
		{
			get
			{
                return forceWalk;
            }
            set
            {
                forceWalk = value;
            }
        }

		public bool BeHitState
		{
			get
			{
                return beHitState;
            }
            set
            {
                beHitState = value;
            }
        }

		public bool PerfectShrinkState
		{
			get
			{
                return bPerfectShrinkState;
            }
            set
            {
                bPerfectShrinkState = value;
            }
        }

        public bool EnableAnimSlowDownTextKey
		{
			get
			{
                return enableAnimSlowDownTextKey;
            }
            set
            {
                enableAnimSlowDownTextKey = value;
            }
        }

		public bool EnableGroundPick
		{
			get
			{
                return enableGroundPick;
            }
            set
            {
                enableGroundPick = value;
            }
        }

		public bool EntranceFinished
		{
			get
			{
                return entranceFinished;
            }
            set
            {
                entranceFinished = value;
            }
        }

		public bool IsSameDir
		{
			get
			{
                return isSameDir;
            }
            set
            {
                isSameDir = value;
            }
        }

		public bool BBackBeHit
		{
			get
			{
                return bBackBeHit;
            }
            set
            {
                bBackBeHit = value;
            }
        }

		public bool DamageTargetOnly
		{
			get
			{
                return damageTargetOnly;
            }
            set
            {
                damageTargetOnly = value;
            }
        }

		public int SurviveTargetPid
		{
			get
			{
                return m_bSurviveTargetPid;
            }
            set
            {
                m_bSurviveTargetPid = value;
            }
        }

		public List<LSEntity> TargetList
		{
			get
			{
                return m_TargetList;
            }
        }

		public BattleEntityActing CurActing // 并发相关
		{
			get
			{
                return m_curActing;
            }
            set
            {
                m_curActing = value;
            }
        }

        public bool IsInExplore
		{
			get
			{
                return m_bIsInExplore;
            }
            set
            {
                m_bIsInExplore = value;
            }
        }

        /// <summary>
        /// True while at least one source buddy id is listed. It needs forbidEscapeData to be
        /// non-null; Init sets it, but Overwrite sets it to null when the source's is null.
        /// </summary>
        public bool ForbidEscape
        { 
            get 
            {
                return forbidEscapeData.sourceBuddyIdList.Count > 0;
            }
        }

        public int nCurBeDownAttackedNum
        {
            get
            {
                return m_nCurBeDownAttackedNum;
            }
            set
            {
                m_nCurBeDownAttackedNum = value;
            }
        }

        public bool IsContainsTarget(LSEntity entity)
		{
			return TargetList.Contains(entity);
		}

		/// <summary>
		/// Besides emptying the targets, this sets the catch data's maximum target count to 0. Slot
		/// 2 must hold a BehaviorData_Catch, because the lookup result is used without a null
		/// check.
		/// </summary>
		public void ClearTarget() 
		{
			TargetList.Clear();
			this.GetBehaviorData<BehaviorData_Catch>(2).m_nMaxTargetCount = 0;
		}

        /// <summary>
        /// base.Init runs first so that Parent and game exist before the actings are built from
        /// them. ResetData runs last because it resets forbidEscapeData, which is created just
        /// above it.
        /// </summary>
        public override void Init(LSGame game, LSEntity obj)
        {
            base.Init(game, obj);
            EnableGroundPick = false;
            EntranceFinished = false;
            PitEnableIdle = true;
            IsSoliderMatrix = false;
            EnableDeadFlashing = true;
            EnableSteadyEff = true;
            ImmuneSkillDamage = false;
            InSkillState = false;

            m_curActing = new BattleEntityActing(Parent, game);
            m_curBeHitActing = new BeHitEntityActing(Parent, game);
            BehaviorDataBaseDic = new Dictionary<Type, BehaviorDataBase>();
			this.arr_BehaviorDataBase = new BehaviorDataBase[10];
            this.BehaviorDataState = new BehaviorDataState();
            forbidEscapeData = new ForbidEscapeData();
            ResetData();
        }

        /// <summary>
        /// Restores every flag to the value a new entity has. ResetOnRecycleByPool sets the actings
        /// to null, so they are rebuilt here. Existing slot objects are reset rather than replaced,
        /// and ResetData reloads the template references that recycling dropped.
        /// </summary>
        public override void InitOnGetFromPool(object param)
		{
			inLay = false;
			inBounce = false;
			halt = false;
			inTrappedForHelp = false;
			bInBackLash = false;
			forceWalk = false;
			beHitState = false;
			bPerfectShrinkState = false;
			InSkillState = false;
			enableAnimSlowDownTextKey = false;
			EnableGroundPick = false;
			EntranceFinished = false;
			PitEnableIdle = true;
            IsSameDir = false;
            ModelAniName = null;
            FollowOwner = false;
            IsSoliderMatrix = false;
            EnableDeadFlashing = true;
            EnableSteadyEff = true;
            ImmuneSkillDamage = false;
            damageTargetOnly = false;
			m_bSurviveTargetPid = 0;
			bHaveCameraEffect = false;
            AttackFrameBegin = false;
            inSleeping = false;
            m_bIsInExplore = false;
            CurExploreTime = 0;
            if (m_curActing == null)
                m_curActing = new BattleEntityActing(Parent, game);
            if (m_curBeHitActing == null)
                m_curBeHitActing = new BeHitEntityActing(Parent, game);

            for (int i = 0; i < arr_BehaviorDataBase.Length; i++)
			{
				if (arr_BehaviorDataBase[i] != null)
				{
					this.arr_BehaviorDataBase[i].Reset();
				}
			}
            this.BehaviorDataState.Reset();

            ResetData();
		}

		/// <summary>
		/// Drops template and acting references and empties the target list. It removes the
		/// BossSpecial, HeroSpecial and Entrance states, which also pulls them out of the message
		/// pipe. The Main state stays in dictState, and flags are left for InitOnGetFromPool to
		/// clear.
		/// </summary>
		public override void ResetOnRecycleByPool()
		{
			m_curActing = null;
			entityTplData = null;
			m_dictHitMapGround = null;
			m_dictHitMapAir = null;
			m_dictHitMapLay = null;
			m_dictHitMapBounce = null;
			m_dictHitMapElement = null;
			m_curBeHitActing = null;
			m_layActing = null;
			m_bounceActing = null;
			m_AttractActing = null;
			OnStuckFinished = null;
			m_TargetList.Clear();
			m_bIsInExplore = false;
			CurExploreTime = 0;
			RemoveEntityState(LSStateType.BossSpecial);
			RemoveEntityState(LSStateType.HeroSpecial);
			RemoveEntityState(LSStateType.Entrance);
        }

        /// <summary>
        /// A second state for a type already present is ignored rather than replacing the first, so
        /// removing the old one first is the way to swap it.
        /// </summary>
        public void AddEntityState(LSStateType stateType, LSState entityState)
        {
            if (!dictState.ContainsKey((int)stateType))
                dictState.Add((int)stateType, entityState);
        }

        /// <summary>
        /// Any cached field that points at the removed object is set to null, so no accessor can
        /// return a state that is no longer in dictState. The state is also pulled out of the
        /// behavior message pipe. The method returns the removed state, or null when none was
        /// stored for the type.
        /// </summary>
        public LSState RemoveEntityState(LSStateType stateType)
        {
            if (dictState.ContainsKey((int)stateType))
            {
                LSState rmState = dictState[(int)stateType];
                dictState.Remove((int)stateType);
                if (stateMain == rmState) stateMain = null;
                if (stateHeroSpecial == rmState) stateHeroSpecial = null;
                if (stateEntrance == rmState) stateEntrance = null;
                if (stateBossSpecial == rmState) stateBossSpecial = null;
                Parent.Behavior.PullOutMsgPipe(rmState);
                return rmState;
            }
            else
                return null;
        }

		/// <summary>
		/// With TemplateID 0 it returns before anything, including the forbidEscapeData reset.
		/// Otherwise the looked-up template must exist, because it is dereferenced. Acting
		/// templates are assigned only when their key is found, so a missing key keeps the earlier
		/// value. The hit maps share the template's dictionary objects rather than copies.
		/// </summary>
		public virtual void ResetData()
		{
			if (Parent.TemplateID == 0)
			{
				return;
			}
            forbidEscapeData.Reset();

            EntityTempData entityTempData = DataLayer.Instance.entityTempData;
			this.entityTplData = entityTempData.GetEntityTempByID(Parent.TemplateID);
			if (this.entityTplData.dictBeHitActing != null)
			{
				XplActTemplate.StructActTemplate value;
				if (this.entityTplData.dictBeHitActing.TryGetValue("LayCommon", out value))
				{
					m_layActing = value;
				}

				XplActTemplate.StructActTemplate value2;
				if (this.entityTplData.dictBeHitActing.TryGetValue("BounceCommon", out value2))
				{
					m_bounceActing = value2;
				}

				XplActTemplate.StructActTemplate value3;
				if (this.entityTplData.dictBeHitActing.TryGetValue("Attract1", out value3))
				{
					m_AttractActing = value3;
				}
			}

            m_dictHitMapGround = this.entityTplData.dictGroundHitMap;
			m_dictHitMapAir = this.entityTplData.dictAirHitMap;
			m_dictHitMapLay = this.entityTplData.dictLayHitMap;
			m_dictHitMapBounce = this.entityTplData.dictBounceHitMap;
			m_dictHitMapElement = this.entityTplData.dictElementHitMap;
		}

		/// <summary>
		/// Position is not calculated while slot 1 reports slow-down, while Halt is true, or while
		/// the parent is being caught. For example, bSlowDown false, Halt false and IsBeCatching
		/// true gives false. When predict position logging is on, the reason, facing and position
		/// are also recorded.
		/// </summary>
		public bool CanCaculatePos()
		{
            bool isBrainWash = false;
            BehaviorData_SlowDown behaviorData_SlowDown = this.GetBehaviorData<BehaviorData_SlowDown>(1);
            if (null != behaviorData_SlowDown)
            {
                isBrainWash = behaviorData_SlowDown.bSlowDown;
            }
            if (isBrainWash || Halt || Parent.IsBeCatching)
            { 
                if (PredictLogManager.GetInstance().PredictPosLog)
                {
                    PredictLogManager.GetInstance().AddData(game, Parent, $"Not CaculatePos bSlowDown:{isBrainWash} Halt:{Halt} Parent.IsBeCatching:{Parent.IsBeCatching}");
                    PredictLogManager.GetInstance().AddData(game, Parent, $"FaceRight:{Parent.Transform.FaceRight}");
                    PredictLogManager.GetInstance().AddData(game, Parent, $"[pos]:{Parent.Transform.Pos.ToString()}");
                }
                return false;
            }
            return true;
		}

		/// <summary>
		/// Null or empty names give null. Otherwise dictBeHitActing is searched before
		/// dictBeHitSkillActing, so a name present in both resolves to the first. entityTplData
		/// must be set, since unlike GetActiveActing this method does not check it.
		/// </summary>
		public XplActTemplate.StructActTemplate GetBeHitActing(string strActing)
		{
			if (string.IsNullOrEmpty(strActing))
			{
				return null;
			}
			XplActTemplate.StructActTemplate result;
			if (entityTplData.dictBeHitActing != null && entityTplData.dictBeHitActing.TryGetValue(strActing, out result))
			{
				return result;
			}
			XplActTemplate.StructActTemplate result2;
			if (entityTplData.dictBeHitSkillActing != null && entityTplData.dictBeHitSkillActing.TryGetValue(strActing, out result2))
			{
				return result2;
			}
			return null;
		}

		/// <summary>
		/// Returns null when the name is empty, when no template is loaded, when the template has
		/// no acting dictionary, or when the name is not found.
		/// </summary>
		public XplActTemplate.StructActTemplate GetActiveActing(string strActing)
		{
			if (!string.IsNullOrEmpty(strActing) && this.entityTplData != null)
			{
				XplActTemplate.StructActTemplate result = null;
				if (entityTplData.dictActing != null)
                    entityTplData.dictActing.TryGetValue(strActing, out result);
				return result;
			}
			return null;
		}
        
		/// <summary>
		/// Walks the frames in order and returns the animation id of the first frame whose
		/// animation symbol matches. It returns null when none match. acting must not be null.
		/// </summary>
		public string GetActingAnimNameBySymbol(string symbolName, XplActTemplate.StructActTemplate acting)
		{
			foreach (XplActTemplate.StructActTemplate.FrameData frameData in acting.m_oFrameDatas)
			{
				if (frameData.m_oAnimationData != null)
				{
					if (frameData.m_oAnimationData.m_strSymbolName == symbolName)
					{
						return frameData.m_oAnimationData.m_strAnimationId;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// A hero template's model skill actings are searched first. For pit entities, the shared
		/// pit skill acting file is searched next. A name found in neither, or an entity that is
		/// neither a hero nor a pit, gives null.
		/// </summary>
		public XplActTemplate.StructActTemplate GetSkillActing(string strActing)
		{
			if (!string.IsNullOrEmpty(strActing))
			{
				EntityTempData entityTempData = DataLayer.Instance.entityTempData;
				HeroTplData heroTempData = entityTempData.GetheroTempData(Parent.TemplateID);
				if(heroTempData != null)
				{
                    Dictionary<string, XplActTemplate.StructActTemplate> modelSkillActDic = entityTempData.GetModelSkillActDic(heroTempData.GetModelName());
				    XplActTemplate.StructActTemplate result;
				    if (modelSkillActDic.TryGetValue(strActing, out result))
				    {
					    return result;
				    }
                }
                
                if (Parent.IsPit)
				{
					Dictionary<string, XplActTemplate.StructActTemplate> pitSkillDict = entityTempData.GetSkillActDic(XmlFile.PitSkillActingPath);
					XplActTemplate.StructActTemplate result2;
					if (pitSkillDict.TryGetValue(strActing, out result2))
					{
						return result2;
					}
				}
				
			}
			return null;
		}

		/// <summary>
		/// Copies flags and nested values into the objects this instance already owns. Collections,
		/// hit maps, template references and the target list stay as they are. Both m_curActing
		/// fields and both Main states must exist. A null source be-hit acting sets this one to
		/// null, and slots are overridden only where this side's slot is filled.
		/// </summary>
		public override void OverrideData(EntityComponentData componentData)
		{
			LSBehaviorComponentData lsbehaviorComponentData = componentData as LSBehaviorComponentData;
			this.inLay = lsbehaviorComponentData.inLay;
			this.inBounce = lsbehaviorComponentData.inBounce;
			this.halt = lsbehaviorComponentData.halt;
			this.inTrappedForHelp = lsbehaviorComponentData.inTrappedForHelp;
			this.bInBackLash = lsbehaviorComponentData.bInBackLash;
			this.forceWalk = lsbehaviorComponentData.forceWalk;
			this.beHitState = lsbehaviorComponentData.beHitState;
			this.bPerfectShrinkState = lsbehaviorComponentData.bPerfectShrinkState;
			this.InSkillState = lsbehaviorComponentData.InSkillState;
			this.enableAnimSlowDownTextKey = lsbehaviorComponentData.enableAnimSlowDownTextKey;
			this.EnableGroundPick = lsbehaviorComponentData.enableGroundPick;
			this.EntranceFinished = lsbehaviorComponentData.EntranceFinished;
			this.PitEnableIdle = lsbehaviorComponentData.PitEnableIdle;
            this.IsSameDir = lsbehaviorComponentData.IsSameDir;
            this.ModelAniName = lsbehaviorComponentData.ModelAniName;
            this.FollowOwner = lsbehaviorComponentData.FollowOwner;
            this.IsSoliderMatrix = lsbehaviorComponentData.IsSoliderMatrix;
            this.EnableDeadFlashing = lsbehaviorComponentData.EnableDeadFlashing;
            this.EnableSteadyEff = lsbehaviorComponentData.EnableSteadyEff;
            this.ImmuneSkillDamage = lsbehaviorComponentData.ImmuneSkillDamage;
            this.damageTargetOnly = lsbehaviorComponentData.damageTargetOnly;
			this.m_bSurviveTargetPid = lsbehaviorComponentData.m_bSurviveTargetPid;
			this.bHaveCameraEffect = lsbehaviorComponentData.bHaveCameraEffect;
            this.AttackFrameBegin = lsbehaviorComponentData.AttackFrameBegin;
            this.inSleeping = lsbehaviorComponentData.inSleeping;            
            this.m_bIsInExplore = lsbehaviorComponentData.m_bIsInExplore;
            this.CurExploreTime = lsbehaviorComponentData.CurExploreTime;

			this.m_curActing.OverrideData(lsbehaviorComponentData.m_curActing);
			if (lsbehaviorComponentData.m_curBeHitActing != null)
			{
				this.m_curBeHitActing.OverrideData(lsbehaviorComponentData.m_curBeHitActing);
			}
			else
			{
				this.m_curBeHitActing = null;
			}
			for (int i = 0; i < this.arr_BehaviorDataBase.Length; i++)
			{
				BehaviorDataBase behaviorDataBase = this.arr_BehaviorDataBase[i];
				if (behaviorDataBase != null)
				{
					behaviorDataBase.OverrideData(lsbehaviorComponentData.arr_BehaviorDataBase[i]);
				}
			}
			this.attackTargetBuddyId = lsbehaviorComponentData.attackTargetBuddyId;
			this.behitAttackerId = lsbehaviorComponentData.behitAttackerId;
            this.BehaviorDataState.OverrideData(lsbehaviorComponentData.BehaviorDataState);
            this.forbidEscapeData.OverrideData(lsbehaviorComponentData.forbidEscapeData);
			this.StateMain.OverrideData(lsbehaviorComponentData.StateMain);
		}

		/// <summary>
		/// Mirrors the source for snapshot rollback after the HasOverwrite guard. Each collection
		/// is set to null when the source's is null; otherwise it is created if missing and then
		/// overwritten. Template and acting-template fields take the source references directly.
		/// The four cached state fields are left untouched.
		/// </summary>
		public override void Overwrite(EntityComponentData other)
		{
			if (LSBase.HasOverwrite(this))
				return;
			if (other is LSBehaviorComponentData)
			{
				LSBehaviorComponentData lsbehaviorComponentData = other as LSBehaviorComponentData;
				if (lsbehaviorComponentData.BehaviorDataBaseDic == null)
				{
					this.BehaviorDataBaseDic = null;
				}
				else
				{
					if (this.BehaviorDataBaseDic == null)
						this.BehaviorDataBaseDic = new Dictionary<Type, BehaviorDataBase>();
					this.BehaviorDataBaseDic.Overwrite(lsbehaviorComponentData.BehaviorDataBaseDic);
				}
				if (lsbehaviorComponentData.arr_BehaviorDataBase == null)
				{
					this.arr_BehaviorDataBase = null;
				}
				else
				{
					// The array is reallocated only when it is missing or its length differs, so a
					// ten-slot array is reused across rollbacks.
					if (this.arr_BehaviorDataBase == null || this.arr_BehaviorDataBase.Length != lsbehaviorComponentData.arr_BehaviorDataBase.Length)
						this.arr_BehaviorDataBase = new BehaviorDataBase[lsbehaviorComponentData.arr_BehaviorDataBase.Length];
					this.arr_BehaviorDataBase.Overwrite(lsbehaviorComponentData.arr_BehaviorDataBase);
				}
                if (lsbehaviorComponentData.dictState == null)
                {
                    this.dictState = null;
                }
                else
                {
                    if (this.dictState == null)
                        this.dictState = new Dictionary<int, LSState>();
                    this.dictState.Overwrite(lsbehaviorComponentData.dictState);
                }
                this.entityTplData = lsbehaviorComponentData.entityTplData;
				if (lsbehaviorComponentData.m_dictHitMapGround == null)
				{
					this.m_dictHitMapGround = null;
				}
				else
				{
					if (this.m_dictHitMapGround == null)
						this.m_dictHitMapGround = new Dictionary<string, string>();
					this.m_dictHitMapGround.Overwrite(lsbehaviorComponentData.m_dictHitMapGround);
				}
				if (lsbehaviorComponentData.m_dictHitMapAir == null)
				{
					this.m_dictHitMapAir = null;
				}
				else
				{
					if (this.m_dictHitMapAir == null)
						this.m_dictHitMapAir = new Dictionary<string, string>();
					this.m_dictHitMapAir.Overwrite(lsbehaviorComponentData.m_dictHitMapAir);
				}
				if (lsbehaviorComponentData.m_dictHitMapLay == null)
				{
					this.m_dictHitMapLay = null;
				}
				else
				{
					if (this.m_dictHitMapLay == null)
						this.m_dictHitMapLay = new Dictionary<string, string>();
					this.m_dictHitMapLay.Overwrite(lsbehaviorComponentData.m_dictHitMapLay);
				}
				if (lsbehaviorComponentData.m_dictHitMapBounce == null)
				{
					this.m_dictHitMapBounce = null;
				}
				else
				{
					if (this.m_dictHitMapBounce == null)
						this.m_dictHitMapBounce = new Dictionary<string, string>();
					this.m_dictHitMapBounce.Overwrite(lsbehaviorComponentData.m_dictHitMapBounce);
				}
                if (lsbehaviorComponentData.m_dictHitMapElement == null)
                {
                    this.m_dictHitMapElement = null;
                }
                else
                {
                    if (this.m_dictHitMapElement == null)
                        this.m_dictHitMapElement = new Dictionary<string, string>();
                    this.m_dictHitMapElement.Overwrite(lsbehaviorComponentData.m_dictHitMapElement);
                }
                if (lsbehaviorComponentData.m_curBeHitActing == null)
				{
					this.m_curBeHitActing = null;
				}
				else
				{
					if (this.m_curBeHitActing == null)
						this.m_curBeHitActing = new BeHitEntityActing();
					this.m_curBeHitActing.Overwrite(lsbehaviorComponentData.m_curBeHitActing);
				}
				this.m_layActing = lsbehaviorComponentData.m_layActing;
				this.m_bounceActing = lsbehaviorComponentData.m_bounceActing;
				this.m_AttractActing = lsbehaviorComponentData.m_AttractActing;
				this.inLay = lsbehaviorComponentData.inLay;
				this.inBounce = lsbehaviorComponentData.inBounce;
				this.halt = lsbehaviorComponentData.halt;
				this.inTrappedForHelp = lsbehaviorComponentData.inTrappedForHelp;
				this.bInBackLash = lsbehaviorComponentData.bInBackLash;
				this.inSleeping = lsbehaviorComponentData.inSleeping;
				this.forceWalk = lsbehaviorComponentData.forceWalk;
				this.beHitState = lsbehaviorComponentData.beHitState;
				this.bPerfectShrinkState = lsbehaviorComponentData.bPerfectShrinkState;
				this.InSkillState = lsbehaviorComponentData.InSkillState;
				this.enableAnimSlowDownTextKey = lsbehaviorComponentData.enableAnimSlowDownTextKey;
				this.enableGroundPick = lsbehaviorComponentData.enableGroundPick;
				this.entranceFinished = lsbehaviorComponentData.entranceFinished;
				this.PitEnableIdle = lsbehaviorComponentData.PitEnableIdle;
				this.isSameDir = lsbehaviorComponentData.isSameDir;
				this.bBackBeHit = lsbehaviorComponentData.bBackBeHit;
                this.ModelAniName = lsbehaviorComponentData.ModelAniName;
                this.FollowOwner = lsbehaviorComponentData.FollowOwner;
                this.IsSoliderMatrix = lsbehaviorComponentData.IsSoliderMatrix;
                this.EnableDeadFlashing = lsbehaviorComponentData.EnableDeadFlashing;
                this.EnableSteadyEff = lsbehaviorComponentData.EnableSteadyEff;
                this.ImmuneSkillDamage = lsbehaviorComponentData.ImmuneSkillDamage;
                this.damageTargetOnly = lsbehaviorComponentData.damageTargetOnly;
				this.m_bSurviveTargetPid = lsbehaviorComponentData.m_bSurviveTargetPid;
				if (lsbehaviorComponentData.m_TargetList == null)
				{
					this.m_TargetList = null;
				}
				else
				{
					if (this.m_TargetList == null)
						this.m_TargetList = new List<LSEntity>();
					this.m_TargetList.Overwrite(lsbehaviorComponentData.m_TargetList);
				}
				if (lsbehaviorComponentData.m_curActing == null)
				{
					this.m_curActing = null;
				}
				else
				{
					if (this.m_curActing == null)
						this.m_curActing = (Activator.CreateInstance(lsbehaviorComponentData.m_curActing.GetType()) as BattleEntityActing);
					this.m_curActing.Overwrite(lsbehaviorComponentData.m_curActing);
				}
				this.bHaveCameraEffect = lsbehaviorComponentData.bHaveCameraEffect;
                this.AttackFrameBegin = lsbehaviorComponentData.AttackFrameBegin;
                this.IsAdsorb = lsbehaviorComponentData.IsAdsorb;
                this.m_bIsInExplore = lsbehaviorComponentData.m_bIsInExplore;
                this.CurExploreTime = lsbehaviorComponentData.CurExploreTime;
				this.attackTargetBuddyId = lsbehaviorComponentData.attackTargetBuddyId;
				this.behitAttackerId = lsbehaviorComponentData.behitAttackerId;
                if (lsbehaviorComponentData.BehaviorDataState == null)
                {
                    this.BehaviorDataState = null;
                }
                else
                {
                    if (this.BehaviorDataState == null)
                        this.BehaviorDataState = new BehaviorDataState();
                    this.BehaviorDataState.Overwrite(lsbehaviorComponentData.BehaviorDataState);
                }
                if (lsbehaviorComponentData.forbidEscapeData == null)
				{
					this.forbidEscapeData = null;
				}
				else
				{
					if (this.forbidEscapeData == null)
						this.forbidEscapeData = new ForbidEscapeData();
					this.forbidEscapeData.Overwrite(lsbehaviorComponentData.forbidEscapeData);
				}
                this.nMaxBeDownAttackedNum = lsbehaviorComponentData.nMaxBeDownAttackedNum;
                this.m_nCurBeDownAttackedNum = lsbehaviorComponentData.m_nCurBeDownAttackedNum;
			}
			base.Overwrite(other);
            this.Overwrite_Custom(other);
        }
    }
}
