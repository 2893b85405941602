/*
 * Keeps one battle entity's attributes for the lockstep logic and turns them into combat numbers,
 * HP, energy and rage. Template loaders fill m_basisAttr, which ResetData registers as layer 0 of
 * subAttr next to buff and other layers; RefreshAttr sums the layers into final and runs
 * RefreshFinal to derive attack, defence, max HP, speeds and rates. All reads go through final,
 * and SetAttr writes there and fires per-id refresh handlers. DoAttackHurt passes damage through
 * the shield factors into role_hp, broadcasts HP messages and runs the death path, while the
 * energy and rage helpers clamp and broadcast team values.
 */
namespace BattleLogic
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using DeepCopy;
	using protocol;
	using GameData;
	using Tableload;

	//通杀的属性类(旧版属性系统) ls_ehpfix
	[Snapshot]
	public class LSAttribute : LSLogicComponent 
	{
		/// <summary>
		/// Parameterless callback kept per attribute id in m_dictAttributeRefresh; SetAttr calls it
		/// through AttributeRefreshEvent right after the new value lands in final, so a handler
		/// always reads the updated value.
		/// </summary>
		public delegate void AttributeRefresh();
		/// <summary>
		/// Left out of snapshots and not copied by Overwrite; Init builds it and Register fills it,
		/// so the handlers stay bound to this instance.
		/// </summary>
		[IgnoreSnapshot]
		private Dictionary<int, AttributeRefresh> m_dictAttributeRefresh = null;

		/// <summary>
		/// Raised at the end of DoAttackHurtNormal with this entity's BuddyID and the attacker's
		/// BuddyID, or 0 when no attacker is given; it fires even when the hit was lethal.
		/// ClearData sets all three delegates to null on recycle.
		/// </summary>
		public LSDelegate<long, long> OnEntityHurt = null;
		/// <summary>
		/// Raised once from the death path of DoAttackHurtNormal, after the flag is set to Dead and
		/// Behavior.DoDead has run.
		/// </summary>
		public LSDelegate OnEntityDead = null;
		/// <summary>
		/// Raised from OverwriteFinalShieldValue with a shield key and the value first recorded for
		/// that key in shieldSaved, when a hit uses the shield up.
		/// </summary>
		public LSDelegate<int, int> OnShieldDisappear = null;

		//团队附加属性(定点浮动界面 技能buff里的蓝量回复血量回复会加在这里)
		public LSTeamAttr teamAttr = null;
		//原始战力(机器人战力)
		public int fightScore	= 0;
		//英雄战力
		public int heroFightScore = 0;
		//主动技技能类型
		public eSkillClass SkillClass;

		private eFightType fightType;

		/// <summary>
		/// Ratio per magic item id, filled by InitMagicItemRatio from the BuddyJh entry of this
		/// entity's template; GetMagicRatioByItemId falls back to LS_TEN_THOUSAND_RATE for ids
		/// missing here.
		/// </summary>
		private Dictionary<int, int> dictMagicItemDamageRatio = new Dictionary<int, int>();

		//附属性列表
		private Dictionary<int, AttrDict> subAttr = new Dictionary<int, AttrDict>();
		//基础属性列表
		private AttrDict m_basisAttr = new AttrDict();
		//最终属性,具体参考RefreshAttr()
		public AttrDict final = new AttrDict();

		/// <summary>
		/// Set by SetKillSelf and read by GetKillSelf; neither ResetData nor ClearData sets it back
		/// to false, so a pooled instance keeps it unless Overwrite copies another value in.
		/// </summary>
		private bool m_bIsKillSelf = false;
		//附加属性列表
		private int additional_hp = 0;
		/// <summary>
		/// additional_def is added to defence in FreshFangyu after the ratio step and before the
		/// per-mille multiplier; additional_hp and additional_normal_attack play the same role in
		/// FreshMaxLife and FreshGongji.
		/// </summary>
		private int additional_def = 0;
		private int additional_normal_attack = 0;
		private int additional_skill_attack = 0;
		private int additional_skill_def = 0;
		//1000放大
		private int additional_hp_ratio = 1000;
		/// <summary>
		/// The per-mille multipliers are applied last in their formulas: 1000 keeps the value, 1500
		/// raises it by half. InitFromHeroSeed turns zero or negative seed values into 1000, and
		/// DoTeamMonsterAddAttr adds group bonuses on top.
		/// </summary>
		private int additional_def_ratio = 1000;
		private int additional_attack_ratio = 1000; 
		/// <summary>
		/// Per-mille share of max HP that InitBaseAttrFromHeroSeedTempID uses as starting HP,
		/// capped at max; only negative seed values become 1000, so a seed of 0 gives 0 starting
		/// HP.
		/// </summary>
		private int additional_cur_hp_ratio = 1000;
		//所有主动技技能伤害lv加成
		private int additonal_skillhurtLv_ratio = 1000;

		/// <summary>
		/// Ten-thousand-based multipliers for dealing and taking damage; ResetData and
		/// InitRatioParam start both at LS_TEN_THOUSAND_RATE, and InitRatioParam may then replace
		/// them with table values chosen from the fight-score ratio.
		/// </summary>
		public int attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
		public int beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;

		/// <summary>
		/// Defaults restored by ResetData; FreshMoveSpeed overwrites only x and z from the speed
		/// attributes, so y keeps whatever value it had.
		/// </summary>
		private LSVector runSpeed = new LSVector (200, 0, 100);
		private LSVector walkSpeed = new LSVector (100, 0, 50);

		/// <summary>
		/// Drives IsAlive, IsDead and IsRealyDead; DoAttackHurtNormal sets it to Dead before
		/// Behavior.DoDead runs, and ResetData sets it back to Alive.
		/// </summary>
		protected eDeathORAlive deathORAliveFlag = eDeathORAlive.Alive;
		/// <summary>
		/// Counted up by CheckActiveTime once per Update while the entity is in use and the match
		/// timer is running; ResetData sets it back to 0.
		/// </summary>
		public int activeTime = 0;
		private bool bCanRevive = false;
		//	技能死亡后等待时间,任意输入
		public int WaitingReviveStateTime = 0;
		//	   神力效果ID,为空则返回无效果
		public string strBerserkEffectID = null;
		//	   神力效果特效高度,若神力技能ID为空则此项无效,为0则跟随身体播放
		public float fBerserkHeight = 0f;
		//神力特效缩放
		public float fBerserkEffScale = 0f;

		/// <summary>
		/// Read-only view of the per-mille skill-hurt level ratio; InitFromHeroSeed sets it, using
		/// 1000 for zero or negative seed values.
		/// </summary>
		public int Additonal_skillhurtLv_ratio {get{ return additonal_skillhurtLv_ratio; }}

		public eFightType FightType{get{ return fightType; }set{fightType = value;}}
		public eDeathORAlive DeathORAliveFlag{ get{ return this.deathORAliveFlag; } set{ this.deathORAliveFlag = value;}}

		//复活设置:根据复活技能是否有次数(如心愿石)，显示复活剩余时间和主动技能中止、玩家不可操作，修改为显示屏幕上，玩家可手动操作
		public bool CanRevive{get{return this.bCanRevive;}set{this.bCanRevive = value;}}
		public bool IsAlive{get{return this.deathORAliveFlag == eDeathORAlive.Alive;}}
        public bool IsDead{get{return this.deathORAliveFlag == eDeathORAlive.Dead;}}
		/// <summary>
		/// True for any state other than Alive while CanRevive is off, so a revivable entity never
		/// counts as really dead.
		/// </summary>
		public bool IsRealyDead{get{return this.deathORAliveFlag != eDeathORAlive.Alive && !CanRevive;}}

		//狂奔速度
		public LSVector RunSpeed{ get{ return this.runSpeed; } set{this.runSpeed = value;}}
		//行走速度
		public LSVector WalkSpeed{ get{ return this.walkSpeed; } set{this.walkSpeed = value;}}


		//攻击列表 定义实体的技能攻击伤害信息
		private List<LSHitContext> attackList = new List<LSHitContext>();
		//受击列表
		private List<LSHitContext> targetList = new List<LSHitContext>();
		/// <summary>
		/// Lockstep debug records; MakeAttackData appends here only when there is no owner and
		/// Senior lockstep logging is on, otherwise the record goes to the owner's list.
		/// </summary>
		private List<string> damageSourceList = new List<string>();

		//英雄类型
		private string heroType;
		//英雄描述
		private string heroName;
		//模型ModelID
		public string ModelName;
		//英雄名称
		private string heroDescription;
		//英雄武器类型
		private string weaponType;
		//英雄受击无敌状态
		private bool needBeHitProtect = false;
		//受击转身
		private bool beHitNeedChangeFace = false;
		//AI类型
		private string pveAIKind;
		//碰墙反弹
		private bool wallBounce = false;
		//趴地抗
		private bool layProtect = false;
		//跳跃抗
		private bool groundProtect = false;
		//落地抗是否需要恢复起跳前状态
		private bool standUpProtect = false;
		//是否是固定点buff
		private bool isSteady = false;

		public bool IsOnGround = false;
		/// <summary>
		/// When set, a hit that would take HP to zero or below is undone in DoAttackHurtNormal and
		/// HP stays where it was.
		/// </summary>
		private bool unDead = false;

		private string actionKind = null;
		//=战斗用属性=
		//体型占格类型
		public int EntityFloorAeraX = 0;
		public int EntityFloorAeraY = 0;
		//体型触发区类型
		public int TriggerFloorAeraX = 0;
		public int TriggerFloorAeraY = 0;
		//是否主动离开场景(玩家：主动离开地图，怪物：出界离开)
		//		true ：是
		//		false：否
		public bool bLeaveScene = false;
		/// <summary>
		/// Copied from the hero template's nKilledScore by InitBaseAttr.
		/// </summary>
		public int nKilledScore = 0;

		//角色的属性枚举说明:神将的时候根据属性判断
		public int RoleMat = 0;
		//原始五行
		public int baseFiveElement = 0;
		//当前五行元素
		public int curFiveElements = 0;
		
		//模型尺寸
		public int nModelScaleLevel = 0;

		/// <summary>
		/// Raw '|' separated element list; the ElementSupport setter keeps m_listElementSupport
		/// parsed from it, so the two always change together.
		/// </summary>
		private string m_strElementSupport = null;
		private List<int> m_listElementSupport = new List<int>();

		private int chestHeight = 0;

		//道具属性（策划配置，和服务端协商，通过实体本身的属性方式，在属性刷新的时候，主动请求buff系统添加，对于情比较复杂的道具属性，这种方式足够）
		public GameData.ItemData itemData = null;

		public GameData.JumpPointParam PointParam = null;

		//所在场景编号
		public int sceneID = 0;

		/// <summary>
		/// Cleared to false by ResetData on first use and on each pool reuse.
		/// </summary>
		public bool HurtProtect;

		//打击信息列表(参考CopyRatioParam)（key：战斗系统+11000，value：SkillAbilityActionParam(详解见SkillParamTranslator.Translate函数注释））
		public Dictionary<int, SkillAbilityActionParam> LSDamageAbilityDic = null;

		/// <summary>
		/// BrokenTemplateData is set by InitFromBrokenTemplate and PitTemplateData by
		/// InitFromPitTemplate; Overwrite shares both by reference.
		/// </summary>
		public BrokenTplData BrokenTemplateData = null;
		public PitTplData PitTemplateData = null;

		//头像
		public string Icon;
		public string IconAtlas;
		//半身像
		public string HalfPic_Atlas;
		public string HalfPic;
		public string UHalfPic;
		//合击技图片
		public string UnitePic_Atlas;
		public string UnitePic;

		/// <summary>
		/// Public field separate from the EleGift property, which reads and writes m_eleGift
		/// instead.
		/// </summary>
		public ElementType ElementGift;

		/// <summary>
		/// When m_NotHitFly is true, the death path skips the rising-hit check and the death type
		/// depends only on whether the entity is in the air.
		/// </summary>
		private bool m_NotHitFly = false;
		private bool m_NotCatch = false;
		private bool m_NotBeatOff = false;

		public string HeroType { get { return heroType; } }
		public string HeroName { get { return heroName; } }
		public string HeroDescription { get { return heroDescription; } }
		public string WeaponType { get { return weaponType; } }
		public bool NeedBeHitProtect { get { return needBeHitProtect; } }
		public bool BeHitNeedChangeFace { get { return beHitNeedChangeFace; } set { beHitNeedChangeFace = value; } }
		public string PVEAIKind { get { return pveAIKind; } }
		public bool WallBounce { get { return wallBounce; } }
		public bool LayProtect { get { return layProtect; } }
		public bool GroundProtect { get { return groundProtect; } }
		public bool StandUpProtect { get { return standUpProtect; } }
		public bool IsSteady { get { return isSteady; } }
		public bool UnDead { get { return unDead; } set { unDead = value; } }
		public string ActionKind { get { return actionKind; } }
		public bool CanNotBeAttack { get { return canNotBeAttack; } }

		public string ElementSupport
		{
			get{ return m_strElementSupport; }
			set
			{
				// The string and the parsed list are replaced together: the list is cleared first,
				// so setting null or an empty string leaves it empty.
				m_strElementSupport = value;
				m_listElementSupport.Clear ();
				if (!string.IsNullOrEmpty (m_strElementSupport))
				{
					// Each piece must be an integer: "1|3" gives [1, 3], while an empty or
					// non-numeric piece, as in "1||3", makes int.Parse throw a FormatException and
					// leaves the list holding only the pieces parsed before it.
					string[] elements = m_strElementSupport.Split ('|');
					foreach (string element in elements)
					{
						m_listElementSupport.Add (int.Parse (element));
					}
				}
			}
		}

		/// <summary>
		/// Returns the live list, so callers see it change the next time ElementSupport is set.
		/// </summary>
		public List<int> ListElementSupport { get { return m_listElementSupport; } }

		public int ChestHeight
		{
			get
			{
				// Reports 0 while the behavior is in the lying state; otherwise the value stored
				// by the setter, which InitBaseAttr and InitFromPitTemplate fill from the
				// template.
				if (Parent.Behavior != null && Parent.Behavior.InLay)
					return 0;
				return chestHeight;
			}
			set{ chestHeight = value; }
		}

		public bool IsBoss
		{
			get
			{
				// Reads final, so all these checks see the monster type as of the last RefreshAttr
				// or direct write; IsBoss is true for exactly the two values that IsBigBoss and
				// IsLittltBoss test.
				int monsterType = (int)GetAttr (AttrID.role_monster_type);
				return monsterType == 3 || monsterType == 5;
			}
		}

		public bool IsBigBoss { get { return (int)GetAttr (AttrID.role_monster_type) == 3; } }
		public bool IsLittltBoss { get { return (int)GetAttr (AttrID.role_monster_type) == 5; } }
		public bool IsProtect { get { return (int)GetAttr (AttrID.role_monster_type) == 6; } }
		public bool IsElite { get { return (int)GetAttr (AttrID.role_monster_type) == 2; } }

		public bool IsMonster
		{
			get
			{
				// Covers values 1, 2, 3 and 5, which includes the ones IsElite, IsBigBoss and
				// IsLittltBoss test, but not the value IsProtect tests.
				int monsterType = (int)GetAttr (AttrID.role_monster_type);
				return monsterType == 1 || monsterType == 2 || monsterType == 5 || monsterType == 3;
			}
		}

		public bool NotHitFly
		{
			get{ return m_NotHitFly; }
			set{m_NotHitFly = value;}
		}

		public bool NotCatch
		{
			get{ return m_NotCatch; }
			set{m_NotCatch = value;}
		}

		public bool NotBeatOff
		{
			get{ return m_NotBeatOff; }
			set{m_NotBeatOff = value;}
		}

		/// <summary>
		/// DamageData and BeHitData hand out the stored objects themselves; EleWeak, EleGift and
		/// WeaponIndex are plain accessors over private fields.
		/// </summary>
		public LSDamageData DamageData { get { return damageData; } }
		public BeHitData BeHitData { get { return beHitData; } }
		public ElementType EleWeak { get { return m_eleWeak; } set { m_eleWeak = value; } }
		public ElementType EleGift { get { return m_eleGift; } set { m_eleGift = value; } }
		public int WeaponIndex { get { return weaponIndex; } set { weaponIndex = value; } }

		/// <summary>
		/// Set when the seed type is practice; turns on the full HP restore in UpdatePracticeHp and
		/// keeps DoAttackHurtNormal from taking HP below 1.
		/// </summary>
		private bool needUpdatePractice = false;

		public bool isMonsterFollowMaster = false;

		/// <summary>
		/// Frame index of the last damaging hit; 0 means no restore is pending. UpdatePracticeHp
		/// compares it with the current frame and resets it after restoring HP.
		/// </summary>
		private int LastBeAttackTime = 0;

		//技能释放提供的基础属性
		public LSDamageData damageData = LSDamageData.Clear;//当前攻击数据信息(无需额外存储)

		//被击状态列表
		private BeHitData beHitData = new BeHitData();

		//技能携带附加行为（被瞄准）
		private int cannotBeAimedCountRef = 0;

		/// <summary>
		/// Weak and gift elements start as ELEMENT_NONE and change only through EleWeak, EleGift
		/// and Overwrite.
		/// </summary>
		private ElementType m_eleWeak = ElementType.ELEMENT_NONE;
		private ElementType m_eleGift = ElementType.ELEMENT_NONE;

		//装备武器索引
		private int weaponIndex = 0;

		//固顶值Buff 字典（技能强度固顶值跟强度数）
		private Dictionary<int, int> shieldFactors = new Dictionary<int, int>();
		
		//最终包含固顶值Buff 字典（技能强度固顶值跟强度和）
		private int finalShieldValue = 0;

		//总伤害值
		private long allDamageValue = 0L;

		//固顶值Buff 字典（技能buffid固顶值跟强度数）
		private Dictionary<int, int> shieldSaved = new Dictionary<int, int>();

		//固顶值Buff 字典（技能buffid固顶值跟强度数）
		private Dictionary<int, int> shieldFactorsToRemove  = new Dictionary<int, int>();

		/// <summary>
		/// Copied from the pit template's bCanNotbeAttack and exposed read-only through
		/// CanNotBeAttack.
		/// </summary>
		private bool canNotBeAttack = false;

		/// <summary>
		/// Stays -1 until InitFromPitTemplate copies nDeadForCommanderID; the same value is also
		/// written as role_dead_for_commander in m_basisAttr.
		/// </summary>
		public int DeadForCommanderID = -1;

		/// <summary>
		/// Energy and rage totals kept as public counters; this class copies them in Overwrite but
		/// does not change them.
		/// </summary>
		public int allEnergyAdd = 0;
		public int allEnergyUse = 0;
		public int allRageAdd = 0;
		public int allRageUse = 0;

		/// <summary>
		/// Level of the last guild-challenge cell applied by CheckGuildChallengeAttr; -1 means none
		/// yet, and Math.Max(1, lastLevel) makes the first drop loop start at level 1.
		/// </summary>
		private int lastLevel = -1;


		/// <summary>
		/// Returns the live list; SetAttackData and ClearAttackData change the same instance.
		/// </summary>
		public List<LSHitContext> AttackList
		{
			get
			{
				return attackList;
			}
		}
		public void SetAttackData(LSHitContext attack)
		{
			// The null checks cover the case where Overwrite copied a null list from another
			// instance.
			if(attackList != null)
				attackList.Add (attack);
		}
		public void ClearAttackData()
		{
			if (attackList != null)
				attackList.Clear ();
		}

		public List<LSHitContext> TargetList
		{
			get
			{
				return targetList;
			}
		}
		public void SetTargetData(LSHitContext target)
		{
			if(targetList != null)
				targetList.Add (target);
		}
		public void ClearTargetData()
		{
			if(targetList != null)
				targetList.Clear ();
		}
		/// <summary>
		/// Holds the lockstep debug strings built in MakeAttackData; ClearData empties it on
		/// recycle.
		/// </summary>
		public List<string> DamageSourceList
		{
			get
			{
				return damageSourceList;
			}
		}
		public void SetDamageSourceData(string str)
		{
			if (damageSourceList != null)
				damageSourceList.Add (str);
		}
		public void ClearDamageSourceData()
		{
			if (damageSourceList != null)
				damageSourceList.Clear ();
		}

		//落地的矩形区域.
		public Matrix2x2 DropedArea = new Matrix2x2();

		/// <summary>
		/// Base setup runs first; the refresh dictionary is created before Register adds handlers
		/// to it, and LSDamageAbilityDic exists before ResetData clears it.
		/// </summary>
		public override void Init(LSGame game, object obj)
		{
			base.Init (game, obj);
			m_dictAttributeRefresh = new Dictionary<int, AttributeRefresh> ();
			LSDamageAbilityDic = new Dictionary<int, SkillAbilityActionParam>();
			// Register uses Dictionary.Add, so it must run only once per instance; pool reuse goes
			// through InitOnGetFromPool, which calls only ResetData.
			Register ();
			ResetData ();
		}

		/// <summary>
		/// Brings the instance back to its starting state for first use and pool reuse, without
		/// touching final or the shield dictionaries.
		/// </summary>
		private void ResetData()
		{
			// Puts m_basisAttr back as layer 0 of subAttr. The layer is the same object, so every
			// later OverwriteAttr on m_basisAttr reaches final at the next RefreshAttr. ClearData
			// empties subAttr on recycle, which is why this runs on every reset.
			AddAttrByReason (0, m_basisAttr);

			// A fresh team attribute object each time, so energy and rage from an earlier use of a
			// pooled instance are dropped.
			teamAttr = new LSTeamAttr((LSPlayerTeam)null, game);
			LSDamageAbilityDic.Clear();
			HurtProtect = false;
			this.activeTime = 0;
			// Goes through the ChestHeight setter.
			ChestHeight = 0;

			//原始战力
			fightScore = 0;
			heroFightScore = 0;

			attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
			beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
			runSpeed = new LSVector(200, 0, 100);
			walkSpeed = new LSVector(100, 0, 50);

			// The entity comes back alive, with its revive wait time and berserk effect settings
			// cleared.
			deathORAliveFlag = eDeathORAlive.Alive;
			WaitingReviveStateTime = 0;
			strBerserkEffectID = null;
			fBerserkHeight = 0f;
			fBerserkEffScale = 0f;
		}
		public override void InitOnGetFromPool(object param)
		{
			// Only ResetData; the dictionaries and handlers built in Init are reused.
			ResetData ();
		}
		public override void ResetOnRecycleByPool()
		{
			// Recycling drops layers, hit lists, debug records and event subscribers, but leaves
			// final and the shield state as they were.
			ClearData ();
		}
		public override void Destroy()
		{
			base.Destroy ();
			ClearData ();
            // Destroy also clears the refresh handlers and the team attribute, which pool
            // recycling keeps.
            if (m_dictAttributeRefresh != null)
                m_dictAttributeRefresh.Clear ();
			teamAttr = null;
		}
		private void ClearData()
		{
			// Removing every layer, including layer 0, means RefreshAttr sums nothing until
			// ResetData registers m_basisAttr again.
			if (subAttr != null)
				subAttr.Clear ();
			ClearDamageSourceData ();
			ClearAttackData ();
			ClearTargetData ();
			// Dropping subscribers keeps callbacks from an earlier use from firing for the reused
			// instance.
			OnEntityHurt = null;
			OnEntityDead = null;
			OnShieldDisappear = null;
		}

		/// <summary>
		/// Only level, tired and current HP get handlers, so only SetAttr on those ids sends
		/// messages; a second call throws because the ids are already in the dictionary.
		/// </summary>
		public void Register()
		{
			SetAttributeRefresh (GameData.AttrID.role_level, OnRefreshAttr_Level);
			SetAttributeRefresh (GameData.AttrID.role_tired, OnRefreshAttr_Tired);
			SetAttributeRefresh (GameData.AttrID.role_hp, OnRefreshAttr_Life);
		}

		public override void Update()
		{
			base.Update ();
			// Practice HP restore runs before the active-time count each frame.
			UpdatePracticeHp ();

			CheckActiveTime ();
		}

		private void CheckActiveTime()
		{
			// Counts frames only while the entity is in use and the match timer reports time
			// remaining.
			if (Parent.IsCurEntityInUse && game.MatchFightTimer.HasInTime ())
			{ 
				activeTime++;
			}
		}

		public void UpdatePracticeHp()
		{
			// Only for practice seeds, as set by InitFromHeroSeed and InitFromMonsterTemplate.
			if (needUpdatePractice)
			{
				// Restores after 144 or more frames without a hit: a hit at frame 1000 allows the
				// refill at frame 1144 or later. Resetting LastBeAttackTime makes the refill
				// happen once per hit streak.
				if (LastBeAttackTime > 0 && Parent.EntityWorld.GetFrameIndex() - LastBeAttackTime >= 144)
				{
					LastBeAttackTime = 0;

					// The gap is taken before SetCurHp so the message carries the amount actually
					// restored, e.g. max 5000 and current 3200 give 1800.
					long diff = GetAttr (AttrID.role_hp_max) - GetAttr (AttrID.role_hp);
					SetCurHp( GetAttr (AttrID.role_hp_max));

					GameData.HPChangeParam param = new GameData.HPChangeParam ();
					param.nNetID = Parent.BuddyID;
					param.nCurHp = (long)GetAttr (AttrID.role_hp);			
					param.nRecover = diff ;			

					// Sent to this entity locally first, then broadcast to listeners, both with
					// the boss flag.
					Parent.ProcessMsg<GameData.HPChangeParam, bool>((int)DgMsgID.BE_RECOVER_HP,
						param, IsBoss, MsgDispatchDir.eLOCAL);

					this.Broadcast<GameData.HPChangeParam, bool>(DgMsgID.RECOVER_HP, param, IsBoss);
				}
			}
		}

		public float GetHpPercent()
		{
			// Percentage in 0..100 as a float, e.g. 750 of 1000 gives 75; a max of 0 gives
			// infinity or NaN from float division rather than an exception.
			long currentHP = this.GetAttr (AttrID.role_hp);
			long maxHP = this.GetAttr (AttrID.role_hp_max);
			return (float)(currentHP * 100.0f) / (float)(maxHP);
		}
			
		/// <summary>
		/// 得到最终属性
		/// </summary>
		/// <returns>The all attr.</returns>
		public long GetAttr(int attrID)
		{
			// All reads come from final, so values placed in m_basisAttr or a subAttr layer are
			// not visible until RefreshAttr copies them over.
			return final.GetAttr (attrID);
		}
		public long GetAttr(AttrID attrID)
		{
			return GetAttr ((int)attrID);
		}
		public void SetAttr(AttrID attrID, long deltaValue)
		{
			SetAttr ((int)attrID, deltaValue);
		}
		public void SetAttr(int attrID, long deltaValue)
		{
			// The value replaces the current one in final; it is not added, and no layer changes,
			// so a later RefreshAttr overwrites it whenever the id exists in any layer.
			final.OverwriteAttr(attrID, deltaValue);
			// The handler runs after the write so it reads the new value.
			AttributeRefreshEvent(attrID);
		}

		public void SetAttributeRefresh(AttrID nKey, AttributeRefresh handle)
		{
			// Ids above 31002 are silently ignored, so handlers for them never run.
			if ((int)nKey > 31002)
				return;
			// Dictionary.Add throws on a second handler for the same id.
			m_dictAttributeRefresh.Add ((int)nKey, handle);
		}
		// 属性刷新事件
		public void AttributeRefreshEvent(int id)
		{
			// At most one handler per id; ids without one are skipped.
			if (m_dictAttributeRefresh.ContainsKey(id))
			{
				m_dictAttributeRefresh[id]();
			}
		}

		/// <summary>
		/// Buffs the atten.
		/// </summary>
		/// <param name="attr">Buff attributes.</param>
		public void ParseBuffAttr(AttrDict attr)
		{
			// Buff attributes replace the whole reason-1 layer and force a full refresh, so
			// passing a new dictionary drops all earlier buff values at once.
			AddAttrByReason(1, attr, true);
		}

		//出师条件、阵法卡的效果
		public void ParseConditionActionAttr(AttrDict attr)
		{
			// Same as ParseBuffAttr but for reason 5; the layers are kept apart so replacing one
			// does not wipe the other.
			AddAttrByReason(5, attr, true);
		}
	
		/// <summary>
		/// 等级属性刷新
		/// </summary>
		public void OnRefreshAttr_Level()
		{
			// Fires on SetAttr(role_level), only for the local player. InitFromHeroSeed writes the
			// level into final directly, so loading does not send it.
			if(Parent.IsLocalPlayer)
			{
				this.Broadcast(DgMsgID.ROLE_LEVEL);
			}
		}

		public void OnRefreshAttr_Tired()
		{
			// Sends the value as a double on every change.
			this.Broadcast<double>(DgMsgID.ROLE_TIRED, (double)GetAttr(AttrID.role_tired));
		}
	
		public void OnRefreshAttr_Life()
		{
			// HP for the UI goes out only for the local player or allies, while
			// ENTITY_CURHP_CHANGE is sent for every entity; SetCurHp reaches here through SetAttr.
			if(Parent.IsLocalPlayer || Parent.IsAllyCamp)
				this.Broadcast<double, long>(DgMsgID.ROLE_HP, (double)GetAttr(AttrID.role_hp), Parent.BuddyID);
		    this.Broadcast<LSEntity, long, long, long>(DgMsgID.ENTITY_CURHP_CHANGE, Parent, GetAttr(AttrID.role_hp), Parent.PlayerGUID, Parent.BuddyID);
		}

		private void FreshTowerAttack()
		{
			// Tower attack values pass through unchanged into their final ids.
			long towerAttack = GetAttr (AttrID.role_tower_attack);
			final.OverwriteAttr (AttrID.role_tower_attack_final, towerAttack);
		}

		private void FreshTowerSkillAttack()
		{
			long towerSkillAttack = GetAttr (AttrID.role_tower_skill_attack);
			final.OverwriteAttr (AttrID.role_tower_skill_attack_final, towerSkillAttack);
		}

		private void FreshTowerDamageIgnorLv()
		{
			long ignoreLv = GetAttr (AttrID.role_tower_damage_ignore_lv);
			// Stored as the ratio base minus the attribute: with base 10000 and value 2500 the
			// final id holds 7500.
			ignoreLv = attrData.GetAttrRatioBase (AttrID.role_tower_damage_ignore_lv) - ignoreLv;
			final.OverwriteAttr (AttrID.role_tower_damage_ignore_lv_final, ignoreLv);
		}

		//攻击
		private void FreshGongji()
		{
			// Attack = (base * (ratioBase + ratio) / ratioBase + additional) * multiplier / 1000,
			// truncating at each division. Base 1000, ratio 2000 of 10000, additional 100 and
			// multiplier 1500 give 1000*12000/10000 = 1200, then 1300, then 1950.
			long attack = GetAttr (AttrID.role_normal_attack);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_normal_attack_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_normal_attack_ratio);
			// Multiplying before dividing keeps precision in integer math; the product must still
			// fit in a long.
			attack *= ratio;
			attack /= ratioBase;
			attack += additional_normal_attack;
			attack *= additional_attack_ratio;
			attack /= 1000;
			final.OverwriteAttr (AttrID.role_final_attack, attack);
		}

		//防御
		private void FreshFangyu()
		{
			// Same formula as FreshGongji with the defence ids, additional_def and
			// additional_def_ratio.
			long defence = GetAttr (AttrID.role_normal_defence);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_normal_defence_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_normal_defence_ratio);
			defence *= ratio;
			defence /= ratioBase;
			defence += additional_def;
			defence *= additional_def_ratio;
			defence /= 1000;
			final.OverwriteAttr (AttrID.role_final_defence, defence);
		}

		//生命上限
		private void FreshMaxLife()
		{
			// Reads role_base_hp_max and writes role_hp_max, so base and final max HP stay apart:
			// base 8000 with ratio 1000 of 10000 gives 8800 before additional_hp and the
			// multiplier.
			long life = GetAttr (AttrID.role_base_hp_max);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_hp_max_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_hp_max_ratio);
			life *= ratio;
			life /= ratioBase;
			life += additional_hp;
			life *= additional_hp_ratio;
			life /= 1000;
			// RefreshAttr compares this new max with the one before it and rescales current HP.
			final.OverwriteAttr (AttrID.role_hp_max, life);
		}

		//能量上限
		private void FreshMaxEnergyAdd()
		{
			// Stores the flat energy add and the summed ratio (ratio base plus the attribute) in
			// final, then recomputes the team maximum from the config base.
			long addEnergy = GetAttr (AttrID.role_max_energy_add);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_max_energy_add_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_max_energy_add_ratio);
			final.OverwriteAttr (AttrID.role_max_energy_add_final, addEnergy);
			final.OverwriteAttr (AttrID.role_max_energy_ratio_final, ratio);
			if (teamAttr != null)
			{
				// Max energy = (config max + add) * ratio / ratioBase: config 100, add 20 and
				// ratio 11000 of 10000 give 132.
				int baseMaxEnergy = DataLayer.Instance.gameConfigData.m_nMaxEnergy;
				int maxEnergy = baseMaxEnergy;
				maxEnergy += (int)addEnergy;
				maxEnergy *= (int)ratio;
				maxEnergy /= ratioBase;
				teamAttr.teamMaxEnergy = maxEnergy;

				if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
					game.DebugLogger.LogDebug (string.Format ("FreshMaxEnergyAdd SeatID {0} TemplateID {1} AddEnergy {2}", Parent.SeatIndex, Parent.TemplateID, maxEnergy - baseMaxEnergy), Parent.EntityWorld, GameLogModule.lockstep);

				// Raises current energy by the bonus over the config base, 32 in that example.
				// This runs on every RefreshFinal; ModifyTeamCurEnergy ignores positive deltas
				// once energy is at max and clamps the rest.
				ModifyTeamCurEnergy (maxEnergy - baseMaxEnergy);
			}
		}

		private void FreshAddEnergyByNormalAttack()
		{
			long addEnergy = GetAttr (AttrID.role_add_energy_by_attack);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_add_energy_by_attack_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_add_energy_by_attack_ratio);
			// Scales the per-hit energy by its ratio, then writes that one scaled amount into both
			// the amount id and the ratio id.
			addEnergy *= ratio;
			addEnergy /= ratioBase;
			final.OverwriteAttr (AttrID.role_add_energy_by_attack, addEnergy);
			final.OverwriteAttr (AttrID.role_add_energy_by_attack_ratio, addEnergy);
		}

		private void FeshRenXing()
		{
			long renxing = GetAttr (AttrID.role_renxing);
			long renxingLv = GetAttr (AttrID.role_renxinglv);
			// Toughness values are copied straight to their final ids with no scaling.
			final.OverwriteAttr (AttrID.role_renxing_final, renxing);
			final.OverwriteAttr (AttrID.role_renxinglv_final, renxingLv);
		}

		private void FreshBaoJiLV()
		{
			long baojiLv = GetAttr (AttrID.role_baojilv);
			final.OverwriteAttr (AttrID.role_baojilv_final, baojiLv);
			long baoji = GetAttr (AttrID.role_baoji);
			final.OverwriteAttr (AttrID.role_baoji_final, baoji);
		}

		private void FreshMingZhong()
		{
			// Hit and dodge values and their level ids are copied unscaled.
			long mingzhong = GetAttr (AttrID.role_mingzhong);
			long mingzhongLv = GetAttr (AttrID.role_mingzhonglv);
			final.OverwriteAttr (AttrID.role_mingzhong_final, mingzhong);
			final.OverwriteAttr (AttrID.role_mingzhonglv_final, mingzhongLv);
		}

		private void FreshHuiBi()
		{
			long huibi = GetAttr (AttrID.role_huibi);
			long huibiLv = GetAttr (AttrID.role_huibilv);
			final.OverwriteAttr (AttrID.role_huibi_final, huibi);
			final.OverwriteAttr (AttrID.role_huibilv_final, huibiLv);
		}

		private void FreshReduceDamageLV()
		{
			// Damage-reduction level and flat value pass through unchanged.
			long reduceLv = GetAttr (AttrID.role_reduceDamageLv);
			final.OverwriteAttr (AttrID.role_reduceDamageLv_final, reduceLv);
		}

		private void FreshReduceDamageInt()
		{
			long reduceInt = GetAttr (AttrID.role_reduceDamageInt);
			final.OverwriteAttr (AttrID.role_reduceDamageInt_final, reduceInt);
		}

		//五行伤害及防御
		private void FreshFiveElement()
		{
			// Each element's damage and defence go through CalulateElementDamage with the matching
			// ratio id; the list covers metal, wood, water, flame, earth and null.
			final.OverwriteAttr (AttrID.role_metal_damage_final, CalulateElementDamage (AttrID.role_metal_damage, AttrID.role_metal_damage_ratio));
			final.OverwriteAttr (AttrID.role_wood_damage_final, CalulateElementDamage (AttrID.role_wood_damage, AttrID.role_wood_damage_ratio));
			final.OverwriteAttr (AttrID.role_water_damage_final, CalulateElementDamage (AttrID.role_water_damage, AttrID.role_water_damage_ratio));
			final.OverwriteAttr (AttrID.role_flame_damage_final, CalulateElementDamage (AttrID.role_flame_damage, AttrID.role_flame_damage_ratio));
			final.OverwriteAttr (AttrID.role_earth_damage_final, CalulateElementDamage (AttrID.role_earth_damage, AttrID.role_earth_damage_ratio));
			final.OverwriteAttr (AttrID.role_null_damage_final, CalulateElementDamage (AttrID.role_null_damage, AttrID.role_null_damage_ratio));
			final.OverwriteAttr (AttrID.role_metal_defense_final, CalulateElementDamage (AttrID.role_metal_defense, AttrID.role_metal_defense_ratio));
			final.OverwriteAttr (AttrID.role_wood_defense_final, CalulateElementDamage (AttrID.role_wood_defense, AttrID.role_wood_defense_ratio));
			final.OverwriteAttr (AttrID.role_water_defense_final, CalulateElementDamage (AttrID.role_water_defense, AttrID.role_water_defense_ratio));
			final.OverwriteAttr (AttrID.role_flame_defense_final, CalulateElementDamage (AttrID.role_flame_defense, AttrID.role_flame_defense_ratio));
			final.OverwriteAttr (AttrID.role_earth_defense_final, CalulateElementDamage (AttrID.role_earth_defense, AttrID.role_earth_defense_ratio));
			final.OverwriteAttr (AttrID.role_null_defense_final, CalulateElementDamage (AttrID.role_null_defense, AttrID.role_null_defense_ratio));
		}

		private void FreshItemBaoJi()
		{
			long itemBaoji = GetAttr (AttrID.role_item_baoji);
			long itemBaojiLv = GetAttr (AttrID.role_item_baoji_lv);
			final.OverwriteAttr (AttrID.role_item_baoji_final, itemBaoji);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_item_baoji_lv_final);
			final.OverwriteAttr (AttrID.role_item_baoji_lv_final, Calculate_Ragenerate_New (AttrID.role_item_baoji_lv_final, ratioBase, itemBaojiLv));
		}

		private void FreshBaoJiHurtLV()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			// Level = base + hurt*M / (hurt + C + level*S) + B, with M, C, S and B from the
			// config; the middle term grows with hurt but never reaches M. With M 3000, C 500, S
			// 50, level 10 and hurt 1000: 1000*3000/2000 = 1500, plus base and B.
			long baseLv = GetAttr (AttrID.role_baojiHurt_level);
			long hurt = GetAttr (AttrID.role_baojiHurt_final);
			// A zero denominator here makes the long division throw.
			long result = baseLv + hurt * config.m_nBaoJiHMRatio / (hurt + config.m_nBaoJiHChangShu + GetAttr (AttrID.role_level) * config.m_nBaoJiHShuaiRatio) + config.m_nBaoJiHBRatio;
			final.OverwriteAttr (AttrID.role_baojiHurt_level_final, result);
		}

		private void FreshBaoJiIgnorLV()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			// Same curve as FreshBaoJiHurtLV with the ignore ids and the config's ignore
			// constants.
			long baseLv = GetAttr (AttrID.role_baojiHurt_ignore_level);
			long ignore = GetAttr (AttrID.role_baojiHurtIgnore_final);
			long result = baseLv + ignore * config.m_nBaoJiIMRatio / (ignore + config.m_nBaoJiIChangShu + GetAttr (AttrID.role_level) * config.m_nBaoJiIShuaiRatio) + config.m_nBaoJiIBRatio;
			final.OverwriteAttr (AttrID.role_baojiHurt_ignore_level_final, result);
		}

		private void FreshDefinitelyHurt()
		{
			// Certain-hurt and its ignore value are each scaled by their own ratio against their
			// own ratio base; the two rates are copied without change.
			long hurt = GetAttr (AttrID.role_definitely_hurt);
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_definitely_hurt_ratio);
			long ratio = ratioBase + GetAttr (AttrID.role_definitely_hurt_ratio);
			hurt *= ratio;
			hurt /= ratioBase;
			final.OverwriteAttr (AttrID.role_definitely_hurt_final, hurt);

			long ignore = GetAttr (AttrID.role_definitely_hurt_ignore);
			ratioBase = attrData.GetAttrRatioBase (AttrID.role_definitely_hurt_ignore_ratio);
			long ignoreRatio = ratioBase + GetAttr (AttrID.role_definitely_hurt_ignore_ratio);
			ignore *= ignoreRatio;
			ignore /= ratioBase;
			final.OverwriteAttr (AttrID.role_definitely_hurt_ignore_final, ignore);

			long hurtRate = GetAttr (AttrID.role_definitely_hurt_rate);
			long ignoreRate = GetAttr (AttrID.role_definitely_hurt_ignore_rate);
			final.OverwriteAttr (AttrID.role_definitely_hurt_rate, hurtRate);
			final.OverwriteAttr (AttrID.role_definitely_hurt_ignore_rate, ignoreRate);
		}

		private void FreshRenXingLV()
		{
			long renxingLv = GetAttr (AttrID.role_renxinglv);
			// FeshRenXing later writes this same final id again with the same value.
			final.OverwriteAttr (AttrID.role_renxinglv_final, renxingLv);
		}

		//移动速度
		private void FreshMoveSpeed()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			// Speed level is clamped to the config range, the max check first; if the min is above
			// the max, the min wins.
			int runX = (int)GetAttr (AttrID.role_run_speed_x);
			int runZ = (int)GetAttr (AttrID.role_run_speed_z);
			int walkX = (int)GetAttr (AttrID.role_walk_speed_x);
			int walkZ = (int)GetAttr (AttrID.role_walk_speed_z);
			int speedLv = (int)GetAttr (AttrID.role_move_speed_lv);
			if (speedLv > config.m_nMoveSpeed_Lv_Max)
				speedLv = config.m_nMoveSpeed_Lv_Max;
			if (speedLv < config.m_nMoveSpeed_Lv_Min)
				speedLv = config.m_nMoveSpeed_Lv_Min;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_move_speed_lv);
			// Each axis = base * (ratioBase + level) / ratioBase in int math: walk x 100, base
			// 10000 and level 2000 give 120.
			walkSpeed.x = walkX * (ratioBase + speedLv) / ratioBase;
			walkSpeed.z = walkZ * (ratioBase + speedLv) / ratioBase;
			runSpeed.x = runX * (ratioBase + speedLv) / ratioBase;
			runSpeed.z = runZ * (ratioBase + speedLv) / ratioBase;
			ratioBase = attrData.GetAttrRatioBase (AttrID.role_move_speed_final);
			// final keeps the scale as ratioBase + level rather than a speed.
			final.OverwriteAttr (AttrID.role_move_speed_final, (long)(ratioBase + speedLv));
		}

		private void FreshCollectEnergyVel()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			// Same clamp and scale as FreshMoveSpeed, with its own config limits and ratio base.
			int vel = (int)GetAttr (AttrID.role_collect_energy_vel);
			int velLv = (int)GetAttr (AttrID.role_collect_energy_vel_lv);
			if (velLv > config.m_nCollectEnergyVel_Lv_Max)
				velLv = config.m_nCollectEnergyVel_Lv_Max;
			if (velLv < config.m_nCollectEnergyVel_Lv_Min)
				velLv = config.m_nCollectEnergyVel_Lv_Min;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_collect_energy_vel_lv);
			int result = vel * (ratioBase + velLv) / ratioBase;
			final.OverwriteAttr (AttrID.role_collect_energy_vel_final, (long)result);
		}

		private void FreshFullEnergyKeepTime()
		{
			long keepTime = GetAttr (AttrID.role_full_energy_keep_time);
			// A negative keep time passes through unscaled, e.g. -1 stays -1; only non-negative
			// times are scaled by the clamped level.
			if (keepTime < 0)
			{
				final.OverwriteAttr (AttrID.role_full_energy_keep_time_final, keepTime);
			}
			else
			{
				GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
				int keepLv = (int)GetAttr (AttrID.role_full_energy_keep_time_lv);
				if (keepLv > config.m_nFullEnergyKeepTime_Lv_Max)
					keepLv = config.m_nFullEnergyKeepTime_Lv_Max;
				if (keepLv < config.m_nFullEnergyKeepTime_Lv_Min)
					keepLv = config.m_nFullEnergyKeepTime_Lv_Min;
				int ratioBase = attrData.GetAttrRatioBase (AttrID.role_full_energy_keep_time_lv);
				long result = keepTime * (ratioBase + keepLv) / ratioBase;
				final.OverwriteAttr (AttrID.role_full_energy_keep_time_final, result);
			}
		}

		private void FreshNotFullEnergyDropVel()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			int dropVel = (int)GetAttr (AttrID.role_not_full_energy_drop_vel);
			int dropLv = (int)GetAttr (AttrID.role_not_full_energy_drop_vel_lv);
			if (dropLv > config.m_nNotFullEnergyDropVel_Lv_Max)
				dropLv = config.m_nNotFullEnergyDropVel_Lv_Max;
			if (dropLv < config.m_nNotFullEnergyDropVel_Lv_Min)
				dropLv = config.m_nNotFullEnergyDropVel_Lv_Min;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_not_full_energy_drop_vel_lv);
			// The level subtracts here, so a higher level lowers the drop rate: 100 * (10000 -
			// 2000) / 10000 = 80.
			int result = dropVel * (ratioBase - dropLv) / ratioBase;
			final.OverwriteAttr (AttrID.role_not_full_energy_drop_vel_final, (long)result);
		}

		private void FreshSkillSpeed()
		{
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
			int speedLv = (int)GetAttr (AttrID.role_skill_speed_lv);
			if (speedLv > config.m_nSkillSpeed_Lv_Max)
				speedLv = config.m_nSkillSpeed_Lv_Max;
			if (speedLv < config.m_nSkillSpeed_Lv_Min)
				speedLv = config.m_nSkillSpeed_Lv_Min;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_skill_speed_lv);
			// Stored as ratioBase + clamped level, so level 0 yields exactly the ratio base.
			speedLv = ratioBase + speedLv;
			final.OverwriteAttr (AttrID.role_skill_speed_final, (long)speedLv);
		}

		private void FreshSkillUseAttr()
		{
			// Mirrors two all-slot ids and six consecutive slots of four id families into the id
			// 2000 above each; the loop depends on those ids being numbered in a row.
			FreshSkillUseAttr (AttrID.role_skill1_cd_start_all_base);
			FreshSkillUseAttr (AttrID.role_skill_cd_extra_base);
			for (int i = 0; i < 6; i++)
			{
				FreshSkillUseAttr (AttrID.role_skill1_cd_start_base + i);
				FreshSkillUseAttr (AttrID.role_skill2_cd_start_base + i);
				FreshSkillUseAttr (AttrID.role_skill1_cd_enable_base + i);
				FreshSkillUseAttr (AttrID.role_skill_passive_talent1_onoff_base + i);
			}
		}

		private void FreshSkillUseAttr(AttrID attrID)
		{
			// Values outside the int range are truncated by the cast.
			int value = (int)GetAttr (attrID);
			final.OverwriteAttr ((AttrID)((int)attrID + 2000), (long)value);
		}

		private void FreshJZAndYZ()
		{
			int jz = (int)GetAttr (AttrID.role_jz);
			int yz = (int)GetAttr (AttrID.role_yz);
			final.OverwriteAttr (AttrID.role_jz_final, (long)jz);
			final.OverwriteAttr (AttrID.role_yz_final, (long)yz);
		}

		private void FreshStandardAttr(AttrID attrID)
		{
			// Copies a value to the id 2000 above it, as FreshSkillUseAttr does.
			int value = (int)GetAttr (attrID);
			final.OverwriteAttr ((AttrID)((int)attrID + 2000), (long)value);
		}
			
		/** 计算实际属性值*/
		private void RefreshFinal()
		{
			// Each step reads inputs from final and writes derived ids back into final. Order
			// matters where one output feeds another: FreshMaxLife must run before the HP regen
			// line reads role_hp_max, and FreshBaoJiHurtLV reads role_level.
			FreshGongji();
			FreshFangyu();
			FreshMaxLife();
			FreshMaxEnergyAdd();
			FreshAddEnergyByNormalAttack();
			FreshBaoJiLV();
			FreshRenXingLV();
			FreshReduceDamageLV();
			FreshReduceDamageInt();
			FreshFiveElement();
			FreshItemBaoJi();
			FreshBaoJiHurtLV();
			FreshBaoJiIgnorLV();
			FreshDefinitelyHurt();
			FreshMoveSpeed();
			FreshCollectEnergyVel();
			FreshFullEnergyKeepTime();
			FreshNotFullEnergyDropVel();
			FreshSkillSpeed();
			FreshSkillUseAttr();
			FreshJZAndYZ();
			FeshRenXing();

			FreshMingZhong();
			FreshHuiBi();

			FreshStandardAttr(AttrID.role_act_stand_hit_count);
			FreshStandardAttr(AttrID.role_act_crouch_hit_count);
			FreshStandardAttr(AttrID.role_act_idle_hit_count);
			FreshStandardAttr(AttrID.role_act_run_hit_count);
			FreshStandardAttr(AttrID.role_act_jump_hit_count);

			// HP regen is derived from the max HP computed above, through the only id
			// Calculate_Ragenerate_New handles.
			final.OverwriteAttr((int)AttrID.role_hp_rege, Calculate_Ragenerate_New(AttrID.role_hp_rege, GetAttr(AttrID.role_hp_max), 0));

			FreshTowerAttack();
			FreshTowerSkillAttack();
			FreshTowerDamageIgnorLv();
		}
		private long CalulateElementDamage(AttrID attrEleID, AttrID attrEleLvID)
		{
			// Returns val * (ratioBase + level) / ratioBase: 500 with level 2000 against base
			// 10000 gives 600; a ratio base of 0 throws DivideByZeroException.
			long val = GetAttr(attrEleID);
			int ratio = attrData.GetAttrRatioBase(attrEleLvID);
			long delta = ratio + GetAttr(attrEleLvID);
			return val * delta / ratio;
		}
		public long Calculate_Ragenerate_New(GameData.AttrID id, long nMaxValue, long duBaseValue = 0)
		{
			long result = 0;
			long tempResult1 = 0;
			int tempResult2 = 1;
			GameData.GameConfigData config = GameData.DataLayer.Instance.gameConfigData;

			// Only role_hp_rege has a formula; every other id returns 0.
			switch (id)
			{
			case AttrID.role_hp_rege:

				// Regen = max * a * b / 10000, capped at max: max 10000 with a 5 and b 20 gives
				// 100.
				tempResult1 = ((nMaxValue * config._m_HPRegenerate_a) * config._m_HPRegenerate_b) / 10000;

				if (tempResult1 > nMaxValue)
					tempResult1 = nMaxValue;							

				result = tempResult1;

				break;			
			default:
				break;
			}			
			return result;
		}

		//基础属性
		private void InitBaseAttr(HeroTplData tplData)
		{
			// Writes identity, movement, jump and display data into m_basisAttr and fields without
			// refreshing; callers refresh afterwards. heroName takes the template's strDescription
			// and heroDescription takes strName.
			m_basisAttr.OverwriteAttr (AttrID.role_job, (long)tplData.nJob);
			m_basisAttr.OverwriteAttr (AttrID.role_level, (long)tplData.nLevel);
			heroName = tplData.strDescription;
			ModelName = tplData.GetModelName ();
			heroDescription = tplData.strName;
			curFiveElements = tplData.nFiveElements;
			baseFiveElement = tplData.nFiveElements;
			nModelScaleLevel = tplData.m_nModelScaleLevel;
			nKilledScore = tplData.nKilledScore;
			ElementSupport = tplData.strElementSupport;
			m_basisAttr.OverwriteAttr (AttrID.role_base_mana_max, (long)tplData.nMaxMana);
			m_basisAttr.OverwriteAttr (AttrID.role_behaviorId_2, (long)tplData.nbehaviorId);
			m_basisAttr.OverwriteAttr (AttrID.role_swop_skill_sort, (long)tplData.nSwopSkillSort);
			// The run speed ids take the template's nBaseWalkSpeed values and the walk speed ids
			// its nWalkSpeed values.
			m_basisAttr.OverwriteAttr (AttrID.role_run_speed_x, (long)tplData.nBaseWalkSpeedX.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_run_speed_z, (long)tplData.nBaseWalkSpeedZ.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_walk_speed_x, (long)tplData.nWalkSpeedX.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_walk_speed_z, (long)tplData.nWalkSpeedZ.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_jump_up, (long)tplData.fJumpStartingSpeed.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_jump_down, (long)tplData.fJumpDownSpeed.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_jump_stay_air_time, (long)tplData.fJumpStayAirTime.Divided);
			m_basisAttr.OverwriteAttr (AttrID.role_pre_jump_speed, (long)(int)tplData.fPreJumpSpeedValue);
			m_basisAttr.OverwriteAttr (AttrID.role_pre_jump_run_speed, (long)(int)tplData.fPreJumpRunSpeedValue);
			m_basisAttr.OverwriteAttr (AttrID.role_gravity_scale_up, (long)tplData.nGravityScaleUp);
			m_basisAttr.OverwriteAttr (AttrID.role_gravity_scale_down, (long)tplData.nGravityScaleDown);
			m_basisAttr.OverwriteAttr (AttrID.role_liedown_time, (long)tplData.nLiedownTime.Value);
			m_basisAttr.OverwriteAttr (AttrID.role_add_protect_time, (long)tplData.nAddProtectTime.Value);
			m_basisAttr.OverwriteAttr (AttrID.role_max_hit_count, (long)tplData.nMaxHitCount);
			// Hit protection is on whenever the template sets a nonzero max hit count.
			needBeHitProtect = tplData.nMaxHitCount != 0;
			m_basisAttr.OverwriteAttr (AttrID.role_kill_score, (long)tplData.nKillScore);
			// strSight must be an integer string or int.Parse throws; the stored sight is that
			// value times 1000.
			m_basisAttr.OverwriteAttr (AttrID.role_sight, (long)(int.Parse (tplData.strSight) * 1000));
			m_basisAttr.OverwriteAttr (AttrID.role_blockX, 0L);
			m_basisAttr.OverwriteAttr (AttrID.role_blockY, 0L);
			beHitNeedChangeFace = tplData.bBeHitNeedChangeFace;
			m_basisAttr.OverwriteAttr (AttrID.role_monster_type, (long)tplData.nNPCtype);
			m_basisAttr.OverwriteAttr (AttrID.role_ID, (long)tplData.nTemplateID);
			m_basisAttr.OverwriteAttr (AttrID.role_collect_energy_vel, (long)tplData.m_CollectEnergyData.nCollectEnergyPerSecond);
			m_basisAttr.OverwriteAttr (AttrID.role_up_energy_remain_num, (long)tplData.m_CollectEnergyData.UpEnergyRemainNum);
			m_basisAttr.OverwriteAttr (AttrID.role_not_full_energy_drop_vel, (long)tplData.m_CollectEnergyData.nNotFullEnergyDropPerSecond);
			Icon = tplData.stricon;
			IconAtlas = tplData.strIconAtlas;
			// Quotes are stripped and the text split on ';': "atlas;pic;upic" fills HalfPic_Atlas,
			// HalfPic and UHalfPic. With fewer parts those fields keep their previous values,
			// which on a reused instance come from the last template.
			string[] charactHead = tplData.strCharactHead.Replace ("\"", "").Split (';');
			if (charactHead.Length >= 2)
			{
				HalfPic_Atlas = charactHead[0];
				HalfPic = charactHead[1];
			}
			if (charactHead.Length >= 3)
			{
				UHalfPic = charactHead[2];
			}
			// No quote stripping here; fewer than two parts leave the unite picture fields
			// unchanged.
			string[] unitePic = tplData.m_strCharactUniteSkillPic.Split (';');
			if (unitePic.Length >= 2)
			{
				UnitePic_Atlas = unitePic[0];
				UnitePic = unitePic[1];
			}
			pveAIKind = tplData.strPVEAI;
			layProtect = tplData.bLayProtect;
			groundProtect = tplData.bGroundProtect;
			standUpProtect = tplData.bStandUpProtect;
			m_basisAttr.OverwriteAttr (AttrID.role_berserk_skillID, (long)tplData.nBerserkSkillID);
			strBerserkEffectID = tplData.strBerserkEffID;
			fBerserkHeight = tplData.fBerserkHeight;
			fBerserkEffScale = tplData.fBerserkEffScale;
			isSteady = tplData.bIsSteady;
			RoleMat = tplData.nRoleMat;
			ChestHeight = tplData.nChestHeight;
			m_NotHitFly = tplData.bNotHitFly;
			m_NotCatch = tplData.bNotCatch;
			m_NotBeatOff = tplData.bNotBeatOff;
		}

		private void InitMagicItemRatio(int templateID)
		{
			// Built from Parent.TemplateID; the table's keys are copied after clearing, so Add
			// cannot hit a duplicate.
			dictMagicItemDamageRatio.Clear ();
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			BuddyJH buddyJh = tempData.GetBuddyJhByTplID (Parent.TemplateID);
			if (buddyJh != null)
			{
				foreach (KeyValuePair<int, int> kv in buddyJh.magicItemDamageRatioDict)
				{
					dictMagicItemDamageRatio.Add (kv.Key, kv.Value);
				}
			}
		}

		public void ReplaceFightAttr(Tableload.StrucCTblCopyLevelReplace tplData)
		{
			// Only positive table values replace base values; zero or negative keep the current
			// ones, then one RefreshAttr applies all changes.
			if (tplData.m_nNormalAttack > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_attack, (long)tplData.m_nNormalAttack);
			if (tplData.m_nNormalDefence > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_defence, (long)tplData.m_nNormalDefence);
			if (tplData.m_lMaxLife > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_hp_max, tplData.m_lMaxLife);
			if (tplData.m_nRenxinglv > 0) m_basisAttr.OverwriteAttr (AttrID.role_renxinglv, (long)tplData.m_nRenxinglv);
			if (tplData.m_nBaojiLv > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojilv, (long)tplData.m_nBaojiLv);
			if (tplData.m_nReduceDamageLv > 0) m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageLv, (long)tplData.m_nReduceDamageLv);
			if (tplData.m_nReduceDamageInt > 0) m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageInt, (long)tplData.m_nReduceDamageInt);
			if (tplData.m_nBaojiHurtIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_ignore_level, (long)tplData.m_nBaojiHurtIgnoreLV);
			if (tplData.m_nBaojiHurtLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_level, (long)tplData.m_nBaojiHurtLV);
			if (tplData.m_nBaseSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_damage_level, (long)tplData.m_nBaseSkillDamageLV);
			if (tplData.m_nBaseSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_ignore_level, (long)tplData.m_nBaseSkillIgnoreLV);
			if (tplData.m_nNormalSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_damage_level, (long)tplData.m_nNormalSkillDamageLV);
			if (tplData.m_nNormalSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_ignore_level, (long)tplData.m_nNormalSkillIgnoreLV);
			if (tplData.m_nBigSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_big_damage_level, (long)tplData.m_nBigSkillDamageLV);
			if (tplData.m_nBigSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_big_ignore_level, (long)tplData.m_nBigSkillIgnoreLV);
			if (tplData.m_nMagicIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_magic_ignrore_level, (long)tplData.m_nMagicIgnoreLV);
			if (tplData.m_nDamageAddLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_damageAdd_level, (long)tplData.m_nDamageAddLV);
			if (tplData.m_nDamageIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_damageIgnore_level, (long)tplData.m_nDamageIgnoreLV);
			if (tplData.m_nNullDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_null_damage_level, (long)tplData.m_nNullDamageLV);
			if (tplData.m_nMetalDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, (long)tplData.m_nMetalDamageLV);
			if (tplData.m_nWoodDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, (long)tplData.m_nWoodDamageLV);
			if (tplData.m_nWaterDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, (long)tplData.m_nWaterDamageLV);
			if (tplData.m_nFireDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, (long)tplData.m_nFireDamageLV);
			if (tplData.m_nEarthDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, (long)tplData.m_nEarthDamageLV);
			if (tplData.m_nNullDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_null_defend_level, (long)tplData.m_nNullDefendLV);
			if (tplData.m_nMetalDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, (long)tplData.m_nMetalDefendLV);
			if (tplData.m_nWoodDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, (long)tplData.m_nWoodDefendLV);
			if (tplData.m_nWaterDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, (long)tplData.m_nWaterDefendLV);
			if (tplData.m_nFireDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, (long)tplData.m_nFireDefendLV);
			if (tplData.m_nEarthDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, (long)tplData.m_nEarthDefendLV);
			RefreshAttr ();
		}

		//战斗属性
		private void InitFightAttr(HeroTplData tplData)
		{
			// Fills the combat block of m_basisAttr from the template. role_mingzhong takes
			// nReduceDamage and role_huibi takes nReduceDamageIngore.
			m_basisAttr.OverwriteAttr (AttrID.role_normal_attack, (long)tplData.nNormalAttack);
			m_basisAttr.OverwriteAttr (AttrID.role_normal_defence, (long)tplData.nNormalDefence);
			m_basisAttr.OverwriteAttr (AttrID.role_base_hp_max, tplData.lMaxLife);
			m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageInt, (long)tplData.nReduceDamageInt);
			m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageLv, (long)tplData.nReduceDamageLv);
			m_basisAttr.OverwriteAttr (AttrID.role_renxinglv, (long)tplData.nRenxingLv);
			m_basisAttr.OverwriteAttr (AttrID.role_baojilv, (long)tplData.nBaojiLv);
			m_basisAttr.OverwriteAttr (AttrID.role_baoji, (long)tplData.nBaoji);
			m_basisAttr.OverwriteAttr (AttrID.role_renxing, (long)tplData.nRenxing);
			m_basisAttr.OverwriteAttr (AttrID.role_mingzhong, (long)tplData.nReduceDamage);
			m_basisAttr.OverwriteAttr (AttrID.role_huibi, (long)tplData.nReduceDamageIngore);
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt, (long)tplData.nBaojiHurt);
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurtIgnore, (long)tplData.nBaojiHurtIgnore);
			m_basisAttr.OverwriteAttr (AttrID.role_definitely_hurt, (long)tplData.nDefinitelyHurt);
			m_basisAttr.OverwriteAttr (AttrID.role_definitely_hurt_ignore, (long)tplData.nDefinitelyHurtIgnore);
			m_basisAttr.OverwriteAttr (AttrID.role_null_damage, (long)tplData.nElementDamage);
			m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, (long)tplData.nMetalDefense);
			m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, (long)tplData.nWoodDefense);
			m_basisAttr.OverwriteAttr (AttrID.role_water_defense, (long)tplData.nWaterDefense);
			m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, (long)tplData.nFireDefense);
			m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, (long)tplData.nEarthDefense);
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_level, (long)tplData.nBaojiHurtLV);
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_ignore_level, (long)tplData.nBaojiHurtIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_base_damage_level, (long)tplData.nBaseSkillDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_base_ignore_level, (long)tplData.nBaseSkillIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_normal_damage_level, (long)tplData.nNormalSkillDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_normal_ignore_level, (long)tplData.nNormalSkillIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_big_damage_level, (long)tplData.nBigSkillDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_big_ignore_level, (long)tplData.nBigSkillIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_magic_ignrore_level, (long)tplData.nMagicIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_damageAdd_level, (long)tplData.nDamageAddLV);
			m_basisAttr.OverwriteAttr (AttrID.role_damageIgnore_level, (long)tplData.nDamageIgnoreLV);
			m_basisAttr.OverwriteAttr (AttrID.role_null_damage_level, (long)tplData.nNullDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, (long)tplData.nMetalDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, (long)tplData.nWoodDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, (long)tplData.nWaterDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, (long)tplData.nFireDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, (long)tplData.nEarthDamageLV);
			m_basisAttr.OverwriteAttr (AttrID.role_null_defend_level, (long)tplData.nNullDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, (long)tplData.nMetalDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, (long)tplData.nWoodDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, (long)tplData.nWaterDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, (long)tplData.nFireDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, (long)tplData.nEarthDefendLV);
			m_basisAttr.OverwriteAttr (AttrID.role_mana_max, (long)tplData.nMaxMana);
			// role_final_defence and role_hp_max also go into the base; RefreshAttr copies them
			// into final, then FreshFangyu and FreshMaxLife recompute the same ids, so the derived
			// values win.
			m_basisAttr.OverwriteAttr (AttrID.role_final_defence, (long)tplData.nNormalDefence);
			m_basisAttr.OverwriteAttr (AttrID.role_hp_max, tplData.lMaxLife);
		}

		public void InitRatioParam(GameData.sCopyItemTbl copyTbl)
		{
			attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
			beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;

			// This local shadows the fightScore field; in the two Diffi modes the score comes from
			// the copy's level 1 instead of the table.
			int fightScore = copyTbl.nFightScore;
			if (copyTbl.bFightPressHtoMDiffi || copyTbl.bFightPressMtoHDiffi)
			{
				fightScore = DataLayer.Instance.copyLevelData.GetFightScoreByCopyIdandLevel(copyTbl.nCopyId, 1);
			}
			// Press ratio = hero score / copy score * 10000, e.g. 12000 against 10000 gives 12000.
			// A copy score of 0 gives an infinite or NaN double, whose cast to long is
			// unspecified.
			double pvpRatio = heroFightScore / (double)fightScore * LSDefine.LS_TEN_THOUSAND_RATE;
			long nPressRatio = (long)pvpRatio;
			if (copyTbl.bFightPressHtoM || copyTbl.bFightPressHtoMDiffi)
			{
				int nRatio = LSDefine.LS_TEN_THOUSAND_RATE;
				// The key list is read from largest to smallest: at or above the first key takes
				// maxHtoMRatio, below the last key takes the last key's entry, and the loop picks
				// key[i] when key[i] > press >= key[i+1]. With keys 15000, 12000, 10000, 8000, a
				// press of 11000 maps to the entry of 12000; a press between the first two keys
				// matches no branch and keeps LS_TEN_THOUSAND_RATE. An empty list throws on
				// indexing.
				if (nPressRatio >= copyTbl.heroToMonsterRatioKeyList[0])
				{
					nRatio = copyTbl.maxHtoMRatio;
				}
				else if (nPressRatio < copyTbl.heroToMonsterRatioKeyList[copyTbl.heroToMonsterRatioKeyList.Count - 1])
				{
					int maxKey = copyTbl.heroToMonsterRatioKeyList[copyTbl.heroToMonsterRatioKeyList.Count - 1];
					nRatio = copyTbl.heroToMonsterRatioDict[maxKey];
				}
				else
				{
					for (int i = 1; i < copyTbl.heroToMonsterRatioKeyList.Count - 1; i++)
					{
						if (nPressRatio < copyTbl.heroToMonsterRatioKeyList[i] && nPressRatio >= copyTbl.heroToMonsterRatioKeyList[i + 1])
						{
							int key = copyTbl.heroToMonsterRatioKeyList[i];
							nRatio = copyTbl.heroToMonsterRatioDict[key];
						}
					}
				}
				attackRatio = nRatio;
			}
			// The monster-to-hero side uses the same lookup on its own lists and sets
			// beAttackRatio.
			if (copyTbl.bFightPressMtoH || copyTbl.bFightPressMtoHDiffi)
			{
				int nRatio = LSDefine.LS_TEN_THOUSAND_RATE;
				if(nPressRatio >= copyTbl.monsterToHeroRatioKeyList[0]){
					nRatio = copyTbl.maxMtoHRatio;
				}else if (nPressRatio < copyTbl.monsterToHeroRatioKeyList[copyTbl.monsterToHeroRatioKeyList.Count - 1])
				{
					int maxKey = copyTbl.monsterToHeroRatioKeyList[copyTbl.monsterToHeroRatioKeyList.Count - 1];
					nRatio = copyTbl.monsterToHeroRatioDict[maxKey];
				}
				else
				{
					for (int i = 1; i < copyTbl.monsterToHeroRatioKeyList.Count - 1; i++)
					{
						if (nPressRatio < copyTbl.monsterToHeroRatioKeyList[i] && nPressRatio >= copyTbl.monsterToHeroRatioKeyList[i + 1])
						{
							int key = copyTbl.monsterToHeroRatioKeyList[i];
							nRatio = copyTbl.monsterToHeroRatioDict[key];
						}
					}
				}
				beAttackRatio = nRatio;
			}
		}
		/// <summary>
		/// 工会boss特殊处理
		/// </summary>
		/// <returns><c>true</c>, if guild challenge boss was checked, <c>false</c> otherwise.</returns>
		public bool CheckIsGuildChallengeBoss()
		{
			// Only battle type 28 checks the guild challenge table; every other type returns
			// false.
			if (game.BattleSeedData.type == 28)
			{
				return DataLayer.Instance.guildChallConfigData.CheckIsGuildChallBoss(game.CurScene.SceneID, Parent.PID);
			}
			return false;
		}
		/// <summary>
		/// 工会boss靠伤害降低血量，暂时缓存下已经进入的伤害区间
		/// </summary>
		/// <returns><c>true</c>, if guild challenge attr was checked, <c>false</c> otherwise.</returns>
		public bool CheckGuildChallengeAttr(bool refresh, long curHurt)
		{
			// Finds the configured cell for the accumulated hurt. When the cell level changes it
			// queues drops for the levels passed, applies the cell's attributes, behavior and AI,
			// and optionally refreshes; then it broadcasts progress toward the next cell. The
			// return value is the flag filled by the config lookup, and DoAttackHurtNormal treats
			// true as death.
			if (game.BattleSeedData.type == 28)
			{
				GameData.GuildChallConfigData dataGuildChall = DataLayer.Instance.guildChallConfigData;
				bool bNoFullTargetHurt = false;
				GameData.GuildChallConfigCell cell = dataGuildChall.CheckHasGuildChallConfig(game.CurScene.SceneID, Parent.PID, curHurt, ref bNoFullTargetHurt);
				if (cell != null && cell.level != lastLevel)
				{
					// Drops cover levels from max(1, lastLevel) up to the new level minus one:
					// going from -1 to level 3 gives levels 1 and 2, from 2 to 4 gives 2 and 3.
					for (int i = Math.Max(1, lastLevel); i < cell.level; i++)
					{
						GameData.GuildChallConfigCell removeCell = dataGuildChall.GetCell(game.CurScene.SceneID, Parent.PID, i);
						int dropId = 0;
						List<int> dropIds = new List<int>();
						// The drop text must parse as an integer; otherwise the level adds no drop
						// commands.
						if (!string.IsNullOrEmpty(removeCell.drop) && int.TryParse(removeCell.drop, out dropId))
						{
							dropIds.Add(dropId);
						}
						if (dropIds.Count > 0)
						{
							// A header command with the item count and a random x offset from
							// GameRandom.Range(-500, 500) goes in first, then one command per drop
							// id.
							GameData.Command fAlertDropItemCommand = new GameData.Command();
							byte group = 0;
							fAlertDropItemCommand.type = (byte)eCmdType.ServerFrameAlertDropParam;
							fAlertDropItemCommand.posX = (int)Parent.Transform.Pos.x + Parent.EntityWorld.GameRandom.Range(-500, 500);
							fAlertDropItemCommand.posY = (int)Parent.Transform.Pos.y;
							fAlertDropItemCommand.posZ = (int)Parent.Transform.Pos.z;
							fAlertDropItemCommand.totleCount = (byte)dropIds.Count;
							fAlertDropItemCommand.group = group;
							game.lsFramework.InputCommand(fAlertDropItemCommand, true, true, false);

							for (int j = 0; j < dropIds.Count; j++)
							{
								GameData.Command comd = new GameData.Command();
								comd.type = (byte)eCmdType.ServerFrameAlertDropItem;
								comd.pID = Parent.PID;
								comd.dropItemID = dropIds[j];
								comd.count = 1;
								comd.pos = 0;
								comd.group = 0;
								game.lsFramework.InputCommand(comd, true, true, false);
							}
						}
					}
					// Cell attributes go into both m_basisAttr and final: final takes effect at
					// once and the base layer keeps them across later RefreshAttr calls.
					lastLevel = cell.level;
					foreach (KeyValuePair<GameData.AttrID, int> entry in cell.attrs)
					{
						m_basisAttr.OverwriteAttr(entry.Key, (long)entry.Value);
						final.OverwriteAttr(entry.Key, (long)entry.Value);
					}

					long behaviorId = final.GetAttr((int)GameData.AttrID.role_behaviorId_2);
					if(behaviorId != cell.behaviorId)
					{
						// A changed behavior id is written and the director told to switch.
						final.OverwriteAttr((int)GameData.AttrID.role_behaviorId_2, (long)cell.behaviorId);
						if (Parent.Director != null)
						{
							Parent.Director.BehaviorChange();
						}
					}
					// A changed AI kind is stored and the AI system told to reload its parameters.
					if(pveAIKind != cell.aiKind)
					{
						pveAIKind = cell.aiKind;
						if (Parent.AISystem != null)
						{
							(Parent.AISystem as LSAIPlayer).ChangeAIParam();
						}
					}
					// InitFromMonsterTemplate passes false because it calls RefreshAttr itself
					// afterwards.
					if (refresh)
					{
						RefreshFinal();
					}
				}

				if(cell != null)
				{
					// At the last level there is no next cell, so the current cell stands in and
					// hurt is capped at its target; the denominator is then 0 and the float
					// division gives NaN or infinity. Otherwise, with targets 1000 and 3000 and
					// hurt 2000, the percent is 0.5.
					GameData.GuildChallConfigCell nextCell = GameData.DataLayer.Instance.guildChallConfigData.GetCell(game.CurScene.SceneID, Parent.PID, cell.level + 1);
					if(nextCell == null)
					{
						nextCell = cell;
						if(curHurt > nextCell.targetHp)
						{
							curHurt = nextCell.targetHp;
						}
					}
					float nextPercent = (curHurt - cell.targetHp) * 1f / (nextCell.targetHp - cell.targetHp);
					this.Broadcast<int, object>(DgMsgID.GUILD_CHALL_HP_CHANGE, (int)Parent.BuddyID, new object[] { cell.level, curHurt, nextCell.targetHp, nextPercent });
				}

				return bNoFullTargetHurt;
			}
			return false;
		}
		/// <summary>
		/// 基础属性的添加 
		/// 服务器的怪物包括其他玩家 会下发
		/// 客户端的怪物包括其他玩家(会根据模板自己生成)和傀儡 客户端下发附加属性
		/// 客户端玩家属性都需要下发
		/// </summary>
		public void AddAttrByReason(int reason, AttrDict attr, bool bForceRefresh = false)
		{
			// Stores the caller's dictionary object itself for this reason, replacing any earlier
			// one; later changes by the caller show up at the next RefreshAttr. Reasons used here
			// are 0 for the base, 1 for buffs and 5 for conditions.
			subAttr[reason] = attr;
			if (bForceRefresh)
				RefreshAttr ();
		}
		public void ModifyAttrByReaseon(int reason, AttrID attrID, long val, bool forceRefresh = true)
		{
			ModifyAttrByReaseon(reason, (int)attrID, val, forceRefresh);
		}
		public void ModifyAttrByReaseon(int reason, int attrID, long val, bool forceRefresh = true)
		{
			// Creates an empty layer for an unknown reason, then applies the change through
			// AttrDict.ModifyAttr; reason 0 changes m_basisAttr itself. Refresh is on by default.
			if(!subAttr.ContainsKey(reason))
				subAttr[reason] = new AttrDict();
			subAttr[reason].ModifyAttr(attrID, val);
			if (forceRefresh)
				RefreshAttr ();
		}
		public void RemoveAttr(int reason)
		{
			// No refresh follows. RefreshAttr only writes keys present in the summed layers, so
			// ids found only in the removed layer keep their last value in final.
			subAttr.Remove(reason);
		}

		/// <summary>
		/// 用于GM指令以及动态技能修改属性
		/// </summary>
		public void ChangeAttrBtGm(AttrID id, long value)
		{   
			// Writes final directly and re-derives; because no layer changes, the next RefreshAttr
			// puts the layer value back for ids present in any layer.
			SetAttr(id, value);

			RefreshFinal();
		}
        /// <summary>
        /// 用于GM指令重设属性
        /// </summary>
        public void ResetAttrBtGm(AttrID id)
        {
            // Restores one id in final to its m_basisAttr value, ignoring buff and other layers,
            // and fires its refresh handler.
            long currentValue = m_basisAttr.GetAttr(id);
            SetAttr(id, currentValue);
            RefreshFinal();
        }
        /// <summary>
        /// 用于GM指令重设属性
        /// </summary>
        public void ResetAllAttrBtGm(AttrID[] ids)
        {
            // Same as ResetAttrBtGm for a list of ids, with one RefreshFinal at the end.
            foreach (var id in ids)
            {
                long currentValue = m_basisAttr.GetAttr(id);
                SetAttr(id, currentValue);
            }
            RefreshFinal();
        }

        public void ResetAllAttrBtGm()
        {
            // Copies every m_basisAttr entry into final, firing the level, tired and HP handlers
            // along the way, then re-derives once.
            foreach (var item in m_basisAttr.GetDict())
            {
                SetAttr(item.Key, item.Value);
            }
            RefreshFinal();
        }

        /// <summary>
        /// Scratch dictionary cleared at the start of each RefreshAttr and filled with the sum of
        /// all layers.
        /// </summary>
        private AttrDict dictCaculeAttr = new AttrDict ();
		public void RefreshAttr()
		{
			// Sums every subAttr layer with AttrDict's + operator, copies the result into final,
			// re-derives, and keeps current HP proportional when max HP changes.
			dictCaculeAttr.Clear ();
			foreach(AttrDict dict in subAttr.Values)
			{
				dictCaculeAttr += dict;
			}

			// Taken before final changes so the old max is still there for the HP rescale.
			long oldHpMax = final.GetAttr ((int)AttrID.role_hp_max);

			// Only keys in the sum are written; keys set only in final keep their values.
			foreach (KeyValuePair<int, long> kv in dictCaculeAttr.GetDict ()) 
			{
				final.OverwriteAttr (kv.Key, kv.Value);
			}

			//attr计算完成后 开始公式计算
			RefreshFinal();

			// Skipped when the old max is 0, as on first load, so starting HP is set by the Init
			// functions instead.
			if (oldHpMax > 0)
			{
				long hpMax = final.GetAttr ((int)AttrID.role_hp_max);

				long deltaHpMax = hpMax - oldHpMax;
				//非生命值变化
				if (deltaHpMax != 0)
				{
					long curHp = GetAttr (AttrID.role_hp);
					//刷新属性重新计算当前血量 当前血量 = （新生命上限 / 之前生命上限）* 当前血量
					curHp = (curHp * (deltaHpMax + oldHpMax)) / oldHpMax;

					SetCurHp (curHp);
				}
			}
		}
		// 初始化属性，需要使用任何基础属性请调用此函数
		public void InitFromHeroSeed(GameData.LSHeroSeedData seed)
		{
			// Takes the flat and per-mille bonuses from the seed first, because the Fresh formulas
			// run by the later RefreshAttr read these fields.
			additional_hp 				= seed.additional_hp;
			additional_def 				= seed.additional_normal_def;
			additional_normal_attack 	= seed.additional_normal_attack;
			additional_skill_attack 	= seed.additional_skillattack;
			additional_skill_def 		= seed.additional_skilldef;
			// Ratios of zero or less fall back to 1000; the current HP percent falls back only
			// when negative.
			additional_hp_ratio 		= seed.additional_hp_ratio <= 0 ? 1000 : seed.additional_hp_ratio;
			additional_cur_hp_ratio 	= seed.cur_hp_percent < 0 ? 1000 : seed.cur_hp_percent;
			additional_def_ratio 		= seed.additional_def_ratio <= 0 ? 1000 : seed.additional_def_ratio;
			additional_attack_ratio 	= seed.additional_attack_ratio <= 0 ? 1000 : seed.additional_attack_ratio;



			additonal_skillhurtLv_ratio = seed.additonal_skillhurtLv_ration <= 0 ? 1000 : seed.additonal_skillhurtLv_ration;

			//装备属性等
			if (seed.props != null)
			{
				// Seed props go into m_basisAttr before the template loads, so template writes to
				// the same ids replace them; InitFromPlayerTemplate also runs InitFightAttr, which
				// replaces the combat ids, while InitBaseAttrFromHeroSeedTempID keeps them.
				foreach (BattlePropItem item in seed.props)
				{
					m_basisAttr.OverwriteAttr (item.id, (long)item.value);
				}
			}

			// 根据使用环境，使用本地模板或是服务器数据
			if (seed.bReadLocalBattleAttr)
				InitFromPlayerTemplate(seed.templateID);
			else
				InitBaseAttrFromHeroSeedTempID(seed.templateID);

			// The seed level goes straight into final without firing the level handler; a later
			// RefreshAttr writes the summed role_level back over it when the layers hold one.
			final.OverwriteAttr ((int)AttrID.role_level, (long)seed.level);

			// Practice seeds enable the HP restore and the HP floor of 1.
			needUpdatePractice = (game.seedType == CopyAndSceneType.practice);

		}

		/// <summary>
		/// 角色将领点击的属性金
		/// </summary>
		/// <param name="templateID">Template ID.</param>
		public void InitBaseAttrFromHeroSeedTempID(int templateID)
		{
			// Loads only base data from the template, relying on seed props for combat values,
			// then refreshes even when the template is missing.
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData (templateID);
			if (null != htd)
			{
				InitBaseAttr (htd);
				InitMagicItemRatio(templateID);				
			}
			RefreshAttr ();

			long orgHpMax, hpMax;
			orgHpMax = hpMax = GetAttr (AttrID.role_hp_max); //ls编解码

			// Starting HP = max * per-mille / 1000, capped at max: max 10000 at 600 gives 6000, at
			// 1200 gives 10000.
			hpMax *= additional_cur_hp_ratio;
			hpMax /= 1000;
			if (orgHpMax < hpMax)
				hpMax = orgHpMax;
			final.OverwriteAttr ((int)AttrID.role_hp, hpMax);

			// Team energy starts full; teamAttr was created by ResetData.
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
		}
		public void InitFromPlayerTemplate(int templateID)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData (templateID);
			
			if (null != htd)
			{
				// Loads base and combat values from the template, then starts at full HP and full
				// energy.
				InitBaseAttr (htd);
				InitFightAttr (htd);
				InitMagicItemRatio(templateID);
			}
			RefreshAttr();
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));//ls编解码
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
		}
		public void InitFromMonsterTemplate(int templateID)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData(templateID);

			if (htd != null)
			{
				// Builds a monster in a fixed order: template, guild-challenge cell attributes
				// without refresh, copy difficulty, tower, abyss and practice scaling on
				// m_basisAttr, then one RefreshAttr. Each scaling step works on the values the one
				// before left.
				InitBaseAttr (htd);
				InitFightAttr (htd);                              
			}

			CheckGuildChallengeAttr (false, 0);
			RefreshCopyDiffAttr();
			RefreshTowerDiffAttr();
			RefreshAbyssDiffAttr();
			RefreshPracticeCourtAttr();
			RefreshAttr();                                        
			// A big boss in the daily running-hero scene with a positive stored HP starts at that
			// share of max: 2500 of 10000 gives a quarter. Every other case starts at full HP.
			if (IsBigBoss)
			{
				int sceneType = game.BattleSeedData.type;
				if (game.BattleSeedData.running_hero_boss_hp > 0 && (int)sceneType == (int)CopyAndSceneType.daily_runninghero)
				{
					if (game.BattleSeedData.running_hero_boss_hp > 0)
					{
						float percent = game.BattleSeedData.running_hero_boss_hp / 10000f;
						// The share is capped at 1 and the float product truncated by the long
						// cast.
						percent = percent < 1 ? percent : 1;
						long hpT = (long)(GetAttr(AttrID.role_hp_max) * percent);
						final.OverwriteAttr((int)AttrID.role_hp, hpT);
					}
					else
					{
						final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
					}
				}
				else
				{
					final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
				}
			}
			else
			{
				final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
			}

			// Hides the HUD HP bar for monsters.
			if(Parent.HudComp != null)
				Parent.HudComp.SetHpSliderVisible(false);	                                        
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
			// Runs after the HP set above, so boss damage from the seed is subtracted from full
			// HP.
			FreshGuildCopyBossHP();

			needUpdatePractice = (game.seedType == CopyAndSceneType.practice);
		}
				
		public void InitFromSceneManagerTemplate(int templateID)
		{
			// Like InitFromMonsterTemplate but without the guild, practice, HP-share, energy and
			// HUD steps.
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData (templateID);
			
			if (null != htd)
			{
				InitBaseAttr (htd);
				InitFightAttr (htd);
			}
			RefreshCopyDiffAttr();
			RefreshTowerDiffAttr();
			RefreshAbyssDiffAttr();
			RefreshAttr();

			// Starts at full HP; team energy is not reset here.
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
		}
		public void InitFromSummonTemplate(int templateID, int attrExtendRatio, LSEntity owner)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData (templateID);
			if (htd != null) 
			{
				InitBaseAttr (htd);
				if (attrExtendRatio > 0 && owner != null) 
				{
					// Inherits every owner value in the id range [role_normal_attack,
					// role_attr_inherit_end) scaled by the percent: owner attack 2000 at 50 gives
					// 1000. Values of zero or less are skipped and keep what InitBaseAttr left;
					// the range relies on those ids being numbered in a row.
					for (int i = (int)AttrID.role_normal_attack; i < (int)AttrID.role_attr_inherit_end; i++ )
					{
						AttrID attrId = (AttrID)i;
						// Reads the owner's final values, so owner buffs active at that moment are
						// inherited too.
						long val = owner.Attribute.GetAttr (attrId);

						if (val <= 0)
							continue;

						m_basisAttr.OverwriteAttr (attrId, val * attrExtendRatio / 100);
					}
				}
				else 
				{
					// Without a ratio or owner, the summon uses its own template combat values.
					InitFightAttr(htd);
				}
			}
			
			RefreshCopyDiffAttr();
			RefreshAttr();

			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);

			// Summons start with full HP and full team energy.
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
		}
		/// <summary>
		/// 初始化镜像相关属性
		/// 备注：其实可以于pvp用InitFromMonsterTemplate，但是因为模板设置不对，而且服务器不知道是否pvp，暂时保留，
		/// 之后更改
		/// </summary>
		/// <param name="templateID">Template I.</param>
		public void InitFromNpcTemplate(int templateID)
		{
			// Template id 0 returns at once, leaving attributes as they were.
			if (templateID == 0)
				return;

			EntityTempData tempData = DataLayer.Instance.entityTempData;
			HeroTplData htd = tempData.GetheroTempData (templateID);
			if (null != htd)
			{
				InitBaseAttr (htd);
				InitFightAttr (htd);
			}
			RefreshAttr();

			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);

		}

		public void InitFromBrokenTemplate(int templateID)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			BrokenTplData bttd = tempData.GetEntityTempByID(templateID) as BrokenTplData;
			if (null != bttd)
			{
				//复用血量
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, bttd.nBrokenCount);	//ls编解码
				//碰撞区域
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX,bttd.nBlockAreaX);
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY,bttd.nBlockAreaY);
				//触发区域
				m_basisAttr.OverwriteAttr((int)AttrID.role_trigger_x,bttd.nTriggerAreaX);
				m_basisAttr.OverwriteAttr((int)AttrID.role_trigger_y,bttd.nTriggerAreaY);
				BrokenTemplateData = bttd;
				RoleMat = bttd.nRoleMat;
				// A zero break count makes the entity unaimable by raising the cannot-be-aimed
				// counter.
				if(bttd.nBrokenCount == 0)
					IncreaceAimedCountRef();
			}

			RefreshAttr();

			// Broken entities start with HP equal to their break count through role_base_hp_max.
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
		}
		public void InitFromCopyItemTemplate(int templateID)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			EntityTplData pbt = tempData.GetEntityTempByID(templateID) as EntityTplData;
			if (null != pbt)
			{
				// A direct cast, so a template that is not DropedTplData throws
				// InvalidCastException. The pick-up area is square, the same value on both axes.
				GameData.DropedTplData dritd = (GameData.DropedTplData)pbt;
				//拾取区域
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX,dritd.nPickUpArea);
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY,dritd.nPickUpArea);
			}
			RefreshAttr();
		}
		/// <summary>
		/// 初始化陷阱模板数据
		/// </summary>
		public void InitFromPitTemplate(int templateID)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			PitTplData pbt = tempData.GetEntityTempByID(templateID) as PitTplData;
			if (null != pbt)
			{
				// Pit templates fill the name fields and every combat id of m_basisAttr here, with
				// no separate combat loader.
				heroName = pbt.strDescription;
				ModelName = pbt.GetModelName();

				heroDescription = pbt.strName;
				m_basisAttr.OverwriteAttr((int)AttrID.role_ID, pbt.nTemplateID);
				m_basisAttr.OverwriteAttr((int)AttrID.role_sight, (long)pbt.nSight);
				m_basisAttr.OverwriteAttr((int)AttrID.role_jump_up	, (long)(int)pbt.dJumpStartingSpeed);
				m_basisAttr.OverwriteAttr((int)AttrID.role_jump_down, (long)(int)pbt.dJumpDownSpeed);

				//等级 
				m_basisAttr.OverwriteAttr((int)AttrID.role_level, (long)pbt.nLevel);
				//经验 
				m_basisAttr.OverwriteAttr((int)AttrID.role_exp, (long)pbt.nExp);
				//品质 
				m_basisAttr.OverwriteAttr((int)AttrID.role_quality, (long)pbt.nQuality);
				//战力 
				m_basisAttr.OverwriteAttr((int)AttrID.role_fight, (long)pbt.nFight);
				//攻击
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_attack, (long)pbt.nNormalAttack);
				//防御 
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_defence, (long)pbt.nNormalDefence);
				//生命 
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, pbt.lMaxLife);
				//伤害减免-等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_reduceDamageLv	, (long)pbt.nReduceDamageLv	);
				//伤害减免-固定值
				m_basisAttr.OverwriteAttr((int)AttrID.role_reduceDamageInt	, (long)pbt.nReduceDamageInt	);
				//角色-人形等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_renxinglv	, (long)pbt.nRenxingLv	);
				//角色-暴击等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojilv	, (long)pbt.nBaojiLv	);
				//角色-暴击增伤等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_level	, (long)pbt.nBaojiHurtLV	);
				//角色-暴击减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_ignore_level	, (long)pbt.nBaojiHurtIgnoreLV	);
				//角色-基础技能伤害等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_damage_level	, (long)pbt.nBaseSkillDamageLV	);
				//角色-基础技能伤害穿透等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_ignore_level	, (long)pbt.nBaseSkillIgnoreLV	);
				//角色-普通技能伤害等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_damage_level	, (long)pbt.nNormalSkillDamageLV	);
				//角色-普通技能伤害穿透等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_ignore_level	, (long)pbt.nNormalSkillIgnoreLV	);
				//角色-大招技能伤害等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_big_damage_level	, (long)pbt.nBigSkillDamageLV	);
				//角色-大招技能伤害穿透等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_big_ignore_level	, (long)pbt.nBigSkillIgnoreLV	);
				//角色-魔器穿透等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_magic_ignrore_level	, (long)pbt.nMagicIgnoreLV	);
				//角色-伤害加成等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_damageAdd_level	, (long)pbt.nDamageAddLV	);
				//角色-伤害穿透等级加成
				m_basisAttr.OverwriteAttr((int)AttrID.role_damageIgnore_level	, (long)pbt.nDamageIgnoreLV	);
				//角色-无属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_null_damage_level	, (long)pbt.nNullDamageLV	);
				//角色-金属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_metal_damage_level	, (long)pbt.nMetalDamageLV	);
				//角色-木属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_wood_damage_level	, (long)pbt.nWoodDamageLV	);
				//角色-水属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_water_damage_level	, (long)pbt.nWaterDamageLV	);
				//角色-火属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_flame_damage_level	, (long)pbt.nFireDamageLV	);
				//角色-土属性伤害加成等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_earth_damage_level	, (long)pbt.nEarthDamageLV	);
				//角色-无属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_null_defend_level	, (long)pbt.nNullDefendLV	);
				//角色-金属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_metal_defend_level	, (long)pbt.nMetalDefendLV	);
				//角色-木属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_wood_defend_level	, (long)pbt.nWoodDefendLV	);
				//角色-水属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_water_defend_level	, (long)pbt.nWaterDefendLV	);
				//角色-火属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_flame_defend_level	, (long)pbt.nFireDefendLV	);
				//角色-土属性伤害减免等级
				m_basisAttr.OverwriteAttr((int)AttrID.role_earth_defend_level	, (long)pbt.nEarthDefendLV	);
				m_basisAttr.OverwriteAttr((int)AttrID.role_final_defence, (long)pbt.nNormalDefence);
				m_basisAttr.OverwriteAttr((int)AttrID.role_hp_max, pbt.lMaxLife);
				m_basisAttr.OverwriteAttr((int)AttrID.role_beHit_Count, (long)pbt.nBeHitMaxCount);//ls编解码
				// Attack delay in seconds is converted to frames with LS_FRAME_RATE and truncated.
				m_basisAttr.OverwriteAttr((int)AttrID.role_attack_beDelay	, (long)(int)( pbt.dAttackDelay *LSDefine.LS_FRAME_RATE)	);
				m_basisAttr.OverwriteAttr((int)AttrID.role_attack_warningSkillID, (long)pbt.nAttackWarningSkillID);
				//AI选项
				m_basisAttr.OverwriteAttr((int)AttrID.role_camp, (long)pbt.nCamp);
				//占格
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX, (long)pbt.nBlockNumX);
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY, (long)pbt.nBlockNumY);
				//反击控制
				m_basisAttr.OverwriteAttr((int)AttrID.role_hit_result, (long)pbt.nHitResult);
				//默认空闲时长
				m_basisAttr.OverwriteAttr((int)AttrID.role_bron_idleTime, (long)pbt.nBornIdleTime.Value);
				m_basisAttr.OverwriteAttr((int)AttrID.role_dead_for_commander, (long)pbt.nDeadForCommanderID);
				// Skill speed final starts at 1 in the base for pits.
				m_basisAttr.OverwriteAttr((int)AttrID.role_skill_speed_final, 1L);
				canNotBeAttack = pbt.bCanNotbeAttack;
				actionKind = pbt.strPitActionKind;

				DeadForCommanderID = pbt.nDeadForCommanderID;
				RoleMat = pbt.nRoleMat;
				ChestHeight = pbt.nChestHeight;
				PitTemplateData = pbt;
			}


			GameData.PvmData dataPvM = DataLayer.Instance.pvmData;
			GameData.TblGroupData dataGroup = dataPvM.GetGroupData (game.GameModel.GrounpID);
			// With no group data or in a secret-area group, the mythic level scaling is applied to
			// the base before the refresh.
			if (dataGroup == null || dataGroup.typeId == (int)GameData.eGroupType.GT_TerSecrectArea)
				DoSecreAreaFightAttr ();

			RefreshAttr();

			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);

		}


		/// <summary>
		/// 技能跳跃：求出最终跳跃点，设置好跳跃点类型
		/// </summary>
		public void InitFromJumpPointTemplate(int templateID, JumpPointParam jpParam)
		{
			EntityTempData tempData = DataLayer.Instance.entityTempData;
			JumpPointTplData pbt = tempData.GetEntityTempByID(templateID) as JumpPointTplData;
			// Only floor area and jump parameters are taken; the refresh keeps final in step with
			// the layers.
			if (null != pbt)
			{
				EntityFloorAeraX = pbt.nAreaX;
				EntityFloorAeraY = pbt.nAreaY;
				PointParam = jpParam;
			}

			RefreshAttr();
		}

		void RefreshCopyDiffAttr()
		{
			GameData.PvmData dataPvM = DataLayer.Instance.pvmData;
			GameData.SceneDirInfoData dataSceneDir = DataLayer.Instance.sceneDirInfo;
			GameData.sCopyInfo CopyInfo = null;
			// Without copy info it logs and returns before any scaling, including the team bonus
			// at the end.
			dataSceneDir.GetAllCopyInfo(game.GameModel.GrounpID, game.GameModel.CopyID, ref CopyInfo);
			if (CopyInfo == null)
			{
				LSLog.LogError("RefreshCopyDiff_Attr ： 得不到副本数据");
				return;
			}
			GameData.sCopyDiffParamTbl DiffParam = CopyInfo.copyDiffParamTbl;
				
			// In running-hero challenges the base values are first replaced by the fight-make
			// table row, and the percent params below apply to those.
			if(game.seedType == CopyAndSceneType.challenge_runninghero)
				DoFightMakeAttr();
				
			GameData.TblGroupData dataGroup = dataPvM.GetGroupData (game.GameModel.GrounpID);
			if (dataGroup == null || dataGroup.typeId == (int)GameData.eGroupType.GT_TerSecrectArea)
				DoSecreAreaFightAttr ();

			// Each param is a percent applied to the base; 0 or less keeps the value: attack 1000
			// at 150 becomes 1500. All values are read before any write.
			long normalAttackVal = (DiffParam.normalAttackParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_normal_attack) : (m_basisAttr.GetAttr(AttrID.role_normal_attack) * DiffParam.normalAttackParam / 100);
			long normalDefenseVal = (DiffParam.normalDefenseParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_normal_defence) : (m_basisAttr.GetAttr(AttrID.role_normal_defence) * DiffParam.normalDefenseParam / 100);
			long HPVal = (DiffParam.HPParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_base_hp_max) : (m_basisAttr.GetAttr(AttrID.role_base_hp_max) * DiffParam.HPParam / 100);
			long baojiLevelVal = (DiffParam.baojiLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baoji) : (m_basisAttr.GetAttr(AttrID.role_baoji) * DiffParam.baojiLevelParam / 100);
			long renxingLevelVal = (DiffParam.renxingLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_renxing) : (m_basisAttr.GetAttr(AttrID.role_renxing) * DiffParam.renxingLevelParam / 100);
			long mingzhongLevelVal = (DiffParam.mingzhongLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_mingzhong) : (m_basisAttr.GetAttr(AttrID.role_mingzhong) * DiffParam.mingzhongLevelParam / 100);
			long shanbiLevelVal = (DiffParam.shanbiLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_huibi) : (m_basisAttr.GetAttr(AttrID.role_huibi) * DiffParam.shanbiLevelParam / 100);
			long baojihurtVal = (DiffParam.baojihurtParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt) * DiffParam.baojihurtParam / 100);
			long baojihurtignoreVal = (DiffParam.baojihurtignoreParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurtIgnore) : (m_basisAttr.GetAttr(AttrID.role_baojiHurtIgnore) * DiffParam.baojihurtignoreParam / 100);
			long definitelyhurtVal = (DiffParam.definitelyhurtParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_definitely_hurt) : (m_basisAttr.GetAttr(AttrID.role_definitely_hurt) * DiffParam.definitelyhurtParam / 100);
			long definitelyhurtignoreVal = (DiffParam.definitelyhurtignoreParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_definitely_hurt_ignore) : (m_basisAttr.GetAttr(AttrID.role_definitely_hurt_ignore) * DiffParam.definitelyhurtignoreParam / 100);
			// twoLevelParam scales all six level-type ids together.
			long twoLevelBaojiLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojilv) : (m_basisAttr.GetAttr(AttrID.role_baojilv) * DiffParam.twoLevelParam / 100);
			long twoLevelRenxingLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_renxinglv) : (m_basisAttr.GetAttr(AttrID.role_renxinglv) * DiffParam.twoLevelParam / 100);
			long twoLevelMingzhongLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_mingzhonglv) : (m_basisAttr.GetAttr(AttrID.role_mingzhonglv) * DiffParam.twoLevelParam / 100);
			long twoLevelShanbiLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_huibilv) : (m_basisAttr.GetAttr(AttrID.role_huibilv) * DiffParam.twoLevelParam / 100);
			long twoLevelBaojihurtVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt_level) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt_level) * DiffParam.twoLevelParam / 100);
			long twoLevelBaojihurtignoreVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt_ignore_level) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt_ignore_level) * DiffParam.twoLevelParam / 100);

			m_basisAttr.OverwriteAttr((int)AttrID.role_normal_attack, normalAttackVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_normal_defence, normalDefenseVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, HPVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baoji, baojiLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_renxing, renxingLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_mingzhong, mingzhongLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_huibi, shanbiLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt, baojihurtVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurtIgnore, baojihurtignoreVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_definitely_hurt, definitelyhurtVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_definitely_hurt_ignore, definitelyhurtignoreVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojilv, twoLevelBaojiLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_renxinglv, twoLevelRenxingLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_mingzhonglv, twoLevelMingzhongLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_huibilv, twoLevelShanbiLevelVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_level, twoLevelBaojihurtVal);
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_ignore_level, twoLevelBaojihurtignoreVal);

			// Element params depend on the base element: its own element takes the advantage
			// params, one fixed element the weak params, the other three the other params. Metal's
			// weak is flame, wood's metal, water's earth, fire's water and earth's wood. Other
			// element values, and the null element ids, are not scaled.
			switch ((FiveElements)this.baseFiveElement)
			{
			case FiveElements.METAL: 
				{
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.advantageAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.weakAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.advantageAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.weakAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.advantageAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.weakAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.advantageAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.weakAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));
					
					break;
				}
			case FiveElements.WOOD:
				{
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.advantageAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.weakAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.advantageAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.weakAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.advantageAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.weakAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.advantageAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.weakAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));

					break;
				}
			case FiveElements.WATER:
				{
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.advantageAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.weakAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.advantageAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.weakAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.advantageAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.weakAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.advantageAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.weakAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));

					break;
				}
			case FiveElements.FIRE:
				{
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.advantageAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.weakAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.advantageAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.weakAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.advantageAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.weakAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.advantageAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.weakAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));

					break;
				}
			case FiveElements.EARTH:
				{
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.advantageAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.weakAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.advantageAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.weakAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.advantageAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.weakAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.advantageAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.weakAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));

					break;
				}
			}
			// Adds the party-size bonus to the per-mille ratios; it runs on each call, so repeated
			// calls add again.
			DoTeamMonsterAddAttr();
		}

		long SetAttrValueWithParam(AttrID attrid, int value, int paramRate = 100)
		{
			// value 0 or less keeps the base; otherwise base * value / paramRate, e.g. 400 at 125
			// gives 500.
			return value <= 0 ? m_basisAttr.GetAttr (attrid) : (m_basisAttr.GetAttr (attrid) * value / paramRate);
		}

		void RefreshTowerDiffAttr()
		{
			GameData.TblGroupData dataGroup = DataLayer.Instance.pvmData.GetGroupData (game.GameModel.GrounpID);
			// Only in tower groups. IsBoss reads final, so it uses the monster type from the last
			// RefreshAttr or direct write.
			if (dataGroup != null && dataGroup.typeId == (int)GameData.eGroupType.GT_Tower)
			{
				GameData.TowerData dataTower = DataLayer.Instance.townerData;
				int mCurTowerid = game.BattleSeedData.towerID;
				bool mIsBoss = IsBoss;
				Dictionary<GameData.AttrID, int> dictAttr = dataTower.GetLevelAttrDict (mCurTowerid, mIsBoss);
				if (dictAttr != null)
				{
					foreach (var item in dictAttr)
					{
						AttrID attrid = item.Key;
						int ratio = item.Value;

						long attrValue = m_basisAttr.GetAttr (attrid);

						// Percent per id: 120 raises by a fifth, 100 keeps, 0 zeroes; integer
						// division truncates.
						long retValue = (attrValue * ratio) / 100;
						m_basisAttr.OverwriteAttr (attrid, retValue);
					}
				}
			}
		}

		void RefreshAbyssDiffAttr()
		{
			GameData.sCopyInfo copyInfo = game.CurCopy.GetCopyInfoData ();
			// Same percent scaling for distorted copies, keyed by copy id, level and boss flag.
			if (copyInfo != null && copyInfo.copyTbl.copyType == GameData.eGroupType.GT_DistortedCopy)
			{
				int levelID = game.BattleSeedData.levelID;
				int copyID 	= copyInfo.copyTbl.nCopyId;

				// 根据副本层数和boss获取副本难度属性
				var dictAttr = DataLayer.Instance.abyssData.GetCopyLevelAttrDict (copyID, levelID, IsBoss);

				if (dictAttr != null)
				{
					foreach (var item in dictAttr)
					{
						AttrID attrid = item.Key;
						int ratio 	  = item.Value;
						long attrValue = m_basisAttr.GetAttr (attrid);

						long retValue = (attrValue * ratio) / 100;
						m_basisAttr.OverwriteAttr (attrid, retValue);
					}
				}
			}
			return;
		}
		public void RefreshPracticeCourtAttr(int level)
		{
			// Resets final from m_basisAttr, then writes the level's table values into final
			// directly, not as ratios, and re-derives. The values live only in final, so a later
			// RefreshAttr replaces any id that also sits in a layer.
			if(DataLayer.Instance.practiceCourtData.practiceLvAttr.ContainsKey(Parent.TemplateID) && DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID].ContainsKey(level))
			{
				Dictionary<AttrID, int> dictAttr = DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID][level];
				ResetAllAttrBtGm();
				foreach (var item in dictAttr)
				{
					AttrID attrid = item.Key;
					int ratio 	  = item.Value;
					// SetAttr fires handlers, so level or HP ids in the table send their messages.
					SetAttr (attrid, ratio);
				}
				RefreshFinal();
			}
		}
		public void RefreshPracticeCourtAttr()
		{
			// At load time the level 1 values are written into m_basisAttr, so RefreshAttr carries
			// them.
			int level = 1;
			GameData.sCopyInfo copyInfo = game.CurCopy.GetCopyInfoData ();
			if (copyInfo != null && copyInfo.copyTbl.copyType == GameData.eGroupType.Gt_PracticeCourt &&
				DataLayer.Instance.practiceCourtData.practiceLvAttr.ContainsKey(Parent.TemplateID) && DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID].ContainsKey(level))
			{
				Dictionary<AttrID, int> dictAttr = DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID][level];
				foreach (var item in dictAttr)
				{
					AttrID attrid = item.Key;
					int ratio 	  = item.Value;
					m_basisAttr.OverwriteAttr (attrid, ratio);
				}
			}
		}

		void DoTeamMonsterAddAttr()
		{
			// Bonuses are looked up by group and the number of player seeds: 1000 plus an HpParam
			// of 200 makes max HP 1.2 times.
			int mTeamMemNum = game.BattleSeedData.listPlayerSeeds.Count;
			var pGroupAdd = DataLayer.Instance.pvmData.GetMonsterAddByGroup (game.GameModel.GrounpID, mTeamMemNum);
			if (pGroupAdd != null)
			{
				additional_hp_ratio 				+= pGroupAdd.HpParam;
				additional_def_ratio 				+= pGroupAdd.commonDefence;
				additional_attack_ratio 			+= pGroupAdd.commonAttack;
			}
		}
		
		void FreshGuildCopyBossHP()
		{
			int monsterType = (int)final.GetAttr ((int)GameData.AttrID.role_monster_type);
			// For boss and small-boss types outside the running-hero scene, HP = max minus seed
			// damage, written to final without SetCurHp's clamp.
			if(monsterType == (int)GameData.eMonsterType.boss || monsterType == (int)GameData.eMonsterType.smallboss)
			{
				int sceneType = game.BattleSeedData.type;
				if (sceneType != (int)CopyAndSceneType.daily_runninghero)
				{
					final.OverwriteAttr ((int)AttrID.role_hp, final.GetAttr((int)AttrID.role_hp_max) - game.BattleSeedData.boss_cur_bedamage);
				}	
			}
		}

		Tableload.StrucCTblFightMakeEntityAttr GetFightMakeEntityAttr()
		{
			// Finds the row whose difficulty key matches the seed and whose level equals the local
			// player's level; null when none matches.
			Tableload.StrucCTblFightMakeEntityAttr result = null;
			int teamLevel = GetTeamLevel ();
			foreach (var kv in tablemgr.Instance.g_oTblFightMakeEntityAttr.m_hTblFightMakeEntityAttr)
			{
				if (kv.Key != game.BattleSeedData.running_hero_difficulty)
					continue;
				List<Tableload.StrucCTblFightMakeEntityAttr> attrList = kv.Value;
				if (attrList == null)
					continue;
				for (int i = 0; i < attrList.Count; i++)
				{
					if (teamLevel == attrList[i].m_nLevel)
					{
						result = attrList[i];
						break;
					}
				}
			}
			return result;
		}

		public int GetTeamLevel()
		{
			GameData.LSBattleSeedData seedData = game.BattleSeedData;
			// Team level is the local player seed's level.
			return seedData.lsLocalPlayerSeedData.nPlayerLevel;
		}
			
		void DoFightMakeAttr()
		{
			// Replaces base combat values with the table's absolute values rather than scaling
			// them; a missing row leaves the base untouched.
			Tableload.StrucCTblFightMakeEntityAttr fightAttr = GetFightMakeEntityAttr ();			
			if (fightAttr != null)
			{
				long normalAttackValue = 0;
				long normalDefenseValue = 0;
				long maxHealthValue = 0;
				long baojiValue = 0;
				long renxingValue = 0;
				long mingzhongValue = 0;
				long shanbiValue = 0;
				long baojiHurtValue = 0;
				long baojiHurtIgnoreValue = 0;
				long definitelyHurtValue = 0;
				long definitelyHurtIgnoreValue = 0;
				long baojiRateValue = 0;
				long renxingRateValue = 0;
				long mingzhongRateValue = 0;
				long shanbiRateValue = 0;
				long baojiHurtRateValue = 0;
				long baojiIgnoreRateValue = 0;
				long advantageAttrHurtValue = 0;
				long otherAttrHurtValue = 0;
				long weakAttrHurtValue = 0;
				long advantageAttrDefenseValue = 0;
				long otherAttrDefenseValue = 0;
				long weakAttrDefenseValue = 0;
				long advantageAttrHurtRateValue = 0;
				long otherAttrHurtRateValue = 0;
				long weakAttrHurtRateValue = 0;
				long advantageAttrIgnoreRateValue = 0;
				long otherAttrIgnoreRateValue = 0;
				long weakAttrIgnoreRateValue = 0;
						
				int role_monster_type = (int)m_basisAttr.GetAttr (AttrID.role_monster_type);

				normalAttackValue = fightAttr.m_nNormalAttack;
				normalDefenseValue = fightAttr.m_nNormalDefence;
				maxHealthValue = fightAttr.m_nLife;
				baojiValue = fightAttr.m_nBaojiLevel;
				renxingValue = fightAttr.m_nRenxingLevel;
				mingzhongValue = fightAttr.m_nMingzhongLevel;
				shanbiValue = fightAttr.m_nShanbiLevel;
				baojiHurtValue = fightAttr.m_nBaojiHurt;
				baojiHurtIgnoreValue = fightAttr.m_nBaojiHurtIgnore;
				definitelyHurtValue = fightAttr.m_nDefinitelyHurt;
				definitelyHurtIgnoreValue = fightAttr.m_nDefinitelyHurtIgnore;
				baojiRateValue = fightAttr.m_nBaojiRate;
				renxingRateValue = fightAttr.m_nRenxingRate;
				mingzhongRateValue = fightAttr.m_nMingzhongRate;
				shanbiRateValue = fightAttr.m_nShanbiRate;
				baojiHurtRateValue = fightAttr.m_nBaojiHurtRate;
				baojiIgnoreRateValue = fightAttr.m_nBaojiIgnoreRate;
				advantageAttrHurtValue = fightAttr.m_nAdvantageAttrHurt;
				otherAttrHurtValue = fightAttr.m_nOtherAttrHurt;
				weakAttrHurtValue = fightAttr.m_nWeakAttrHurt;
				advantageAttrDefenseValue = fightAttr.m_nAdvantageAttrDefence;
				otherAttrDefenseValue = fightAttr.m_nOtherAttrDefence;
				weakAttrDefenseValue = fightAttr.m_nWeakAttrDefence;
				advantageAttrHurtRateValue = fightAttr.m_nAdvantageAttrHurtRate;
				otherAttrHurtRateValue = fightAttr.m_nOtherAttrHurtRate;
				weakAttrHurtRateValue = fightAttr.m_nWeakAttrHurtRate;
				advantageAttrIgnoreRateValue = fightAttr.m_nAdvantageAttrIgnoreRate;
				otherAttrIgnoreRateValue = fightAttr.m_nOtherAttrIgnoreRate;
				weakAttrIgnoreRateValue = fightAttr.m_nWeakAttrIgnoreRate;

				// These writes are absolute, so the difficulty percents in RefreshCopyDiffAttr are
				// applied on top of them.
				m_basisAttr.OverwriteAttr ((int)AttrID.role_normal_attack, normalAttackValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_normal_defence, normalDefenseValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_base_hp_max, maxHealthValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baoji, baojiValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_renxing, renxingValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_mingzhong, mingzhongValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_huibi, shanbiValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt, baojiHurtValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurtIgnore, baojiHurtIgnoreValue);
		        m_basisAttr.OverwriteAttr ((int)AttrID.role_definitely_hurt, definitelyHurtValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_definitely_hurt_ignore, definitelyHurtIgnoreValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojilv, baojiRateValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_renxinglv, renxingRateValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_mingzhonglv, mingzhongRateValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_huibilv, shanbiRateValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt_level, baojiHurtRateValue);
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt_ignore_level, baojiIgnoreRateValue);
				
				// Element values map to the base element with the same advantage, weak and other
				// pattern as RefreshCopyDiffAttr.
				switch ((FiveElements)baseFiveElement)
				{
				case FiveElements.METAL: 
					{
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, advantageAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, weakAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, advantageAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, weakAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, advantageAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, weakAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, advantageAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, weakAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
						break;
					}
				case FiveElements.WOOD:
					{
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, advantageAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, weakAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, advantageAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, weakAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, advantageAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, weakAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, advantageAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, weakAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
						break;
					}
				case FiveElements.WATER:
					{
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, advantageAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, weakAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, advantageAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, weakAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, advantageAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, weakAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, advantageAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, weakAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
						break;
					}
				case FiveElements.FIRE:
					{
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, advantageAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, weakAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, advantageAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, weakAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, advantageAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, weakAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, advantageAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, weakAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
						break;
					}
				case FiveElements.EARTH:
					{
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, advantageAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, weakAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, advantageAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, weakAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, advantageAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, weakAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, advantageAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, weakAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
						break;
					}
				}
			}
		}

		void DoSecreAreaFightAttr()
		{
			GameData.MysteryData dataMystery = DataLayer.Instance.mysteryData;
			// Each id from the mythic-level table is scaled as a percent of its base value, e.g.
			// 2000 at 150 becomes 3000.
			int mThrillNumber = game.BattleSeedData.mythic_level;
			// 根据副本层数获取副本难度属性
			var dictAttr = dataMystery.GetLevelExtraInfo (mThrillNumber);

			if (dictAttr != null)
			{
				foreach (var item in dictAttr)
				{
					AttrID attrid = item.Key;
					long ratio 	  = item.Value;
					long attrValue = m_basisAttr.GetAttr (attrid);
				
					long retValue = (attrValue * ratio)/100;
					m_basisAttr.OverwriteAttr (attrid, retValue );
				}
			}

		}
		/// <summary>
		/// 获得魔器伤害比率
		/// </summary>
		/// <returns>The magic item damage ratio.</returns>
		/// <param name="id">Identifier.</param>
		public int GetMagicRatioByItemId(int id)
		{
			// Unknown item ids get LS_TEN_THOUSAND_RATE.
			if (dictMagicItemDamageRatio.ContainsKey(id))
			{
				return dictMagicItemDamageRatio[id];
			}
			return LSDefine.LS_TEN_THOUSAND_RATE;
		}
		public EHero GetHeroType()
		{
			EHero retVal = EHero.none;
			// Maps six known strings to EHero values; null or any other string gives EHero.none,
			// since a null string falls to default in a C# switch.
			switch (heroType)
			{
				case "huangyun":
					retVal = EHero.huangyun;
					break;
				case "guanyu":
					retVal = EHero.guanyu;
					break;
				case "zhugeliang":
					retVal = EHero.zhugeliang;
					break;
				case "zhaoyun":
					retVal = EHero.zhaoyun;
					break;
				case "zhangjiao":
					retVal = EHero.zhangjiao;
					break;
				case "zhangfei":
					retVal = EHero.zhangfei;
					break;
				default:
					break;
			}
			return retVal;
		}
		#region 能量值SetGet	
		public int MaxTeamEnergy
		{
			get
			{
				// Returns 0 when there is no team attribute object.
				if (teamAttr != null)
				{
					return teamAttr.teamMaxEnergy;
				}
				return 0;
			}
		}
		public int TeamCurEnergy
		{
			get
			{
				if (teamAttr != null)
				{
					return teamAttr.TeamCurEnergy;
				}
				return 0;
			}
		}

		public int TeamCurCollectEnergy
		{
			get
			{
				if (teamAttr != null)
				{
					return teamAttr.TeamCurCollectEnergy;
				}
				return 0;
			}
			set
			{
				teamAttr.TeamCurCollectEnergy = value;
			}
		}

		public int TeamMaxCollectEnergy
		{
			get
			{
				// The max comes from the config; teamAttr only decides between that and 0.
				if (teamAttr != null)
				{
					return DataLayer.Instance.gameConfigData.m_nCollectEnergyMax;
				}
				return 0;
			}
		}

		public int TeamCurCollectEnergyStage
		{
			get
			{
				if (teamAttr != null)
				{
					return teamAttr.TeamCurEnergyStage;
				}
				return 0;
			}
			set
			{
				teamAttr.TeamCurEnergyStage = value;
			}
		}

		/// <summary>
		/// 强制设置当前能量值
		/// </summary>
		/// <param name="value">Value.</param>
		public void OverwriteTeamCurEnergy(int value)
		{
			// A value of 0 returns without change; others are clamped to [0, max], broadcast and
			// shown on the HUD as a fraction of max, e.g. 150 with max 100 becomes 100.
			if (value == 0)
				return;
            if (teamAttr != null)
            {
                int outVal = value;
                if (outVal < 0)
                    outVal = 0;
                if (outVal > teamAttr.teamMaxEnergy)
                    outVal = teamAttr.teamMaxEnergy;

                teamAttr.TeamCurEnergy = outVal;

                // Broadcasts the entity, the new value and both ids, then sets the HUD fraction.
                this.Broadcast<LSEntity, int, long, long>(DgMsgID.ENERGY_CHANGE,
                    Parent, outVal, Parent.BuddyID, Parent.PlayerGUID);

                float value2 = (float)outVal / (float)teamAttr.teamMaxEnergy;
                Parent.HudComp.SetMpValue(value2);
            }
		}

		/// <summary>
		/// Sets the full team curenergy.
		/// </summary>
		public void SetFullTeamCurEnergy()
		{
			// Passes max as a delta; ModifyTeamCurEnergy clamps the sum to max.
			this.ModifyTeamCurEnergy(teamAttr.teamMaxEnergy);
		}

		/// <summary>
		/// 增减能量值
		/// </summary>
		/// <param name="delta">Delta.</param>
		public void ModifyTeamCurEnergy(int delta)
		{
			// Zero deltas and gains at full energy return early with no messages. Otherwise the
			// sum is clamped to [0, max], and the game message carries the requested amount rather
			// than the applied one: current 90, max 100, delta 30 stores 100 and reports 30.
			if (delta == 0)
				return;

			int retVal = teamAttr.TeamCurEnergy;
			int max = teamAttr.teamMaxEnergy;

			if (delta > 0 && retVal >= max)
				return;

			if (teamAttr != null)
			{
				retVal += delta;
				if (retVal < 0)
					retVal = 0;
                if (retVal > max)
                    retVal = max;

                teamAttr.TeamCurEnergy = retVal;

				if (delta > 0)
				{
					game.ProcessGameMsg (Parent.EntityWorld, (int)DgGameMsg.GameMsg_MpAdd, Parent, delta);
				}
				else
				{
					// Losses are reported as a positive amount with the minus message.
					game.ProcessGameMsg (Parent.EntityWorld, (int)DgGameMsg.GameMsg_MpMinus, Parent, -delta);
				}

				if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
					game.DebugLogger.LogDebug (string.Format ("ModifyTeamCurEnergy SeatID {0} TemplateID {1} Energy {2}", Parent.SeatIndex, Parent.TemplateID, retVal), Parent.EntityWorld, GameLogModule.lockstep);

				// The HUD gets the fill fraction; the energy broadcast carries the entity, value
				// and ids.
				float value = (float)retVal / (float)max;

				this.Broadcast<LSEntity, int, long, long>(DgMsgID.ENERGY_CHANGE,
				    Parent, retVal, Parent.BuddyID, Parent.PlayerGUID);

				Parent.HudComp.SetMpValue(value);
			}
		}
		#endregion
		#region 怒气值设置
		public int TeamCurRage
		{
			get
			{
				if (teamAttr != null)
				{
					return teamAttr.teamCurRage;
				}
				return 0;   
			}
		}
		public void OverwriteCurRage(int value)
		{
			if (teamAttr != null)
			{
				// Clamps to [0, config max rage]; unlike energy, 0 is applied. Local players and
				// others get different message ids.
				int retVal = value;
				if (retVal < 0)
					retVal = 0;
				if (retVal > GameData.DataLayer.Instance.gameConfigData.m_nMaxRage)
					retVal = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage;

				teamAttr.teamCurRage = retVal;

				if(Parent.IsLocalPlayer)
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE, retVal, Parent.BuddyID);
				else
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE_OTHER, retVal, Parent.BuddyID);

				// The HUD shows rage in points: max 300 with 3 points gives 100 per point, so rage
				// 250 shows 2.5.
				int ragePointValue = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage / GameData.DataLayer.Instance.gameConfigData.m_nMaxRagePoint;
				float value2 = (float)retVal / (float)ragePointValue;

				Parent.HudComp.SetAngerValue(value2);
			}
		}
		public void ModifyTeamCurRage(int delta)
		{
			if (teamAttr != null)
			{
				int retVal = teamAttr.teamCurRage;
				// Same clamp, messages and HUD update as OverwriteCurRage, applied to the sum; a
				// zero delta still sends them.
				retVal += delta;
				if (retVal < 0)
					retVal = 0;
				if (retVal > GameData.DataLayer.Instance.gameConfigData.m_nMaxRage)
					retVal = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage;

				teamAttr.teamCurRage = retVal;

				if(Parent.IsLocalPlayer)
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE, retVal, Parent.BuddyID);
				else
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE_OTHER, retVal, Parent.BuddyID);

				int ragePointValue = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage / GameData.DataLayer.Instance.gameConfigData.m_nMaxRagePoint;
				float value = (float)retVal / (float)ragePointValue;

				Parent.HudComp.SetAngerValue(value);
			}
		}
		#endregion
		#region 蓄能值设置
		/// <summary>
		/// 在这里请不要添加业务逻辑,只做属性修改
		/// 添加请参考:CollectEnergyComp.OnUseSkillEnergyChange(int energy, int stage)
		/// </summary>
		/// <param name="energy">Energy.</param>
		/// <param name="stage">Stage.</param>
		public void ModifyTeamCurCollectEnergy(int energy, int stage)
		{
			if (teamAttr != null && Parent.CollectEnergyComp != null)
			{
				// All logic lives in the collect-energy component; this only forwards when both it
				// and teamAttr exist.
				Parent.CollectEnergyComp.OnUseSkillEnergyChange(energy, stage);
			}
		}

		#endregion
		/// <summary>
		/// Sets the attack data.
		/// 这种伤害信息为不固订技能参数的伤害信息（譬如普通攻击等）
		/// </summary>
		public void MakeAttackData(int damageCount, byte[] damageActives, Dictionary<int, GameData.XplCommon.AttackPhysEffect> dict,
									GameData.DamageEx souDamage,
									GameData.XplCommon.AttackPhysEffect physData,
									int nInterVal, 
									bool bAutoClear,
									int nHitDelayTime,List<int> damagePhysEffectIndex)
		{
			// Builds damage data from scratch for attacks without a skill template. The damage
			// dictionary is copied entry by entry into new objects, so the source DamageEx is not
			// shared.
			damageData = LSDamageData.Clear;
			damageData.sAttackPower = SAttackPower.Clear;


			damageData.damageActives = damageActives;
			damageData.HitMaxCount = damageCount;
			damageData.sAttackPower.refDamage = new GameData.DamageEx ();
			damageData.sAttackPower.refDamage.dictAttr = new Dictionary<int, GameData.SectionAttrValue> ();
			damageData.sAttackPower.refDamage.eEleType = souDamage.eEleType;
			foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in souDamage.dictAttr) 
			{
				GameData.SectionAttrValue sectionAttrValue = new GameData.SectionAttrValue ();
				sectionAttrValue.nSection = kv.Value.nSection;
				sectionAttrValue.nValue = kv.Value.nValue;
				damageData.sAttackPower.refDamage.dictAttr.Add (kv.Key, sectionAttrValue);
			}
			// Hit counting starts at index 0 with one hit added per step.
			damageData.nHitAddCount = 1;
			damageData.sPhysData = physData;
			damageData.nCurIndex = 0;
			damageData.nHurtInterval = nInterVal;

			damageData.bAutoClear = bAutoClear;
			damageData.dict_sPhysData = dict;
			damageData.PhysEffectDamageIndex = damagePhysEffectIndex;

			damageData.nHitDelayFrame = nHitDelayTime;
			damageData.nAttackerPosX = (int)Parent.Transform.Pos.x;

			damageData.ClearAddRageAndEnergy ();

			// The debug record is built only when Senior lockstep logging is on; skill id and
			// level are still the cleared defaults in this overload.
			if (game.gameLogManager != null && game.gameLogManager.CanLog (GameLogModule.lockstep, LogLevel.Senior, LogType.Log))
			{
				if (damageData.sAttackPower != null)
				{
					string dictSkillAttrInfo = "eEleType:" + damageData.sAttackPower.refDamage.eEleType.ToString() + " dictAttr:";
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in damageData.sAttackPower.refDamage.dictAttr) 
					{
						dictSkillAttrInfo += string.Format ("key:{0} nValue:{1} nSection:{2}|", kv.Key, kv.Value.nValue, kv.Value.nSection);
					}
					// With an owner the record goes to the owner's list, otherwise to this
					// entity's own list.
					if (Parent.Owner != null)
					{
						if (Parent.Owner.Attribute != null)
						{
							Parent.Owner.Attribute.SetDamageSourceData (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} damageEx:{7}\r\n {8}",
								Parent.EntityWorld.GetFrameIndex (), Parent.Owner.BuddyID, Parent.Owner.TemplateID,
								Parent.BuddyID, Parent.TemplateID, 
								damageData.nSkillID, damageData.nSkillLevel, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
						}
					}
					else
					{
						damageSourceList.Add (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} damageEx:{7}\r\n {8}",
							Parent.EntityWorld.GetFrameIndex (), 0, 0,
							Parent.BuddyID, Parent.TemplateID, 
							damageData.nSkillID, damageData.nSkillLevel, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
					}
				}
			}
		}
		/// <summary>
		/// 设置纯粹的物理受击参数，仅仅用于斩杀这类型的技能
		/// </summary>
		/// <param name="physData">Phys data.</param>
		public void SetAttackDataPhysical(GameData.XplCommon.AttackPhysEffect physData)
		{

			// Everything except the physical hit data is reset, so damage values from earlier
			// attacks do not carry over.
			damageData = LSDamageData.Clear;
			damageData.sPhysData = physData;
		}

		/// <summary>
		/// Sets the attack data.
		/// </summary>
		public void MakeAttackData(string attackIndex, int damageCount, byte[] damageActives,
									GameData.SAttackPower power,
									Dictionary<int, GameData.XplCommon.AttackPhysEffect> dict,
									GameData.XplCommon.AttackPhysEffect physData,
									GameData.XplSkillTemplateNew.StructSkillTemplateNew skillTemplateData,
			int entitySkillUid, GameData.DynamicSkillDataByLevel skillDataByLevel, int nInterVal, bool bAutoClear,
			int nSkillLevel, int nHitDelayTime, bool bGroundAttack, GameData.BattleCopyItem dataItem, List<int> damagePhysEffectIndex,int MultipleAttack, 
			int forbidEscapeTime)
		{
			// Builds damage data from a skill's power, level data and item. A null power leaves
			// sAttackPower null and skips all power fields.
			damageData = LSDamageData.Clear;
			damageData.sAttackPower = SAttackPower.Clear;
			if(power != null)
			{
				damageData.sAttackPower.PercentDamage_MaxHp = power.PercentDamage_MaxHp;
				damageData.sAttackPower.nAddHitEnergy = power.nAddHitEnergy;
				damageData.sAttackPower.nAddHitEnergyMax = power.nAddHitEnergyMax;
				damageData.sAttackPower.nAddBeHitEnergy = power.nAddBeHitEnergy;
				damageData.sAttackPower.nAddBeHitEnergyMax = power.nAddBeHitEnergyMax;
				damageData.sAttackPower.nAddHitBlueEnergy = power.nAddHitBlueEnergy;
				damageData.sAttackPower.nAddHitBlueEnergyMax = power.nAddHitBlueEnergyMax;
				damageData.sAttackPower.nHurtBodyValue = power.nHurtBodyValue;

				
				// The attack index is set only when power exists.
				damageData.sAttackIndex = attackIndex;
				damageData.sAttackPower.strName = power.strName;
				damageData.sAttackPower.nDataCount = power.nDataCount;
				damageData.sAttackPower.nDamageWeight = power.nDamageWeight;
				damageData.sAttackPower.skillDamageType = power.skillDamageType;
				damageData.sAttackPower.nHitScore = power.nHitScore;
				damageData.sAttackPower.nHealWeight = power.nHealWeight;
				// The buff id list is copied into a new list; the item damage data is assigned by
				// reference.
				damageData.sAttackPower.buffIDList = new List<int>(power.buffIDList);
				damageData.sAttackPower.dictItemDamageData = power.dictItemDamageData;
				damageData.sAttackPower.refDamage = new GameData.DamageEx();
				damageData.sAttackPower.nComboGravValue = power.nComboGravValue;
				damageData.sAttackPower.nHurtProtectPoint = power.nHurtProtectPoint;
				damageData.damageActives = damageActives;
				// A positive damageCount overrides the power's data count.
				if (damageCount > 0)
					damageData.HitMaxCount = damageCount;
				else
					damageData.HitMaxCount = power.nDataCount;

				// Level damage is copied entry by entry, as in the other overload.
				if (skillDataByLevel != null)
				{
					damageData.sAttackPower.refDamage.dictAttr = new Dictionary<int, GameData.SectionAttrValue> ();
					damageData.sAttackPower.refDamage.eEleType = skillDataByLevel.m_DamageByLevel.eEleType;
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in skillDataByLevel.m_DamageByLevel.dictAttr) 
					{
						GameData.SectionAttrValue sectionAttrValue = new GameData.SectionAttrValue ();
						sectionAttrValue.nSection = kv.Value.nSection;
						sectionAttrValue.nValue = kv.Value.nValue;
						damageData.sAttackPower.refDamage.dictAttr.Add (kv.Key, sectionAttrValue);
					}
				}

				if (dataItem != null)
				{
					damageData.sAttackPower.dictItemDamageData = dataItem.GetGateItemDamage();
					damageData.sAttackPower.copyItemFiveElement = (int)dataItem.fiveElements;
					damageData.skillKind = GameData.eSkillKind.SkillKind_CopyItem;
					// Magic items record their id and, when the copy unlocks magic weapons, add
					// each nonzero skill-damage attribute from the item.
					if (dataItem.isMagic)
					{
						damageData.sAttackPower.nMagicItemId = dataItem.m_nCopyItemID;
						GameData.sCopyInfo CopyInfo = null;
						GameData.DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(game.BattleSeedData.copyID, out CopyInfo);
						if (damageData.sAttackPower.magicWeaponAttrDic == null)
							damageData.sAttackPower.magicWeaponAttrDic = new Dictionary<GameData.AttrID, int>();
						if (CopyInfo.copyTbl.unLockMagicWeapon != 0)
						{
							int value1 = dataItem.GetAttrDouble(AttrID.role_normalSkillDamage_lv_inc);
							int value2 = dataItem.GetAttrDouble(AttrID.role_normalSkillDamage_Inc);
							if (value1 != 0)
							{
								damageData.sAttackPower.magicWeaponAttrDic.Add(AttrID.role_normalSkillDamage_lv_inc, value1);
							}
							if (value2 != 0)
							{
								damageData.sAttackPower.magicWeaponAttrDic.Add(AttrID.role_normalSkillDamage_Inc, value2);

							}
						}
					}
				}
				else
				{
					// Without an item the copy-item element is 0.
					damageData.sAttackPower.copyItemFiveElement = 0;
				}
			}
			else
			{
				damageData.sAttackPower = null;
			}

			// Missiles and launchers take the owner's skill class; the current acting class then
			// replaces it when it is not -1, read from the owner for missile behavior types.
			if (Parent.IsMissile || Parent.IsMissileLauncher)
			{
				damageData.skillClass = Parent.Owner.Attribute.SkillClass;
			}
			else
			{
				damageData.skillClass = SkillClass;
			}
			//魔弹的技能强度要从挂载失效弹头的实体的技能动作里得到
			if (Parent.Behavior.GetType() == typeof(LSMissileBehavior) || Parent.Behavior.GetType() == typeof(LSMissileLauncherBehavior))
			{
				if (Parent.Owner.BehaviorData.CurActing.ActingClass != -1)
				{
					damageData.skillClass = (GameData.eSkillClass)Parent.Owner.BehaviorData.CurActing.ActingClass;
				}
			}
			else
			{
				if (Parent.BehaviorData.CurActing.ActingClass != -1)
				{
					damageData.skillClass = (GameData.eSkillClass)Parent.BehaviorData.CurActing.ActingClass;
				}
			}
			// Skill id, sort and uid are filled only with a template; otherwise they keep the
			// cleared defaults, which the debug record shows as leveldataIsNull.
			if (skillTemplateData != null)
			{
				damageData.nSkillID = (int)skillTemplateData.m_nSkillID;
				damageData.nSkillSort = skillTemplateData.m_nSort;
				damageData.nEntitySkillUid = entitySkillUid;
			}
			damageData.nHitAddCount = 1;
			damageData.sPhysData = physData;
			damageData.nCurIndex = 0;
			damageData.nSkillLevel = nSkillLevel;
			damageData.nHurtInterval = nInterVal;

			damageData.bAutoClear = bAutoClear;
			damageData.dict_sPhysData = dict;
			damageData.PhysEffectDamageIndex = damagePhysEffectIndex;

			damageData.nHitDelayFrame = nHitDelayTime;
			damageData.nAttackerPosX = (int)Parent.Transform.Pos.x;

			damageData.bGroundAttack = bGroundAttack;

			damageData.nMultipleAttack = MultipleAttack;
			damageData.forbidEscapeTime = forbidEscapeTime;
			// Forbid-escape comes from the skill component when one exists.
			if (Parent.LsSkill != null && Parent.LsSkill.SkillLogicComponent != null)
				damageData.IsForbidEscape = Parent.LsSkill.SkillLogicComponent.AttackForbidEscape;
			
			if (dataItem != null)
			{
				damageData.copyItemTalentList = dataItem.copyItemTalentServerInfo;
			}

			damageData.ClearAddRageAndEnergy ();

            //如果有连击数据,使用连击
            if (MultipleAttack > 0)
            {
                // A positive MultipleAttack selects entry MultipleAttack - 1 of the table and
                // overrides hit count and interval; the data count is cast to byte.
                GameData.MultipleAttackData multipleData = GameData.DataLayer.Instance.miscData.multipleDataList[MultipleAttack - 1];
                if (damageData.sAttackPower != null)
                    damageData.sAttackPower.nDataCount = (byte)multipleData.HitTimes;
                damageData.HitMaxCount = multipleData.HitTimes;
                damageData.nHurtInterval = multipleData.AttackIntervalFrame;
                
            }

			if (game.gameLogManager != null && game.gameLogManager.CanLog (GameLogModule.lockstep, LogLevel.Senior, LogType.Log))
			{
				if (damageData.sAttackPower != null)
				{
					string dictSkillAttrInfo = "eEleType:" + damageData.sAttackPower.refDamage.eEleType.ToString() + " dictAttr:";
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in damageData.sAttackPower.refDamage.dictAttr)
					{
						dictSkillAttrInfo += string.Format("[key:{0} nValue:{1} nSection:{2}]", kv.Key, kv.Value.nValue, kv.Value.nSection );
					}
					if (Parent.Owner != null)
					{
						if (Parent.Owner.Attribute != null)
						{
							Parent.Owner.Attribute.SetDamageSourceData (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} leveldataIsNull:{7} damageEx:{8}\r\n {9}",
								Parent.EntityWorld.GetFrameIndex (), Parent.Owner.BuddyID, Parent.Owner.TemplateID,
								Parent.BuddyID, Parent.TemplateID, 
								damageData.nSkillID, damageData.nSkillLevel, skillTemplateData == null, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
						}
					}
					else
					{
						damageSourceList.Add (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} leveldataIsNull:{7} damageEx:{8}\r\n {9}",
							Parent.EntityWorld.GetFrameIndex (), 0, 0,
							Parent.BuddyID, Parent.TemplateID, 
							damageData.nSkillID, damageData.nSkillLevel, skillTemplateData == null, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));					
					}
				}
			}
		}

		public void DoAttackHurt (long damage, LSEntity attacker, bool bCritical = false)
		{
			// The debug no-kill switch drops every hit; entities of kind 4 go to DoAttackHurtRuder
			// instead.
			if (GameData.DebugModel.bNoKill)
				return;
			if (Parent.Kind == 4)
				DoAttackHurtRuder (damage,attacker);
			else
				DoAttackHurtNormal (damage, attacker, bCritical);
		}

		private void DoAttackHurtNormal(long damage, LSEntity attacker, bool bCritical)
		{

			// Dead entities and non-positive damage are ignored, with no messages.
			if (!IsAlive)
				return;
			if(damage <= 0)
				return;

			// Records the hit frame for the practice HP restore.
			LastBeAttackTime = Parent.EntityWorld.GetFrameIndex ();

			// The running total counts damage before shields and drives guild challenge levels.
			allDamageValue += damage;
			//被击之前计算护盾
			if (finalShieldValue > 0)
			{
				// Shields absorb first; the returned remainder, cast to int, is what reaches HP.
				damage = OverwriteFinalShieldValue(damage);
			}

			long oldHp = GetAttr (AttrID.role_hp);
			long hp = oldHp;
			// Guild challenge bosses lose no HP here; their progress follows allDamageValue
			// instead.
			if (!CheckIsGuildChallengeBoss())
			{
				hp = oldHp - damage;

			}
			long hpMax = GetAttr (AttrID.role_hp_max);

			if (Parent.AwakeTri != null)
				Parent.AwakeTri.OnEntityHurt (Parent.BuddyID, Parent.PlayerGUID);
			
			//不死状态则保留血量
			if (hp <= 0) 
			{
				// Un-dead entities undo a lethal hit: 100 HP taking 150 gives -50, then back to
				// 100.
				if (unDead)
				{
					hp = hp + damage;
				}
			}

			if (hp <= 0) 
			{
				// Scenario monsters and practice entities are kept at 1 HP instead of dying.
				if (game.scenarioManager.IsScenarioMonster(Parent.BuddyID) 
					|| needUpdatePractice)
				{
					hp = 1;
				}
			}

			// overflow from the guild table forces the death path even with HP above 0.
			bool overflow = false;
			if (CheckIsGuildChallengeBoss())
			{
				overflow = CheckGuildChallengeAttr(true, allDamageValue);
			}
			else
			{
				if (IsBoss)
				{
					// The boss broadcast carries the unclamped HP, which may be negative.
					this.Broadcast<int, long, long>(DgMsgID.BOSS_HP_CHANGED, (int)Parent.BuddyID, hp, damage);
				}

				if (IsMonster || Parent.IsCharacter)
				{
					HPChangeParam param = new HPChangeParam();
					// Characters are identified by PlayerGUID, everything else by BuddyID.
					param.nNetID = Parent.IsCharacter ? Parent.PlayerGUID : Parent.BuddyID;
					param.nDamage = damage;
					param.nCurHp = hp;
					param.bCritical = bCritical;
					// A five-element shield value replaces the steady shield value when both
					// exist.
					if (Parent.SteadyShieldComp != null && Parent.SteadyShieldComp.MaxBodyValue() > 0)
					{
						param.nCurSteadyShield = Parent.SteadyShieldComp.CurBodyValue();
					}
					if (Parent.FiveSteadyComp != null && Parent.FiveSteadyComp.GetShieldMax() > 0)
					{
						param.nCurSteadyShield = Parent.FiveSteadyComp.GetCurrentShieldValue();					
					}
					// These modes always report a normal element relation; elsewhere it comes from
					// the attacker's current element against this entity's, and stays default with
					// no attacker.
					if (game.seedType == CopyAndSceneType.tsports ||
						game.seedType == CopyAndSceneType.free_fight ||
						game.seedType == CopyAndSceneType.free_fight_2v2)
					{
						param.relation = FiveEleRelation.NORMAL;
					}
					else
					{
						if (attacker != null)
							param.relation = FiveEleData.GetFiveEleRelation((FiveElements)attacker.Attribute.curFiveElements, (FiveElements)this.curFiveElements);						
					}
					Parent.ProcessMsg<HPChangeParam, bool>((int)DgMsgID.BE_ATTACK_HP, param, IsBoss, MsgDispatchDir.eLOCAL);
					Parent.ProcessMsg<HPChangeParam, bool>((int)DgMsgID.HurtOrRecover, param, IsBoss, MsgDispatchDir.Forward);

					this.Broadcast<HPChangeParam, bool>(DgMsgID.ATTACK_HP, param, IsBoss);                    
				}
			}
            // SetCurHp clamps to [0, max] and fires the HP handler.
            SetCurHp(hp);


			//死亡机制
			if (hp <= 0 || overflow)
			{
				hp = 0;

				bool isBeatHuoIng = false;
				// An entity rising from a hit, or in the air, dies with the eFrom_HuoShao type;
				// m_NotHitFly turns the rising check off.
				if (Parent.Behavior != null && !m_NotHitFly)
				{
					if (Parent.BehaviorData.CurBeHitActing != null)
					{
						if (Parent.BehaviorData.CurBeHitActing.beHitActingData != null)
						{
							isBeatHuoIng = Parent.BehaviorData.CurBeHitActing.beHitActingData.m_nSpeedY > 0;
						}
					}
				}
				var deadType = (Parent.Transform.InAir || isBeatHuoIng) ? DeadType.eFrom_HuoShao : DeadType.normal;

                //设置死亡状态
                this.DeathORAliveFlag = eDeathORAlive.Dead;
                //执行死亡逻辑
                Parent.Behavior.DoDead(deadType, attacker);

                //实体的技能攻击被打断，容错逻辑
                if (Parent.LsSkill != null)
                	Parent.LsSkill.StorageSkillReset();

                // Death subscribers run after the behavior and the skill reset.
                if (OnEntityDead != null)
                {
                    OnEntityDead();
                }
			}
			// HP is re-read after clamping; percents use integer math, e.g. 250 of 1000 gives 25,
			// and a max of 0 reports 100.
			oldHp = GetAttr (AttrID.role_hp);
			this.Broadcast<object, object, DgMsgID>(DgMsgID.ROLE_HP_PERCENT, Parent.BuddyID,(hpMax == 0 ? 100 : oldHp * 100 / hpMax), DgMsgID.ROLE_HP_PERCENT);
			this.Broadcast<object, object, DgMsgID>(DgMsgID.ENTITY_HP_PERCENT, Parent.BuddyID,(hpMax == 0 ? 100 : oldHp * 100 / hpMax), DgMsgID.ENTITY_HP_PERCENT);

			if (Parent.BuffSystem != null)
			{
				hpMax = (hpMax == 0) ? 100 : hpMax;
			}

			if (OnEntityHurt != null)
			{
				// Hurt subscribers get the ids even when the hit was lethal.
				OnEntityHurt(Parent.BuddyID, (attacker == null) ? 0 : attacker.BuddyID);
			}
		}

		private void DoAttackHurtRuder(long damage, LSEntity attacker)
		{

			if (!IsAlive)
				return;
			if(damage <= 0)
				return;

			// The damage is handed to the behavior, which the cast requires to be an
			// LSRuderBehavior, otherwise it throws InvalidCastException.
			if(Parent.Behavior != null)
			{
				((LSRuderBehavior)Parent.Behavior).DoAttackHurtRuder(damage);
			}

		}

		public void SetCurHp(long nHp)
		{
            // Clamps to [0, max] before writing, then updates the HUD with the new fraction.
            long max = GetAttr(AttrID.role_hp_max);
			SetAttr (AttrID.role_hp, (nHp < 0) ? 0
				: (nHp > max) ? max : nHp);

			if(Parent.HudComp != null)
				Parent.HudComp.SetHpValue ((float)GetAttr (AttrID.role_hp) / (float)GetAttr(AttrID.role_hp_max));
		}

		/// <summary>
		/// 改变当前血量值
		/// </summary>
		/// <param name="nHp">N hp.</param>
		/// <param name="bAdd">If set to <c>true</c> (the default, as the heal effects that leave it out mean) b add.</param>
		public void ChangeCurHp(long nHp, bool bAdd = true)
		{
			// Zero does nothing. Heals are capped at max and show only the amount actually gained:
			// 900 of 1000 healed by 300 stores 1000 and shows 100. Losses are floored at 0 without
			// running the death path.
			if (nHp == 0)
				return;
			
			long curHp = GetAttr (AttrID.role_hp);
            long max = GetAttr(AttrID.role_hp_max);
			if (bAdd)
			{
                long curHp2 = curHp;
                curHp += nHp;
                SetAttr(AttrID.role_hp, curHp > max ? max : curHp);
                long detaHp = GetAttr(AttrID.role_hp) - curHp2;
                if(detaHp > 0)
                {
                    this.Broadcast<LSEntity, AttrID, LVector3, long>(DgMsgID.BATTLE_ADD_HUREFFECT,
                        Parent, AttrID.role_base_hp_max, Parent.Visual.GetU3DPos(), detaHp);
                }
            }
			else
			{
				curHp -= nHp;
				SetAttr(AttrID.role_hp, (curHp < 0) ? 0 : curHp);//死亡判断
			}
		}

		public void SetAttackPhysData(GameData.XplCommon.AttackPhysEffect sPhysData)
		{
			damageData.sPhysData = sPhysData;
		}
		public void SetAttackSkillClass(eSkillClass skillClass)
		{
			// Writes SkillClass on Parent.Attribute rather than on this field directly.
			Parent.Attribute.SkillClass = skillClass;
		}

		#region 物理碰撞体临时初始设置
		/// <summary>
		/// 设置碰撞区域属性
		/// </summary>
		public void MakeBlockAttr()
		{
			// Drop items register a pickup area with DropedArea; other entities add a blocker at
			// their current position.
			if (Parent.IsDropItem)
			{
                game.GroundPickManager.AddGroundEntity(Parent, (int)GetAttr(AttrID.role_blockX), (int)GetAttr(AttrID.role_blockY), DropedArea);
            }
            else
            {
				game.GroundPickManager.AddBlocker (Parent.Transform.Pos, (int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY), true);
            }
		}

		/// <summary>
		/// 移除碰撞区域属性
		/// </summary>
		public void RemoveBlockAttr()
		{
			// For non-drop entities removal passes false to AddBlocker, at the position they have
			// now.
			if (Parent.IsDropItem)
				game.GroundPickManager.RemoveGroundEntity (Parent, (int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY));
			else
				game.GroundPickManager.AddBlocker (Parent.Transform.Pos,(int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY), false);
		}

		#endregion
		#region 技能属性
		public long GetAttrBySortAndType (eAttrSkillUseType useType, int nSort, bool startCoolDown = false)
		{
			// Per-slot and all-slot values are summed for the four skill types; passive and none
			// read only the slot id. nSort is an offset, so slots must be numbered in a row, e.g.
			// slot 2 reads role_skill1_cd_start + 2 plus role_skill1_cd_start_all.
			long ret = 0;
			switch (useType)
			{
			case eAttrSkillUseType.eAttrSkillUseType_1:
				ret += GetAttr ((AttrID)(AttrID.role_skill1_cd_start + nSort));
				ret += GetAttr (AttrID.role_skill1_cd_start_all);
				break;
			case eAttrSkillUseType.eAttrSkillUseType_Combi:
				ret += GetAttr ((AttrID)(AttrID.role_unite_skill1_cd_enable + nSort));
				ret += GetAttr (AttrID.role_unite_skill_cd_enable_all);
				break;
			case eAttrSkillUseType.eAttrSkillUseType_2:
				ret += GetAttr ((AttrID)(AttrID.role_skill2_cd_start + nSort));
				ret += GetAttr (AttrID.role_skill2_cd_start_all);
				break;
			case eAttrSkillUseType.eAttrSkillUseType_Unite:
				ret += GetAttr ((AttrID)(AttrID.role_all_skill1_cd_enable + nSort));
				ret += GetAttr (AttrID.role_all_skill_cd_enable_all);
				break;
			case eAttrSkillUseType.eAttrSkillUseType_Passive:
				ret = GetAttr ((AttrID)(AttrID.role_skill_passive_talent1_onoff + nSort));
				break;
			case eAttrSkillUseType.eAttrSkillUseType_None:
				ret = GetAttr ((AttrID)(AttrID.role_skill1_cd_enable + nSort));
				break;
			default:
				break;
			}
			// With startCoolDown set, the cooldown start message is sent only when the entity has
			// a nonzero BuddyID.
			if (startCoolDown && Parent != null)
			{
				long NetID = Parent.PlayerGUID;
				long BuddyID = Parent.BuddyID;
				if (BuddyID != 0)  //这里属性可能在服务器上
					Parent.ProcessMsg<eAttrSkillUseType, object[]>((int)DgMsgID.SKILL_COOLDOWN_START,
						useType, new object[]{ NetID, BuddyID, nSort }, MsgDispatchDir.eLOCAL);
			}
			return ret;
		}
		#endregion
		#region 能被瞄准的属性
		/// <summary>
		/// Increaces the aimed count ref.
		/// </summary>
		public void IncreaceAimedCountRef()
		{
			// Each increase needs a matching decrease before the entity can be aimed at again.
			cannotBeAimedCountRef++;
		}

		/// <summary>
		/// Decreaces the aimed count ref.
		/// </summary>
		public void DecreaceAimedCountRef()
		{
			cannotBeAimedCountRef--;
			// Extra decreases stop at 0 rather than going negative.
			if (cannotBeAimedCountRef < 0)
				cannotBeAimedCountRef = 0;
		}

		/// <summary>
		/// Clears the aimed count ref.
		/// </summary>
		public void ClearAimedCountRef()
		{
			// Clears all outstanding increases at once.
			cannotBeAimedCountRef = 0;
		}

		/// <summary>
		/// Determines whether this instance is canbe aimed.
		/// </summary>
		/// <returns><c>true</c> if this instance is canbe aimed; otherwise, <c>false</c>.</returns>
		public bool IsCanbeAimed()
		{
			// Aimable only with no outstanding increases.
			return cannotBeAimedCountRef == 0 ? true : false;
		}
		#endregion
		#region 数值访问
		public long GetHp ()
		{
			return GetAttr (AttrID.role_hp);
		}
		public long GetMP ()
		{
			// Energy comes from the team attribute, while max rage reads role_mana_max.
			return teamAttr.TeamCurEnergy;
		}
		public long GetMaxHP ()
		{
			return GetAttr (AttrID.role_hp_max);
		}
		public long GetMaxMP ()
		{
			return teamAttr.teamMaxEnergy;
		}
		public long GetMaxRage ()
		{
			return GetAttr (AttrID.role_mana_max);
		}
		#endregion
		#region 自杀
		/// <summary>
		/// Sets the kill self.
		/// </summary>
		public void SetKillSelf()
		{
			m_bIsKillSelf = true;
		}

		/// <summary>
		/// Gets the kill self.
		/// </summary>
		/// <returns><c>true</c>, if kill self was gotten, <c>false</c> otherwise.</returns>
		public bool GetKillSelf()
		{
			return m_bIsKillSelf;
		}
		#endregion

		public void ShowPvmBossPanel()
		{
			// Only monster types build the panel, using the template for name, icon and level and
			// final for HP.
			if (this.IsMonster)
			{
				GameData.EntityTempData heroTempData = GameData.DataLayer.Instance.entityTempData;
				GameData.HeroTplData htd = heroTempData.GetheroTempData (Parent.TemplateID);

				GameData.HPProParam hpParam = new GameData.HPProParam ();
				hpParam.nNetID = Parent.BuddyID;

				hpParam.strBossName = htd.strDescription;
				if (string.IsNullOrEmpty (htd.strIconAtlas) || htd.strIconAtlas == "")
				{
					hpParam.strAtlasName = "";
				}
				else
				{
					hpParam.strAtlasName = htd.strIconAtlas;
				}
				hpParam.strHeadName = htd.stricon;
				
				
				hpParam.nBossLevel = htd.nLevel;

				// At least one bar; each bar holds max divided by the bar count, e.g. 10000 over 3
				// bars gives 3333.
				int hpBarCount = 1;
				if (htd.nHPCount > hpBarCount)
				{
					hpBarCount = htd.nHPCount;
				}

				hpParam.nHPMaxCount = hpBarCount;
				hpParam.nHPCurCount = hpBarCount;
				hpParam.lBossCurHP = GetAttr (AttrID.role_hp);
				hpParam.lBossTargetHP = GetAttr (AttrID.role_hp);
				hpParam.lBossMaxHP = GetAttr (AttrID.role_hp_max);
				hpParam.nTemlateID = (int)GetAttr (AttrID.role_ID);
				hpParam.nHPEachCount = (long)(hpParam.lBossMaxHP / hpBarCount);
				hpParam.monsterType = (int)GetAttr (AttrID.role_monster_type);
				hpParam.ele = curFiveElements;
				if (htd.cSteadyShieldData != null)
					hpParam.nMaxSteadyShield = htd.cSteadyShieldData.nSteadyShieldValue;
				// A five-element shield value replaces the steady shield value when both exist.
				if (htd.m_FiveEleShieldData != null)
					hpParam.nMaxSteadyShield = htd.m_FiveEleShieldData.nFiveElements;

				// Bosses also start the boss music when the scene visual exists.
				if (IsBoss)
				{
					if (game.CurScene != null)
					{
						if (game.CurScene.SceneVisual != null)
						{
							game.CurScene.SceneVisual.PlayBossBGM();
						}
					}
				}
				// Weak-state fields always start cleared.
				hpParam.curSteadyShieldWeekTime = 0;
				hpParam.m_SteadyShieldWeekTime = 0;
				hpParam.m_isInWeak = false;

				this.Broadcast<HPProParam> (DgMsgID.SM_LifeProbar, hpParam);
			}
		}
		#region 魔盾强度计算
		void RefreshFinalShieldValue()
		{
			// finalShieldValue is the sum of every shield factor, e.g. 300 and 200 give 500;
			// DoAttackHurtNormal only routes damage through shields while it is above 0.
			finalShieldValue = 0;
			var enumrator = shieldFactors.GetEnumerator ();
			while (enumrator.MoveNext ()) 
			{
				finalShieldValue += enumrator.Current.Value;
			}
		}
		/// <summary>
		/// 设置技能强度buffDataID(被动技能的效果buff) 0代表无等级变化
		/// </summary>
		/// <param name="modifier">Modifier.</param>
		/// <param name="value">Value.</param>
		public void OverwriteShieldValue (int modifier, int value)
		{
			// Updates or adds a shield. The first value seen for a key is kept in shieldSaved and
			// reported when the shield breaks; re-adding keeps the old saved value until
			// ClearShieldValue removes it.
			if (shieldFactors.ContainsKey (modifier)) {
				shieldFactors [modifier] = value;
			} else {
				shieldFactors.Add (modifier, value);
				if (!shieldSaved.ContainsKey (modifier)) {
					shieldSaved.Add (modifier, value);
				}
			}
			RefreshFinalShieldValue ();
		}

		void OverwriteShiledToRemove (int modifier, int value)
		{
			// Staging area for new shield values, so shieldFactors is not written while it is
			// being enumerated.
			if (shieldFactorsToRemove.ContainsKey (modifier)) {
				shieldFactorsToRemove [modifier] = value;
			} else {
				shieldFactorsToRemove.Add (modifier, value);
			}
		}

		int OverwriteFinalShieldValue (long delta)
		{
			// Walks shields in dictionary order, each positive one absorbing what it can. Shields
			// A 300 and B 200 against 400: A goes to 0, fires OnShieldDisappear and passes 100 on;
			// B drops to 100 and the result is 0. Used-up shields stay at 0 rather than being
			// removed.
			int remainDamageVale = (int)delta;
			if (shieldFactors.Count > 0) 
			{
				foreach (KeyValuePair<int, int> pair in shieldFactors) 
				{
					if (pair.Value > 0) 
					{
						// value is the shield left after this hit; a negative value is the damage
						// that goes on to the next shield.
						int value = pair.Value - remainDamageVale;
						if (value >= 0) 
						{
							OverwriteShiledToRemove (pair.Key, value);
							remainDamageVale = 0;
							break;
						} 
						else 
						{
							OverwriteShiledToRemove (pair.Key, 0);

							if (OnShieldDisappear != null) 
							{
								// The event reports the value saved when the shield was first
								// added, not what it absorbed last.
								if (shieldSaved.ContainsKey (pair.Key)) {
									OnShieldDisappear (pair.Key, shieldSaved [pair.Key]);
								}

							}
							remainDamageVale = -value;
						}
					}
				}
				// Staged values are applied after the loop, then the total is recomputed.
				foreach (KeyValuePair<int, int> pair in shieldFactorsToRemove) 
				{
					OverwriteShieldValue (pair.Key, pair.Value);
				}
				shieldFactorsToRemove.Clear ();
				RefreshFinalShieldValue ();
			}

			// With no shields the damage comes back unchanged apart from the int cast.
			return remainDamageVale;
		}

		/// <summary>
		/// 清空技能强度信息，在一场战斗结束后应调用（但因为清空的时机不能确保战斗结束后，保险起见，选择在开始初始化一个新场景时调用）
		/// </summary>
		/// <param name="modifier">Modifier.</param>
		public void ClearShieldValue (int modifier)
		{
			// Removes a shield and its saved value and recomputes the total; unknown keys only
			// cause the recompute.
			if (shieldFactors.ContainsKey (modifier)) {
				shieldFactors.Remove (modifier);
			}
			RefreshFinalShieldValue ();

			if (shieldSaved.ContainsKey (modifier)) {
				shieldSaved.Remove (modifier);
			}
		}
		#endregion
		#region 副本镜像技能治疗字典
		public void RemoveLSDamageAbilityDic(int uid)
		{
			// Entries are keyed by action uid; Add throws on a duplicate uid, and a param of
			// another type is stored as null by the as cast.
			LSDamageAbilityDic.Remove (uid);
		}
		public void AddLSDamageAbilityDic(RunTimeBattleAction param)
		{			
			LSDamageAbilityDic.Add(param.actionUid,param.actionParam as GameData.SkillAbilityActionParam);
		}
		#endregion
		private GameData.EntityTempData heroTemplateData
		{
			get{ return GameData.DataLayer.Instance.entityTempData;}
		}
		/// <summary>
		/// Source of the ratio bases used by every Fresh formula.
		/// </summary>
		private GameData.AttrExchangeData attrData
		{
			get{ return GameData.DataLayer.Instance.attrExchangeData;}
		}

		public void OverrideData(LSAttribute mainlogicAttr)
		{
			// Copies only team energy state, skill class, damage data and faction from another
			// instance; faction goes through SetAttr, so a handler for it would run.
			teamAttr.TeamCurEnergy = mainlogicAttr.TeamCurEnergy;
			teamAttr.TeamCurCollectEnergy = mainlogicAttr.TeamCurCollectEnergy;
			teamAttr.TeamCurEnergyStage = mainlogicAttr.TeamCurCollectEnergyStage;
			SkillClass = mainlogicAttr.SkillClass;
			damageData = mainlogicAttr.damageData;
			SetAttr(AttrID.role_faction, mainlogicAttr.GetAttr(AttrID.role_faction) );
		}

        public override void Overwrite(LSComponent other)
        {
            // Returns at once when LSBase.HasOverwrite reports this instance; otherwise copies
            // every state field from another LSAttribute, value fields by assignment and reference
            // members by Overwrite into an existing or new object, with null copied as null.
            if (LSBase.HasOverwrite(this))
                return;

            // Refresh handlers and event delegates are not copied, so they stay bound to this
            // instance.
            if (other is LSAttribute)
            {
                var otherActual = other as LSAttribute;
                if (otherActual.dictMagicItemDamageRatio == null)
                    dictMagicItemDamageRatio = null;
                else
                {
                    if (this.dictMagicItemDamageRatio == null)
                        this.dictMagicItemDamageRatio = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
                    this.dictMagicItemDamageRatio.Overwrite(otherActual.dictMagicItemDamageRatio);
                }
                if (otherActual.subAttr == null)
                    subAttr = null;
                else
                {
                    if (this.subAttr == null)
                        this.subAttr = new System.Collections.Generic.Dictionary<System.Int32, GameData.AttrDict>();
                    this.subAttr.Overwrite(otherActual.subAttr);
                }
                if (otherActual.m_basisAttr == null)
                    m_basisAttr = null;
                else
                {
                    if (this.m_basisAttr == null)
                        this.m_basisAttr = new GameData.AttrDict();
                    this.m_basisAttr.Overwrite(otherActual.m_basisAttr);
                }
                if (otherActual.final == null)
                    final = null;
                else
                {
                    if (this.final == null)
                        this.final = new GameData.AttrDict();
                    this.final.Overwrite(otherActual.final);
                }
                this.m_bIsKillSelf = otherActual.m_bIsKillSelf;
                if (otherActual.teamAttr == null)
                    teamAttr = null;
                else
                {
                    if (this.teamAttr == null)
                        this.teamAttr = new LSTeamAttr();
                    this.teamAttr.Overwrite(otherActual.teamAttr);
                }
                this.additional_hp = otherActual.additional_hp;
                this.additional_def = otherActual.additional_def;
                this.additional_normal_attack = otherActual.additional_normal_attack;
                this.additional_skill_attack = otherActual.additional_skill_attack;
                this.additional_skill_def = otherActual.additional_skill_def;
                this.additional_hp_ratio = otherActual.additional_hp_ratio;
                this.additional_def_ratio = otherActual.additional_def_ratio;
                this.additional_attack_ratio = otherActual.additional_attack_ratio;
                this.additional_cur_hp_ratio = otherActual.additional_cur_hp_ratio;
                this.additonal_skillhurtLv_ratio = otherActual.additonal_skillhurtLv_ratio;
                this.fightScore = otherActual.fightScore;
                this.heroFightScore = otherActual.heroFightScore;
                this.attackRatio = otherActual.attackRatio;
                this.beAttackRatio = otherActual.beAttackRatio;
                this.SkillClass = otherActual.SkillClass;
                // Speeds take the vector returned by Overwrite.
                this.runSpeed = this.runSpeed.Overwrite(otherActual.runSpeed);
                this.walkSpeed = this.walkSpeed.Overwrite(otherActual.walkSpeed);
                this.fightType = otherActual.fightType;
                this.deathORAliveFlag = otherActual.deathORAliveFlag;
                this.activeTime = otherActual.activeTime;
                this.bCanRevive = otherActual.bCanRevive;
                this.WaitingReviveStateTime = otherActual.WaitingReviveStateTime;
                this.strBerserkEffectID = otherActual.strBerserkEffectID;
                this.fBerserkHeight = otherActual.fBerserkHeight;
                this.fBerserkEffScale = otherActual.fBerserkEffScale;
                this.heroType = otherActual.heroType;
                this.heroName = otherActual.heroName;
                this.ModelName = otherActual.ModelName;
                this.heroDescription = otherActual.heroDescription;
                this.weaponType = otherActual.weaponType;
                this.needBeHitProtect = otherActual.needBeHitProtect;
                this.beHitNeedChangeFace = otherActual.beHitNeedChangeFace;
                this.pveAIKind = otherActual.pveAIKind;
                this.wallBounce = otherActual.wallBounce;
                this.layProtect = otherActual.layProtect;
                this.groundProtect = otherActual.groundProtect;
                this.standUpProtect = otherActual.standUpProtect;
                this.isSteady = otherActual.isSteady;
                this.IsOnGround = otherActual.IsOnGround;
                this.unDead = otherActual.unDead;
                this.actionKind = otherActual.actionKind;
                this.canNotBeAttack = otherActual.canNotBeAttack;
                this.DeadForCommanderID = otherActual.DeadForCommanderID;
                this.EntityFloorAeraX = otherActual.EntityFloorAeraX;
                this.EntityFloorAeraY = otherActual.EntityFloorAeraY;
                this.TriggerFloorAeraX = otherActual.TriggerFloorAeraX;
                this.TriggerFloorAeraY = otherActual.TriggerFloorAeraY;
                this.bLeaveScene = otherActual.bLeaveScene;
                this.nKilledScore = otherActual.nKilledScore;
                this.RoleMat = otherActual.RoleMat;
                this.baseFiveElement = otherActual.baseFiveElement;
                this.curFiveElements = otherActual.curFiveElements;
                this.nModelScaleLevel = otherActual.nModelScaleLevel;
                this.m_strElementSupport = otherActual.m_strElementSupport;
                if (otherActual.m_listElementSupport == null)
                    m_listElementSupport = null;
                else
                {
                    if (this.m_listElementSupport == null)
                        this.m_listElementSupport = new System.Collections.Generic.List<System.Int32>();
                    this.m_listElementSupport.Overwrite(otherActual.m_listElementSupport);
                }
                this.chestHeight = otherActual.chestHeight;
                if (otherActual.itemData == null)
                    itemData = null;
                else
                {
                    if (this.itemData == null)
                        this.itemData = System.Activator.CreateInstance(otherActual.itemData.GetType()) as GameData.ItemData;
                    this.itemData.Overwrite(otherActual.itemData);
                }
                if (otherActual.PointParam == null)
                    PointParam = null;
                else
                {
                    if (this.PointParam == null)
                        this.PointParam = new GameData.JumpPointParam();
                    this.PointParam.Overwrite(otherActual.PointParam);
                }
                this.sceneID = otherActual.sceneID;
                this.HurtProtect = otherActual.HurtProtect;
                this.m_NotHitFly = otherActual.m_NotHitFly;
                this.m_NotCatch = otherActual.m_NotCatch;
                this.m_NotBeatOff = otherActual.m_NotBeatOff;
                this.needUpdatePractice = otherActual.needUpdatePractice;
                this.LastBeAttackTime = otherActual.LastBeAttackTime;
                // damageData takes the result of its Overwrite call, as the speed vectors do.
                this.damageData = this.damageData.Overwrite(otherActual.damageData);
                if (otherActual.LSDamageAbilityDic == null)
                    LSDamageAbilityDic = null;
                else
                {
                    if (this.LSDamageAbilityDic == null)
                        this.LSDamageAbilityDic = new System.Collections.Generic.Dictionary<System.Int32, GameData.SkillAbilityActionParam>();
                    this.LSDamageAbilityDic.Overwrite(otherActual.LSDamageAbilityDic);
                }
                if (otherActual.beHitData == null)
                    beHitData = null;
                else
                {
                    if (this.beHitData == null)
                        this.beHitData = new GameData.BeHitData();
                    this.beHitData.Overwrite(otherActual.beHitData);
                }
                // Template data objects are shared by reference, not copied.
                this.BrokenTemplateData = otherActual.BrokenTemplateData;
                this.PitTemplateData = otherActual.PitTemplateData;
                this.Icon = otherActual.Icon;
                this.IconAtlas = otherActual.IconAtlas;
                this.HalfPic_Atlas = otherActual.HalfPic_Atlas;
                this.HalfPic = otherActual.HalfPic;
                this.UHalfPic = otherActual.UHalfPic;
                this.UnitePic_Atlas = otherActual.UnitePic_Atlas;
                this.UnitePic = otherActual.UnitePic;
                this.ElementGift = otherActual.ElementGift;
                this.cannotBeAimedCountRef = otherActual.cannotBeAimedCountRef;
                this.isMonsterFollowMaster = otherActual.isMonsterFollowMaster;
                this.m_eleWeak = otherActual.m_eleWeak;
                this.m_eleGift = otherActual.m_eleGift;
                this.weaponIndex = otherActual.weaponIndex;
                if (otherActual.shieldFactors == null)
                    shieldFactors = null;
                else
                {
                    if (this.shieldFactors == null)
                        this.shieldFactors = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
                    this.shieldFactors.Overwrite(otherActual.shieldFactors);
                }
                this.finalShieldValue = otherActual.finalShieldValue;
                this.allDamageValue = otherActual.allDamageValue;
                if (otherActual.shieldSaved == null)
                    shieldSaved = null;
                else
                {
                    if (this.shieldSaved == null)
                        this.shieldSaved = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
                    this.shieldSaved.Overwrite(otherActual.shieldSaved);
                }
                if (otherActual.shieldFactorsToRemove == null)
                    shieldFactorsToRemove = null;
                else
                {
                    if (this.shieldFactorsToRemove == null)
                        this.shieldFactorsToRemove = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
                    this.shieldFactorsToRemove.Overwrite(otherActual.shieldFactorsToRemove);
                }
                this.allEnergyAdd = otherActual.allEnergyAdd;
                this.allEnergyUse = otherActual.allEnergyUse;
                this.allRageAdd = otherActual.allRageAdd;
                this.allRageUse = otherActual.allRageUse;
                if (otherActual.attackList == null)
                    attackList = null;
                else
                {
                    if (this.attackList == null)
                        this.attackList = new System.Collections.Generic.List<LSHitContext>();
                    this.attackList.Overwrite(otherActual.attackList);
                }
                if (otherActual.targetList == null)
                    targetList = null;
                else
                {
                    if (this.targetList == null)
                        this.targetList = new System.Collections.Generic.List<LSHitContext>();
                    this.targetList.Overwrite(otherActual.targetList);
                }
                if (otherActual.damageSourceList == null)
                    damageSourceList = null;
                else
                {
                    if (this.damageSourceList == null)
                        this.damageSourceList = new System.Collections.Generic.List<System.String>();
                    this.damageSourceList.Overwrite(otherActual.damageSourceList);
                }
                if (otherActual.DropedArea == null)
                    DropedArea = null;
                else
                {
                    if (this.DropedArea == null)
                        this.DropedArea = new GameData.Matrix2x2();
                    this.DropedArea.Overwrite(otherActual.DropedArea);
                }
                this.lastLevel = otherActual.lastLevel;
                if (otherActual.dictCaculeAttr == null)
                    dictCaculeAttr = null;
                else
                {
                    if (this.dictCaculeAttr == null)
                        this.dictCaculeAttr = new GameData.AttrDict();
                    this.dictCaculeAttr.Overwrite(otherActual.dictCaculeAttr);
                }

            }
            // Base fields are copied after this class's fields, and Overwrite_Custom runs last.
            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
