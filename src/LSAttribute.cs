namespace BattleLogic
using Tableload;
{
using Tableload;
	using System;
using Tableload;
	using System.Diagnostics;
using Tableload;
	using System.Collections.Generic;
using Tableload;
	using DeepCopy;
using Tableload;
	using protocol;
using Tableload;
	using GameData;
using Tableload;

using Tableload;
	//通杀的属性类(旧版属性系统) ls_ehpfix
using Tableload;
	[Snapshot]
using Tableload;
	public class LSAttribute : LSLogicComponent 
using Tableload;
	{
using Tableload;
		public delegate void AttributeRefresh();
using Tableload;
		[IgnoreSnapshot]
using Tableload;
		private Dictionary<int, AttributeRefresh> m_dictAttributeRefresh = null;
using Tableload;

using Tableload;
		public LSDelegate<long, long> OnEntityHurt = null;
using Tableload;
		public LSDelegate OnEntityDead = null;
using Tableload;
		public LSDelegate<int, int> OnShieldDisappear = null;
using Tableload;

using Tableload;
		//团队附加属性(定点浮动界面 技能buff里的蓝量回复血量回复会加在这里)
using Tableload;
		public LSTeamAttr teamAttr = null;
using Tableload;
		//原始战力(机器人战力)
using Tableload;
		public int fightScore	= 0;
using Tableload;
		//英雄战力
using Tableload;
		public int heroFightScore = 0;
using Tableload;
		//主动技技能类型
using Tableload;
		public eSkillClass SkillClass;
using Tableload;

using Tableload;
		private eFightType fightType;
using Tableload;

using Tableload;
		private Dictionary<int, int> dictMagicItemDamageRatio = new Dictionary<int, int>();
using Tableload;

using Tableload;
		//附属性列表
using Tableload;
		private Dictionary<int, AttrDict> subAttr = new Dictionary<int, AttrDict>();
using Tableload;
		//基础属性列表
using Tableload;
		private AttrDict m_basisAttr = new AttrDict();
using Tableload;
		//最终属性,具体参考RefreshAttr()
using Tableload;
		public AttrDict final = new AttrDict();
using Tableload;

using Tableload;
		private bool m_bIsKillSelf = false;
using Tableload;
		//附加属性列表
using Tableload;
		private int additional_hp = 0;
using Tableload;
		private int additional_def = 0;
using Tableload;
		private int additional_normal_attack = 0;
using Tableload;
		private int additional_skill_attack = 0;
using Tableload;
		private int additional_skill_def = 0;
using Tableload;
		//1000放大
using Tableload;
		private int additional_hp_ratio = 1000;
using Tableload;
		private int additional_def_ratio = 1000;
using Tableload;
		private int additional_attack_ratio = 1000; 
using Tableload;
		private int additional_cur_hp_ratio = 1000;
using Tableload;
		//所有主动技技能伤害lv加成
using Tableload;
		private int additonal_skillhurtLv_ratio = 1000;
using Tableload;

using Tableload;
		public int attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
		public int beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;

using Tableload;
		private LSVector runSpeed = new LSVector (200, 0, 100);
using Tableload;
		private LSVector walkSpeed = new LSVector (100, 0, 50);
using Tableload;

using Tableload;
		protected eDeathORAlive deathORAliveFlag = eDeathORAlive.Alive;
using Tableload;
		public int activeTime = 0;
using Tableload;
		private bool bCanRevive = false;
using Tableload;
		//	技能死亡后等待时间,任意输入
using Tableload;
		public int WaitingReviveStateTime = 0;
using Tableload;
		//	   神力效果ID,为空则返回无效果
using Tableload;
		public string strBerserkEffectID = null;
using Tableload;
		//	   神力效果特效高度,若神力技能ID为空则此项无效,为0则跟随身体播放
using Tableload;
		public float fBerserkHeight = 0f;
using Tableload;
		//神力特效缩放
using Tableload;
		public float fBerserkEffScale = 0f;
using Tableload;

using Tableload;
		public int Additonal_skillhurtLv_ratio {get{ return additonal_skillhurtLv_ratio; }}
using Tableload;

using Tableload;
		public eFightType FightType{get{ return fightType; }set{fightType = value;}}
using Tableload;
		public eDeathORAlive DeathORAliveFlag{ get{ return this.deathORAliveFlag; } set{ this.deathORAliveFlag = value;}}
using Tableload;

using Tableload;
		//复活设置:根据复活技能是否有次数(如心愿石)，显示复活剩余时间和主动技能中止、玩家不可操作，修改为显示屏幕上，玩家可手动操作
using Tableload;
		public bool CanRevive{get{return this.bCanRevive;}set{this.bCanRevive = value;}}
using Tableload;
		public bool IsAlive{get{return this.deathORAliveFlag == eDeathORAlive.Alive;}}
using Tableload;
        public bool IsDead{get{return this.deathORAliveFlag == eDeathORAlive.Dead;}}
using Tableload;
		/// <summary>
using Tableload;
		/// Not alive and without a revive left. A dead entity that can still revive is not counted
using Tableload;
		/// here.
using Tableload;
		/// </summary>
using Tableload;
		public bool IsRealyDead{get{return this.deathORAliveFlag != eDeathORAlive.Alive && !CanRevive;}}
using Tableload;

using Tableload;
		//狂奔速度
using Tableload;
		public LSVector RunSpeed{ get{ return this.runSpeed; } set{this.runSpeed = value;}}
using Tableload;
		//行走速度
using Tableload;
		public LSVector WalkSpeed{ get{ return this.walkSpeed; } set{this.walkSpeed = value;}}
using Tableload;

using Tableload;

using Tableload;
		//攻击列表 定义实体的技能攻击伤害信息
using Tableload;
		private List<LSHitContext> attackList = new List<LSHitContext>();
using Tableload;
		//受击列表
using Tableload;
		private List<LSHitContext> targetList = new List<LSHitContext>();
using Tableload;
		private List<string> damageSourceList = new List<string>();
using Tableload;

using Tableload;
		//英雄类型
using Tableload;
		private string heroType;
using Tableload;
		//英雄描述
using Tableload;
		private string heroName;
using Tableload;
		//模型ModelID
using Tableload;
		public string ModelName;
using Tableload;
		//英雄名称
using Tableload;
		private string heroDescription;
using Tableload;
		//英雄武器类型
using Tableload;
		private string weaponType;
using Tableload;
		//英雄受击无敌状态
using Tableload;
		private bool needBeHitProtect = false;
using Tableload;
		//受击转身
using Tableload;
		private bool beHitNeedChangeFace = false;
using Tableload;
		//AI类型
using Tableload;
		private string pveAIKind;
using Tableload;
		//碰墙反弹
using Tableload;
		private bool wallBounce = false;
using Tableload;
		//趴地抗
using Tableload;
		private bool layProtect = false;
using Tableload;
		//跳跃抗
using Tableload;
		private bool groundProtect = false;
using Tableload;
		//落地抗是否需要恢复起跳前状态
using Tableload;
		private bool standUpProtect = false;
using Tableload;
		//是否是固定点buff
using Tableload;
		private bool isSteady = false;
using Tableload;

using Tableload;
		public bool IsOnGround = false;
using Tableload;
		private bool unDead = false;
using Tableload;

using Tableload;
		private string actionKind = null;
using Tableload;
		//=战斗用属性=
using Tableload;
		//体型占格类型
using Tableload;
		public int EntityFloorAeraX = 0;
using Tableload;
		public int EntityFloorAeraY = 0;
using Tableload;
		//体型触发区类型
using Tableload;
		public int TriggerFloorAeraX = 0;
using Tableload;
		public int TriggerFloorAeraY = 0;
using Tableload;
		//是否主动离开场景(玩家：主动离开地图，怪物：出界离开)
using Tableload;
		//		true ：是
using Tableload;
		//		false：否
using Tableload;
		public bool bLeaveScene = false;
using Tableload;
		public int nKilledScore = 0;
using Tableload;

using Tableload;
		//角色的属性枚举说明:神将的时候根据属性判断
using Tableload;
		public int RoleMat = 0;
using Tableload;
		//原始五行
using Tableload;
		public int baseFiveElement = 0;
using Tableload;
		//当前五行元素
using Tableload;
		public int curFiveElements = 0;
using Tableload;
		
using Tableload;
		//模型尺寸
using Tableload;
		public int nModelScaleLevel = 0;
using Tableload;

using Tableload;
		private string m_strElementSupport = null;
using Tableload;
		private List<int> m_listElementSupport = new List<int>();
using Tableload;

using Tableload;
		private int chestHeight = 0;
using Tableload;

using Tableload;
		//道具属性（策划配置，和服务端协商，通过实体本身的属性方式，在属性刷新的时候，主动请求buff系统添加，对于情比较复杂的道具属性，这种方式足够）
using Tableload;
		public GameData.ItemData itemData = null;
using Tableload;

using Tableload;
		public GameData.JumpPointParam PointParam = null;
using Tableload;

using Tableload;
		//所在场景编号
using Tableload;
		public int sceneID = 0;
using Tableload;

using Tableload;
		public bool HurtProtect;
using Tableload;

using Tableload;
		//打击信息列表(参考CopyRatioParam)（key：战斗系统+11000，value：SkillAbilityActionParam(详解见SkillParamTranslator.Translate函数注释））
using Tableload;
		public Dictionary<int, SkillAbilityActionParam> LSDamageAbilityDic = null;
using Tableload;

using Tableload;
		public BrokenTplData BrokenTemplateData = null;
using Tableload;
		public PitTplData PitTemplateData = null;
using Tableload;

using Tableload;
		//头像
using Tableload;
		public string Icon;
using Tableload;
		public string IconAtlas;
using Tableload;
		//半身像
using Tableload;
		public string HalfPic_Atlas;
using Tableload;
		public string HalfPic;
using Tableload;
		public string UHalfPic;
using Tableload;
		//合击技图片
using Tableload;
		public string UnitePic_Atlas;
using Tableload;
		public string UnitePic;
using Tableload;

using Tableload;
		public ElementType ElementGift;
using Tableload;

using Tableload;
		private bool m_NotHitFly = false;
using Tableload;
		private bool m_NotCatch = false;
using Tableload;
		private bool m_NotBeatOff = false;
using Tableload;

using Tableload;
		public string HeroType { get { return heroType; } }
using Tableload;
		public string HeroName { get { return heroName; } }
using Tableload;
		public string HeroDescription { get { return heroDescription; } }
using Tableload;
		public string WeaponType { get { return weaponType; } }
using Tableload;
		public bool NeedBeHitProtect { get { return needBeHitProtect; } }
using Tableload;
		public bool BeHitNeedChangeFace { get { return beHitNeedChangeFace; } set { beHitNeedChangeFace = value; } }
using Tableload;
		public string PVEAIKind { get { return pveAIKind; } }
using Tableload;
		public bool WallBounce { get { return wallBounce; } }
using Tableload;
		public bool LayProtect { get { return layProtect; } }
using Tableload;
		public bool GroundProtect { get { return groundProtect; } }
using Tableload;
		public bool StandUpProtect { get { return standUpProtect; } }
using Tableload;
		public bool IsSteady { get { return isSteady; } }
using Tableload;
		public bool UnDead { get { return unDead; } set { unDead = value; } }
using Tableload;
		public string ActionKind { get { return actionKind; } }
using Tableload;
		public bool CanNotBeAttack { get { return canNotBeAttack; } }
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Parsed from a '|'-separated list of integers. Null or empty clears the list. int.Parse
using Tableload;
		/// throws on any non-numeric part.
using Tableload;
		/// </summary>
using Tableload;
		public string ElementSupport
using Tableload;
		{
using Tableload;
			get{ return m_strElementSupport; }
using Tableload;
			set
using Tableload;
			{
using Tableload;
				m_strElementSupport = value;
using Tableload;
				m_listElementSupport.Clear ();
using Tableload;
				if (!string.IsNullOrEmpty (m_strElementSupport))
using Tableload;
				{
using Tableload;
					string[] elements = m_strElementSupport.Split ('|');
using Tableload;
					foreach (string element in elements)
using Tableload;
					{
using Tableload;
						m_listElementSupport.Add (int.Parse (element));
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public List<int> ListElementSupport { get { return m_listElementSupport; } }
using Tableload;

using Tableload;
		public int ChestHeight
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				// While lying down the chest height is 0.
using Tableload;
				if (Parent.Behavior != null && Parent.Behavior.InLay)
using Tableload;
					return 0;
using Tableload;
				return chestHeight;
using Tableload;
			}
using Tableload;
			set{ chestHeight = value; }
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Monster type 3 or 5 counts as a boss. Type 3 alone is IsBigBoss and 5 alone is
using Tableload;
		/// IsLittltBoss.
using Tableload;
		/// </summary>
using Tableload;
		public bool IsBoss
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				int monsterType = (int)GetAttr (AttrID.role_monster_type);
using Tableload;
				return monsterType == 3 || monsterType == 5;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public bool IsBigBoss { get { return (int)GetAttr (AttrID.role_monster_type) == 3; } }
using Tableload;
		public bool IsLittltBoss { get { return (int)GetAttr (AttrID.role_monster_type) == 5; } }
using Tableload;
		public bool IsProtect { get { return (int)GetAttr (AttrID.role_monster_type) == 6; } }
using Tableload;
		public bool IsElite { get { return (int)GetAttr (AttrID.role_monster_type) == 2; } }
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Types 1, 2, 3 and 5 count as monsters. Type 6 (IsProtect) does not.
using Tableload;
		/// </summary>
using Tableload;
		public bool IsMonster
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				int monsterType = (int)GetAttr (AttrID.role_monster_type);
using Tableload;
				return monsterType == 1 || monsterType == 2 || monsterType == 5 || monsterType == 3;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public bool NotHitFly
using Tableload;
		{
using Tableload;
			get{ return m_NotHitFly; }
using Tableload;
			set{m_NotHitFly = value;}
using Tableload;
		}
using Tableload;

using Tableload;
		public bool NotCatch
using Tableload;
		{
using Tableload;
			get{ return m_NotCatch; }
using Tableload;
			set{m_NotCatch = value;}
using Tableload;
		}
using Tableload;

using Tableload;
		public bool NotBeatOff
using Tableload;
		{
using Tableload;
			get{ return m_NotBeatOff; }
using Tableload;
			set{m_NotBeatOff = value;}
using Tableload;
		}
using Tableload;

using Tableload;
		public LSDamageData DamageData { get { return damageData; } }
using Tableload;
		public BeHitData BeHitData { get { return beHitData; } }
using Tableload;
		public ElementType EleWeak { get { return m_eleWeak; } set { m_eleWeak = value; } }
using Tableload;
		public ElementType EleGift { get { return m_eleGift; } set { m_eleGift = value; } }
using Tableload;
		public int WeaponIndex { get { return weaponIndex; } set { weaponIndex = value; } }
using Tableload;

using Tableload;
		private bool needUpdatePractice = false;
using Tableload;

using Tableload;
		public bool isMonsterFollowMaster = false;
using Tableload;

using Tableload;
		private int LastBeAttackTime = 0;
using Tableload;

using Tableload;
		//技能释放提供的基础属性
using Tableload;
		public LSDamageData damageData = LSDamageData.Clear;//当前攻击数据信息(无需额外存储)
using Tableload;

using Tableload;
		//被击状态列表
using Tableload;
		private BeHitData beHitData = new BeHitData();
using Tableload;

using Tableload;
		//技能携带附加行为（被瞄准）
using Tableload;
		private int cannotBeAimedCountRef = 0;
using Tableload;

using Tableload;
		private ElementType m_eleWeak = ElementType.ELEMENT_NONE;
using Tableload;
		private ElementType m_eleGift = ElementType.ELEMENT_NONE;
using Tableload;

using Tableload;
		//装备武器索引
using Tableload;
		private int weaponIndex = 0;
using Tableload;

using Tableload;
		//固顶值Buff 字典（技能强度固顶值跟强度数）
using Tableload;
		private Dictionary<int, int> shieldFactors = new Dictionary<int, int>();
using Tableload;
		
using Tableload;
		//最终包含固顶值Buff 字典（技能强度固顶值跟强度和）
using Tableload;
		private int finalShieldValue = 0;
using Tableload;

using Tableload;
		//总伤害值
using Tableload;
		private long allDamageValue = 0L;
using Tableload;

using Tableload;
		//固顶值Buff 字典（技能buffid固顶值跟强度数）
using Tableload;
		private Dictionary<int, int> shieldSaved = new Dictionary<int, int>();
using Tableload;

using Tableload;
		//固顶值Buff 字典（技能buffid固顶值跟强度数）
using Tableload;
		private Dictionary<int, int> shieldFactorsToRemove  = new Dictionary<int, int>();
using Tableload;

using Tableload;
		private bool canNotBeAttack = false;
using Tableload;

using Tableload;
		public int DeadForCommanderID = -1;
using Tableload;

using Tableload;
		public int allEnergyAdd = 0;
using Tableload;
		public int allEnergyUse = 0;
using Tableload;
		public int allRageAdd = 0;
using Tableload;
		public int allRageUse = 0;
using Tableload;

using Tableload;
		private int lastLevel = -1;
using Tableload;

using Tableload;

using Tableload;
		public List<LSHitContext> AttackList
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				return attackList;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		public void SetAttackData(LSHitContext attack)
using Tableload;
		{
using Tableload;
			if(attackList != null)
using Tableload;
				attackList.Add (attack);
using Tableload;
		}
using Tableload;
		public void ClearAttackData()
using Tableload;
		{
using Tableload;
			if (attackList != null)
using Tableload;
				attackList.Clear ();
using Tableload;
		}
using Tableload;

using Tableload;
		public List<LSHitContext> TargetList
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				return targetList;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		public void SetTargetData(LSHitContext target)
using Tableload;
		{
using Tableload;
			if(targetList != null)
using Tableload;
				targetList.Add (target);
using Tableload;
		}
using Tableload;
		public void ClearTargetData()
using Tableload;
		{
using Tableload;
			if(targetList != null)
using Tableload;
				targetList.Clear ();
using Tableload;
		}
using Tableload;
		public List<string> DamageSourceList
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				return damageSourceList;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		public void SetDamageSourceData(string str)
using Tableload;
		{
using Tableload;
			if (damageSourceList != null)
using Tableload;
				damageSourceList.Add (str);
using Tableload;
		}
using Tableload;
		public void ClearDamageSourceData()
using Tableload;
		{
using Tableload;
			if (damageSourceList != null)
using Tableload;
				damageSourceList.Clear ();
using Tableload;
		}
using Tableload;

using Tableload;
		//落地的矩形区域.
using Tableload;
		public Matrix2x2 DropedArea = new Matrix2x2();
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// The refresh dictionary and ability dictionary must exist before Register and ResetData
using Tableload;
		/// use them.
using Tableload;
		/// </summary>
using Tableload;
		public override void Init(LSGame game, object obj)
using Tableload;
		{
using Tableload;
			base.Init (game, obj);
using Tableload;
			m_dictAttributeRefresh = new Dictionary<int, AttributeRefresh> ();
using Tableload;
			LSDamageAbilityDic = new Dictionary<int, SkillAbilityActionParam>();
using Tableload;
			Register ();
using Tableload;
			ResetData ();
using Tableload;
		}
using Tableload;

using Tableload;
		private void ResetData()
using Tableload;
		{
using Tableload;
			// Registers m_basisAttr itself as reason 0, by reference. Every later OverwriteAttr on
using Tableload;
			// m_basisAttr (templates, difficulty scaling, guild stages) shows up in final on the
using Tableload;
			// next RefreshAttr without being re-added.
using Tableload;
			AddAttrByReason (0, m_basisAttr);
using Tableload;

using Tableload;
			// Each reset gives the entity a fresh team attribute with no team, dropping energy and
using Tableload;
			// rage from before.
using Tableload;
			teamAttr = new LSTeamAttr((LSPlayerTeam)null, game);
using Tableload;
			LSDamageAbilityDic.Clear();
using Tableload;
			HurtProtect = false;
using Tableload;
			this.activeTime = 0;
using Tableload;
			ChestHeight = 0;
using Tableload;

using Tableload;
			//原始战力
using Tableload;
			fightScore = 0;
using Tableload;
			heroFightScore = 0;
using Tableload;

using Tableload;
			attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
			beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
			runSpeed = new LSVector(200, 0, 100);
using Tableload;
			walkSpeed = new LSVector(100, 0, 50);
using Tableload;

using Tableload;
			deathORAliveFlag = eDeathORAlive.Alive;
using Tableload;
			WaitingReviveStateTime = 0;
using Tableload;
			strBerserkEffectID = null;
using Tableload;
			fBerserkHeight = 0f;
using Tableload;
			fBerserkEffScale = 0f;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Pooled entities reset their values on reuse. The handler registrations from Init are
using Tableload;
		/// kept.
using Tableload;
		/// </summary>
using Tableload;
		public override void InitOnGetFromPool(object param)
using Tableload;
		{
using Tableload;
			ResetData ();
using Tableload;
		}
using Tableload;
		public override void ResetOnRecycleByPool()
using Tableload;
		{
using Tableload;
			ClearData ();
using Tableload;
		}
using Tableload;
		public override void Destroy()
using Tableload;
		{
using Tableload;
			base.Destroy ();
using Tableload;
			ClearData ();
using Tableload;
            if (m_dictAttributeRefresh != null)
using Tableload;
                m_dictAttributeRefresh.Clear ();
using Tableload;
			teamAttr = null;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Clears all reasons, including reason 0, so the basis must be added again by ResetData
using Tableload;
		/// before the next RefreshAttr. Delegate subscribers are dropped so pooled entities do not
using Tableload;
		/// call old listeners.
using Tableload;
		/// </summary>
using Tableload;
		private void ClearData()
using Tableload;
		{
using Tableload;
			if (subAttr != null)
using Tableload;
				subAttr.Clear ();
using Tableload;
			ClearDamageSourceData ();
using Tableload;
			ClearAttackData ();
using Tableload;
			ClearTargetData ();
using Tableload;
			OnEntityHurt = null;
using Tableload;
			OnEntityDead = null;
using Tableload;
			OnShieldDisappear = null;
using Tableload;
		}
using Tableload;

using Tableload;
		public void Register()
using Tableload;
		{
using Tableload;
			SetAttributeRefresh (GameData.AttrID.role_level, OnRefreshAttr_Level);
using Tableload;
			SetAttributeRefresh (GameData.AttrID.role_tired, OnRefreshAttr_Tired);
using Tableload;
			SetAttributeRefresh (GameData.AttrID.role_hp, OnRefreshAttr_Life);
using Tableload;
		}
using Tableload;

using Tableload;
		public override void Update()
using Tableload;
		{
using Tableload;
			base.Update ();
using Tableload;
			UpdatePracticeHp ();
using Tableload;

using Tableload;
			CheckActiveTime ();
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Counts frames only while the entity is in use and the match timer is running.
using Tableload;
		/// </summary>
using Tableload;
		private void CheckActiveTime()
using Tableload;
		{
using Tableload;
			if (Parent.IsCurEntityInUse && game.MatchFightTimer.HasInTime ())
using Tableload;
			{ 
using Tableload;
				activeTime++;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Practice targets fully heal 144 frames after the last hit. LastBeAttackTime 0 means not
using Tableload;
		/// waiting. It is cleared first so the heal fires once per pause.
using Tableload;
		/// </summary>
using Tableload;
		public void UpdatePracticeHp()
using Tableload;
		{
using Tableload;
			if (needUpdatePractice)
using Tableload;
			{
using Tableload;
				if (LastBeAttackTime > 0 && Parent.EntityWorld.GetFrameIndex() - LastBeAttackTime >= 144)
using Tableload;
				{
using Tableload;
					LastBeAttackTime = 0;
using Tableload;

using Tableload;
					long diff = GetAttr (AttrID.role_hp_max) - GetAttr (AttrID.role_hp);
using Tableload;
					// The recovered amount is computed before the heal so it reports how much was
using Tableload;
					// restored.
using Tableload;
					SetCurHp( GetAttr (AttrID.role_hp_max));
using Tableload;

using Tableload;
					GameData.HPChangeParam param = new GameData.HPChangeParam ();
using Tableload;
					param.nNetID = Parent.BuddyID;
using Tableload;
					param.nCurHp = (long)GetAttr (AttrID.role_hp);			
using Tableload;
					param.nRecover = diff ;			
using Tableload;

using Tableload;
					Parent.ProcessMsg<GameData.HPChangeParam, bool>((int)DgMsgID.BE_RECOVER_HP,
using Tableload;
						param, IsBoss, CommandDispatcher.MsgDispatchDir.eLOCAL);
using Tableload;

using Tableload;
					this.Broadcast<GameData.HPChangeParam, bool>(DgMsgID.RECOVER_HP, param, IsBoss);
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Percent of maximum as a float. A zero maximum gives a non-finite result rather than an
using Tableload;
		/// exception.
using Tableload;
		/// </summary>
using Tableload;
		public float GetHpPercent()
using Tableload;
		{
using Tableload;
			long currentHP = this.GetAttr (AttrID.role_hp);
using Tableload;
			long maxHP = this.GetAttr (AttrID.role_hp_max);
using Tableload;
			return (float)(currentHP * 100.0f) / (float)(maxHP);
using Tableload;
		}
using Tableload;
			
using Tableload;
		/// <summary>
using Tableload;
		/// 得到最终属性
using Tableload;
		/// </summary>
using Tableload;
		/// <returns>The all attr.</returns>
using Tableload;
		public long GetAttr(int attrID)
using Tableload;
		{
using Tableload;
			return final.GetAttr (attrID);
using Tableload;
		}
using Tableload;
		public long GetAttr(AttrID attrID)
using Tableload;
		{
using Tableload;
			return GetAttr ((int)attrID);
using Tableload;
		}
using Tableload;
		public void SetAttr(AttrID attrID, long deltaValue)
using Tableload;
		{
using Tableload;
			SetAttr ((int)attrID, deltaValue);
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Writing through here also fires the refresh handler registered for the attribute. Direct
using Tableload;
		/// final.OverwriteAttr calls elsewhere skip the HUD and broadcast updates.
using Tableload;
		/// </summary>
using Tableload;
		public void SetAttr(int attrID, long deltaValue)
using Tableload;
		{
using Tableload;
			final.OverwriteAttr(attrID, deltaValue);
using Tableload;
			AttributeRefreshEvent(attrID);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Attributes above 31002 are never registered. Dictionary.Add throws on a duplicate key.
using Tableload;
		/// Register must run once per fresh dictionary, which Init creates just before.
using Tableload;
		/// </summary>
using Tableload;
		public void SetAttributeRefresh(AttrID nKey, AttributeRefresh handle)
using Tableload;
		{
using Tableload;
			if ((int)nKey > 31002)
using Tableload;
				return;
using Tableload;
			m_dictAttributeRefresh.Add ((int)nKey, handle);
using Tableload;
		}
using Tableload;
		// 属性刷新事件
using Tableload;
		public void AttributeRefreshEvent(int id)
using Tableload;
		{
using Tableload;
			if (m_dictAttributeRefresh.ContainsKey(id))
using Tableload;
			{
using Tableload;
				m_dictAttributeRefresh[id]();
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Buffs the atten.
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="attr">Buff attributes.</param>
using Tableload;
		public void ParseBuffAttr(AttrDict attr)
using Tableload;
		{
using Tableload;
			AddAttrByReason(1, attr, true);
using Tableload;
		}
using Tableload;

using Tableload;
		//出师条件、阵法卡的效果
using Tableload;
		public void ParseConditionActionAttr(AttrDict attr)
using Tableload;
		{
using Tableload;
			AddAttrByReason(5, attr, true);
using Tableload;
		}
using Tableload;
	
using Tableload;
		/// <summary>
using Tableload;
		/// 等级属性刷新
using Tableload;
		/// </summary>
using Tableload;
		public void OnRefreshAttr_Level()
using Tableload;
		{
using Tableload;
			if(Parent.IsLocalPlayer)
using Tableload;
			{
using Tableload;
				this.Broadcast(DgMsgID.ROLE_LEVEL);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public void OnRefreshAttr_Tired()
using Tableload;
		{
using Tableload;
			this.Broadcast<double>(DgMsgID.ROLE_TIRED, (double)GetAttr(AttrID.role_tired));
using Tableload;
		}
using Tableload;
	
using Tableload;
		/// <summary>
using Tableload;
		/// The HUD health message goes only to the local player and allies. The entity health
using Tableload;
		/// change is broadcast for everyone.
using Tableload;
		/// </summary>
using Tableload;
		public void OnRefreshAttr_Life()
using Tableload;
		{
using Tableload;
			if(Parent.IsLocalPlayer || Parent.IsAllyCamp)
using Tableload;
				this.Broadcast<double, long>(DgMsgID.ROLE_HP, (double)GetAttr(AttrID.role_hp), Parent.BuddyID);
using Tableload;
		    this.Broadcast<LSEntity, long, long, long>(DgMsgID.ENTITY_CURHP_CHANGE, Parent, GetAttr(AttrID.role_hp), Parent.PlayerGUID, Parent.BuddyID);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshTowerAttack()
using Tableload;
		{
using Tableload;
			long towerAttack = GetAttr (AttrID.role_tower_attack);
using Tableload;
			final.OverwriteAttr (AttrID.role_tower_attack_final, towerAttack);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshTowerSkillAttack()
using Tableload;
		{
using Tableload;
			long towerSkillAttack = GetAttr (AttrID.role_tower_skill_attack);
using Tableload;
			final.OverwriteAttr (AttrID.role_tower_skill_attack_final, towerSkillAttack);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Stores the ratio base minus the level, so a higher ignore level gives a smaller final
using Tableload;
		/// value.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshTowerDamageIgnorLv()
using Tableload;
		{
using Tableload;
			long ignoreLv = GetAttr (AttrID.role_tower_damage_ignore_lv);
using Tableload;
			ignoreLv = attrData.GetAttrRatioBase (AttrID.role_tower_damage_ignore_lv) - ignoreLv;
using Tableload;
			final.OverwriteAttr (AttrID.role_tower_damage_ignore_lv_final, ignoreLv);
using Tableload;
		}
using Tableload;

using Tableload;
		//攻击
using Tableload;
		private void FreshGongji()
using Tableload;
		{
using Tableload;
			long attack = GetAttr (AttrID.role_normal_attack);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_normal_attack_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_normal_attack_ratio);
using Tableload;
			attack *= ratio;
using Tableload;
			attack /= ratioBase;
using Tableload;
			attack += additional_normal_attack;
using Tableload;
			attack *= additional_attack_ratio;
using Tableload;
			attack /= 1000;
using Tableload;
			final.OverwriteAttr (AttrID.role_final_attack, attack);
using Tableload;
		}
using Tableload;

using Tableload;
		//防御
using Tableload;
		private void FreshFangyu()
using Tableload;
		{
using Tableload;
			long defence = GetAttr (AttrID.role_normal_defence);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_normal_defence_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_normal_defence_ratio);
using Tableload;
			defence *= ratio;
using Tableload;
			defence /= ratioBase;
using Tableload;
			defence += additional_def;
using Tableload;
			defence *= additional_def_ratio;
using Tableload;
			defence /= 1000;
using Tableload;
			final.OverwriteAttr (AttrID.role_final_defence, defence);
using Tableload;
		}
using Tableload;

using Tableload;
		//生命上限
using Tableload;
		private void FreshMaxLife()
using Tableload;
		{
using Tableload;
			long life = GetAttr (AttrID.role_base_hp_max);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_hp_max_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_hp_max_ratio);
using Tableload;
			life *= ratio;
using Tableload;
			life /= ratioBase;
using Tableload;
			life += additional_hp;
using Tableload;
			life *= additional_hp_ratio;
using Tableload;
			life /= 1000;
using Tableload;
			final.OverwriteAttr (AttrID.role_hp_max, life);
using Tableload;
		}
using Tableload;

using Tableload;
		//能量上限
using Tableload;
		private void FreshMaxEnergyAdd()
using Tableload;
		{
using Tableload;
			long addEnergy = GetAttr (AttrID.role_max_energy_add);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_max_energy_add_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_max_energy_add_ratio);
using Tableload;
			final.OverwriteAttr (AttrID.role_max_energy_add_final, addEnergy);
using Tableload;
			final.OverwriteAttr (AttrID.role_max_energy_ratio_final, ratio);
using Tableload;
			if (teamAttr != null)
using Tableload;
			{
using Tableload;
				int baseMaxEnergy = DataLayer.Instance.gameConfigData.m_nMaxEnergy;
using Tableload;
				int maxEnergy = baseMaxEnergy;
using Tableload;
				maxEnergy += (int)addEnergy;
using Tableload;
				maxEnergy *= (int)ratio;
using Tableload;
				maxEnergy /= ratioBase;
using Tableload;
				teamAttr.teamMaxEnergy = maxEnergy;
using Tableload;

using Tableload;
				if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
using Tableload;
					game.DebugLogger.LogDebug (string.Format ("FreshMaxEnergyAdd SeatID {0} TemplateID {1} AddEnergy {2}", Parent.SeatIndex, Parent.TemplateID, maxEnergy - baseMaxEnergy), Parent.EntityWorld, GameLogModule.lockstep);
using Tableload;

using Tableload;
				// Grants the bonus part of the maximum as current energy on every refresh that
using Tableload;
				// reaches here. ModifyTeamCurEnergy adds nothing while energy is already full.
using Tableload;
				ModifyTeamCurEnergy (maxEnergy - baseMaxEnergy);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// The same scaled value is written to both the value key and the ratio key.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshAddEnergyByNormalAttack()
using Tableload;
		{
using Tableload;
			long addEnergy = GetAttr (AttrID.role_add_energy_by_attack);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_add_energy_by_attack_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_add_energy_by_attack_ratio);
using Tableload;
			addEnergy *= ratio;
using Tableload;
			addEnergy /= ratioBase;
using Tableload;
			final.OverwriteAttr (AttrID.role_add_energy_by_attack, addEnergy);
using Tableload;
			final.OverwriteAttr (AttrID.role_add_energy_by_attack_ratio, addEnergy);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FeshRenXing()
using Tableload;
		{
using Tableload;
			long renxing = GetAttr (AttrID.role_renxing);
using Tableload;
			long renxingLv = GetAttr (AttrID.role_renxinglv);
using Tableload;
			final.OverwriteAttr (AttrID.role_renxing_final, renxing);
using Tableload;
			final.OverwriteAttr (AttrID.role_renxinglv_final, renxingLv);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshBaoJiLV()
using Tableload;
		{
using Tableload;
			long baojiLv = GetAttr (AttrID.role_baojilv);
using Tableload;
			final.OverwriteAttr (AttrID.role_baojilv_final, baojiLv);
using Tableload;
			long baoji = GetAttr (AttrID.role_baoji);
using Tableload;
			final.OverwriteAttr (AttrID.role_baoji_final, baoji);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshMingZhong()
using Tableload;
		{
using Tableload;
			long mingzhong = GetAttr (AttrID.role_mingzhong);
using Tableload;
			long mingzhongLv = GetAttr (AttrID.role_mingzhonglv);
using Tableload;
			final.OverwriteAttr (AttrID.role_mingzhong_final, mingzhong);
using Tableload;
			final.OverwriteAttr (AttrID.role_mingzhonglv_final, mingzhongLv);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshHuiBi()
using Tableload;
		{
using Tableload;
			long huibi = GetAttr (AttrID.role_huibi);
using Tableload;
			long huibiLv = GetAttr (AttrID.role_huibilv);
using Tableload;
			final.OverwriteAttr (AttrID.role_huibi_final, huibi);
using Tableload;
			final.OverwriteAttr (AttrID.role_huibilv_final, huibiLv);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshReduceDamageLV()
using Tableload;
		{
using Tableload;
			long reduceLv = GetAttr (AttrID.role_reduceDamageLv);
using Tableload;
			final.OverwriteAttr (AttrID.role_reduceDamageLv_final, reduceLv);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshReduceDamageInt()
using Tableload;
		{
using Tableload;
			long reduceInt = GetAttr (AttrID.role_reduceDamageInt);
using Tableload;
			final.OverwriteAttr (AttrID.role_reduceDamageInt_final, reduceInt);
using Tableload;
		}
using Tableload;

using Tableload;
		//五行伤害及防御
using Tableload;
		private void FreshFiveElement()
using Tableload;
		{
using Tableload;
			final.OverwriteAttr (AttrID.role_metal_damage_final, CalulateElementDamage (AttrID.role_metal_damage, AttrID.role_metal_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_wood_damage_final, CalulateElementDamage (AttrID.role_wood_damage, AttrID.role_wood_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_water_damage_final, CalulateElementDamage (AttrID.role_water_damage, AttrID.role_water_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_flame_damage_final, CalulateElementDamage (AttrID.role_flame_damage, AttrID.role_flame_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_earth_damage_final, CalulateElementDamage (AttrID.role_earth_damage, AttrID.role_earth_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_null_damage_final, CalulateElementDamage (AttrID.role_null_damage, AttrID.role_null_damage_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_metal_defense_final, CalulateElementDamage (AttrID.role_metal_defense, AttrID.role_metal_defense_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_wood_defense_final, CalulateElementDamage (AttrID.role_wood_defense, AttrID.role_wood_defense_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_water_defense_final, CalulateElementDamage (AttrID.role_water_defense, AttrID.role_water_defense_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_flame_defense_final, CalulateElementDamage (AttrID.role_flame_defense, AttrID.role_flame_defense_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_earth_defense_final, CalulateElementDamage (AttrID.role_earth_defense, AttrID.role_earth_defense_ratio));
using Tableload;
			final.OverwriteAttr (AttrID.role_null_defense_final, CalulateElementDamage (AttrID.role_null_defense, AttrID.role_null_defense_ratio));
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshItemBaoJi()
using Tableload;
		{
using Tableload;
			long itemBaoji = GetAttr (AttrID.role_item_baoji);
using Tableload;
			long itemBaojiLv = GetAttr (AttrID.role_item_baoji_lv);
using Tableload;
			final.OverwriteAttr (AttrID.role_item_baoji_final, itemBaoji);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_item_baoji_lv_final);
using Tableload;
			final.OverwriteAttr (AttrID.role_item_baoji_lv_final, Calculate_Ragenerate_New (AttrID.role_item_baoji_lv_final, ratioBase, itemBaojiLv));
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Critical damage level with diminishing returns: base + hurt * M / (hurt + C + level * S)
using Tableload;
		/// + B. Example: hurt 100, M 500, C 900, S 0 and B 0 give 100 * 500 / 1000 = 50 on top of
using Tableload;
		/// the base. A zero denominator would throw.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshBaoJiHurtLV()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			long baseLv = GetAttr (AttrID.role_baojiHurt_level);
using Tableload;
			long hurt = GetAttr (AttrID.role_baojiHurt_final);
using Tableload;
			long result = baseLv + hurt * config.m_nBaoJiHMRatio / (hurt + config.m_nBaoJiHChangShu + GetAttr (AttrID.role_level) * config.m_nBaoJiHShuaiRatio) + config.m_nBaoJiHBRatio;
using Tableload;
			final.OverwriteAttr (AttrID.role_baojiHurt_level_final, result);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Same diminishing formula for ignoring critical damage, with its own config constants.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshBaoJiIgnorLV()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			long baseLv = GetAttr (AttrID.role_baojiHurt_ignore_level);
using Tableload;
			long ignore = GetAttr (AttrID.role_baojiHurtIgnore_final);
using Tableload;
			long result = baseLv + ignore * config.m_nBaoJiIMRatio / (ignore + config.m_nBaoJiIChangShu + GetAttr (AttrID.role_level) * config.m_nBaoJiIShuaiRatio) + config.m_nBaoJiIBRatio;
using Tableload;
			final.OverwriteAttr (AttrID.role_baojiHurt_ignore_level_final, result);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Flat sure-hit damage and its ignore value scale by their ratio attributes. The rate
using Tableload;
		/// values are copied as they are.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshDefinitelyHurt()
using Tableload;
		{
using Tableload;
			long hurt = GetAttr (AttrID.role_definitely_hurt);
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_definitely_hurt_ratio);
using Tableload;
			long ratio = ratioBase + GetAttr (AttrID.role_definitely_hurt_ratio);
using Tableload;
			hurt *= ratio;
using Tableload;
			hurt /= ratioBase;
using Tableload;
			final.OverwriteAttr (AttrID.role_definitely_hurt_final, hurt);
using Tableload;

using Tableload;
			long ignore = GetAttr (AttrID.role_definitely_hurt_ignore);
using Tableload;
			ratioBase = attrData.GetAttrRatioBase (AttrID.role_definitely_hurt_ignore_ratio);
using Tableload;
			long ignoreRatio = ratioBase + GetAttr (AttrID.role_definitely_hurt_ignore_ratio);
using Tableload;
			ignore *= ignoreRatio;
using Tableload;
			ignore /= ratioBase;
using Tableload;
			final.OverwriteAttr (AttrID.role_definitely_hurt_ignore_final, ignore);
using Tableload;

using Tableload;
			long hurtRate = GetAttr (AttrID.role_definitely_hurt_rate);
using Tableload;
			long ignoreRate = GetAttr (AttrID.role_definitely_hurt_ignore_rate);
using Tableload;
			final.OverwriteAttr (AttrID.role_definitely_hurt_rate, hurtRate);
using Tableload;
			final.OverwriteAttr (AttrID.role_definitely_hurt_ignore_rate, ignoreRate);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshRenXingLV()
using Tableload;
		{
using Tableload;
			long renxingLv = GetAttr (AttrID.role_renxinglv);
using Tableload;
			final.OverwriteAttr (AttrID.role_renxinglv_final, renxingLv);
using Tableload;
		}
using Tableload;

using Tableload;
		//移动速度
using Tableload;
		private void FreshMoveSpeed()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			int runX = (int)GetAttr (AttrID.role_run_speed_x);
using Tableload;
			int runZ = (int)GetAttr (AttrID.role_run_speed_z);
using Tableload;
			int walkX = (int)GetAttr (AttrID.role_walk_speed_x);
using Tableload;
			int walkZ = (int)GetAttr (AttrID.role_walk_speed_z);
using Tableload;
			int speedLv = (int)GetAttr (AttrID.role_move_speed_lv);
using Tableload;
			if (speedLv > config.m_nMoveSpeed_Lv_Max)
using Tableload;
				speedLv = config.m_nMoveSpeed_Lv_Max;
using Tableload;
			if (speedLv < config.m_nMoveSpeed_Lv_Min)
using Tableload;
				speedLv = config.m_nMoveSpeed_Lv_Min;
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_move_speed_lv);
using Tableload;
			walkSpeed.x = walkX * (ratioBase + speedLv) / ratioBase;
using Tableload;
			walkSpeed.z = walkZ * (ratioBase + speedLv) / ratioBase;
using Tableload;
			runSpeed.x = runX * (ratioBase + speedLv) / ratioBase;
using Tableload;
			runSpeed.z = runZ * (ratioBase + speedLv) / ratioBase;
using Tableload;
			ratioBase = attrData.GetAttrRatioBase (AttrID.role_move_speed_final);
using Tableload;
			final.OverwriteAttr (AttrID.role_move_speed_final, (long)(ratioBase + speedLv));
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// The collect rate scales up with its clamped level, using the same base-plus-level
using Tableload;
		/// scheme.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshCollectEnergyVel()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			int vel = (int)GetAttr (AttrID.role_collect_energy_vel);
using Tableload;
			int velLv = (int)GetAttr (AttrID.role_collect_energy_vel_lv);
using Tableload;
			if (velLv > config.m_nCollectEnergyVel_Lv_Max)
using Tableload;
				velLv = config.m_nCollectEnergyVel_Lv_Max;
using Tableload;
			if (velLv < config.m_nCollectEnergyVel_Lv_Min)
using Tableload;
				velLv = config.m_nCollectEnergyVel_Lv_Min;
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_collect_energy_vel_lv);
using Tableload;
			int result = vel * (ratioBase + velLv) / ratioBase;
using Tableload;
			final.OverwriteAttr (AttrID.role_collect_energy_vel_final, (long)result);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshFullEnergyKeepTime()
using Tableload;
		{
using Tableload;
			long keepTime = GetAttr (AttrID.role_full_energy_keep_time);
using Tableload;
			// Negative keep times are passed through unscaled. Only times of 0 or more are scaled
using Tableload;
			// by the clamped level.
using Tableload;
			if (keepTime < 0)
using Tableload;
			{
using Tableload;
				final.OverwriteAttr (AttrID.role_full_energy_keep_time_final, keepTime);
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
				int keepLv = (int)GetAttr (AttrID.role_full_energy_keep_time_lv);
using Tableload;
				if (keepLv > config.m_nFullEnergyKeepTime_Lv_Max)
using Tableload;
					keepLv = config.m_nFullEnergyKeepTime_Lv_Max;
using Tableload;
				if (keepLv < config.m_nFullEnergyKeepTime_Lv_Min)
using Tableload;
					keepLv = config.m_nFullEnergyKeepTime_Lv_Min;
using Tableload;
				int ratioBase = attrData.GetAttrRatioBase (AttrID.role_full_energy_keep_time_lv);
using Tableload;
				long result = keepTime * (ratioBase + keepLv) / ratioBase;
using Tableload;
				final.OverwriteAttr (AttrID.role_full_energy_keep_time_final, result);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// The level is subtracted here. A higher level lowers the drop speed. Example: base 1000,
using Tableload;
		/// level 200, speed 50 gives 40.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshNotFullEnergyDropVel()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			int dropVel = (int)GetAttr (AttrID.role_not_full_energy_drop_vel);
using Tableload;
			int dropLv = (int)GetAttr (AttrID.role_not_full_energy_drop_vel_lv);
using Tableload;
			if (dropLv > config.m_nNotFullEnergyDropVel_Lv_Max)
using Tableload;
				dropLv = config.m_nNotFullEnergyDropVel_Lv_Max;
using Tableload;
			if (dropLv < config.m_nNotFullEnergyDropVel_Lv_Min)
using Tableload;
				dropLv = config.m_nNotFullEnergyDropVel_Lv_Min;
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_not_full_energy_drop_vel_lv);
using Tableload;
			int result = dropVel * (ratioBase - dropLv) / ratioBase;
using Tableload;
			final.OverwriteAttr (AttrID.role_not_full_energy_drop_vel_final, (long)result);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshSkillSpeed()
using Tableload;
		{
using Tableload;
			GameData.GameConfigData config = DataLayer.Instance.gameConfigData;
using Tableload;
			int speedLv = (int)GetAttr (AttrID.role_skill_speed_lv);
using Tableload;
			if (speedLv > config.m_nSkillSpeed_Lv_Max)
using Tableload;
				speedLv = config.m_nSkillSpeed_Lv_Max;
using Tableload;
			if (speedLv < config.m_nSkillSpeed_Lv_Min)
using Tableload;
				speedLv = config.m_nSkillSpeed_Lv_Min;
using Tableload;
			// Final holds base plus level, a multiplier around the base, not the raw level.
using Tableload;
			int ratioBase = attrData.GetAttrRatioBase (AttrID.role_skill_speed_lv);
using Tableload;
			speedLv = ratioBase + speedLv;
using Tableload;
			final.OverwriteAttr (AttrID.role_skill_speed_final, (long)speedLv);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Copies the skill cooldown and enable attributes into their final slots. Each final id is
using Tableload;
		/// the source id plus 2000, so the attribute enum must keep that fixed gap. Six skill slots
using Tableload;
		/// are covered.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshSkillUseAttr()
using Tableload;
		{
using Tableload;
			FreshSkillUseAttr (AttrID.role_skill1_cd_start_all_base);
using Tableload;
			FreshSkillUseAttr (AttrID.role_skill_cd_extra_base);
using Tableload;
			for (int i = 0; i < 6; i++)
using Tableload;
			{
using Tableload;
				FreshSkillUseAttr (AttrID.role_skill1_cd_start_base + i);
using Tableload;
				FreshSkillUseAttr (AttrID.role_skill2_cd_start_base + i);
using Tableload;
				FreshSkillUseAttr (AttrID.role_skill1_cd_enable_base + i);
using Tableload;
				FreshSkillUseAttr (AttrID.role_skill_passive_talent1_onoff_base + i);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshSkillUseAttr(AttrID attrID)
using Tableload;
		{
using Tableload;
			int value = (int)GetAttr (attrID);
using Tableload;
			final.OverwriteAttr ((AttrID)((int)attrID + 2000), (long)value);
using Tableload;
		}
using Tableload;

using Tableload;
		private void FreshJZAndYZ()
using Tableload;
		{
using Tableload;
			int jz = (int)GetAttr (AttrID.role_jz);
using Tableload;
			int yz = (int)GetAttr (AttrID.role_yz);
using Tableload;
			final.OverwriteAttr (AttrID.role_jz_final, (long)jz);
using Tableload;
			final.OverwriteAttr (AttrID.role_yz_final, (long)yz);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Same fixed +2000 mapping from a source attribute to its final slot.
using Tableload;
		/// </summary>
using Tableload;
		private void FreshStandardAttr(AttrID attrID)
using Tableload;
		{
using Tableload;
			int value = (int)GetAttr (attrID);
using Tableload;
			final.OverwriteAttr ((AttrID)((int)attrID + 2000), (long)value);
using Tableload;
		}
using Tableload;
			
using Tableload;
		/** 计算实际属性值*/
using Tableload;
		private void RefreshFinal()
using Tableload;
		{
using Tableload;
			FreshGongji();
using Tableload;
			FreshFangyu();
using Tableload;
			FreshMaxLife();
using Tableload;
			FreshMaxEnergyAdd();
using Tableload;
			FreshAddEnergyByNormalAttack();
using Tableload;
			FreshBaoJiLV();
using Tableload;
			FreshRenXingLV();
using Tableload;
			FreshReduceDamageLV();
using Tableload;
			FreshReduceDamageInt();
using Tableload;
			FreshFiveElement();
using Tableload;
			FreshItemBaoJi();
using Tableload;
			FreshBaoJiHurtLV();
using Tableload;
			FreshBaoJiIgnorLV();
using Tableload;
			FreshDefinitelyHurt();
using Tableload;
			FreshMoveSpeed();
using Tableload;
			FreshCollectEnergyVel();
using Tableload;
			FreshFullEnergyKeepTime();
using Tableload;
			FreshNotFullEnergyDropVel();
using Tableload;
			FreshSkillSpeed();
using Tableload;
			FreshSkillUseAttr();
using Tableload;
			FreshJZAndYZ();
using Tableload;
			FeshRenXing();
using Tableload;

using Tableload;
			FreshMingZhong();
using Tableload;
			FreshHuiBi();
using Tableload;

using Tableload;
			FreshStandardAttr(AttrID.role_act_stand_hit_count);
using Tableload;
			FreshStandardAttr(AttrID.role_act_crouch_hit_count);
using Tableload;
			FreshStandardAttr(AttrID.role_act_idle_hit_count);
using Tableload;
			FreshStandardAttr(AttrID.role_act_run_hit_count);
using Tableload;
			FreshStandardAttr(AttrID.role_act_jump_hit_count);
using Tableload;

using Tableload;
			// Regeneration is derived from the maximum health just computed, and capped at that
using Tableload;
			// maximum.
using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp_rege, Calculate_Ragenerate_New(AttrID.role_hp_rege, GetAttr(AttrID.role_hp_max), 0));
using Tableload;

using Tableload;
			FreshTowerAttack();
using Tableload;
			FreshTowerSkillAttack();
using Tableload;
			FreshTowerDamageIgnorLv();
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Element value times (base + level) / base. Example: value 300, base 1000, level 500 give
using Tableload;
		/// 450.
using Tableload;
		/// </summary>
using Tableload;
		private long CalulateElementDamage(AttrID attrEleID, AttrID attrEleLvID)
using Tableload;
		{
using Tableload;
			long val = GetAttr(attrEleID);
using Tableload;
			int ratio = attrData.GetAttrRatioBase(attrEleLvID);
using Tableload;
			long delta = ratio + GetAttr(attrEleLvID);
using Tableload;
			return val * delta / ratio;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Only role_hp_rege produces a value. Any other id returns 0. Result = max * a * b /
using Tableload;
		/// 10000, capped at max. Example: max 10000, a 5, b 20 give 100.
using Tableload;
		/// </summary>
using Tableload;
		public long Calculate_Ragenerate_New(GameData.AttrID id, long nMaxValue, long duBaseValue = 0)
using Tableload;
		{
using Tableload;
			long result = 0;
using Tableload;
			long tempResult1 = 0;
using Tableload;
			int tempResult2 = 1;
using Tableload;
			GameData.GameConfigData config = GameData.DataLayer.Instance.gameConfigData;
using Tableload;

using Tableload;
			switch (id)
using Tableload;
			{
using Tableload;
			case AttrID.role_hp_rege:
using Tableload;

using Tableload;
				tempResult1 = ((nMaxValue * config._m_HPRegenerate_a) * config._m_HPRegenerate_b) / 10000;
using Tableload;

using Tableload;
				if (tempResult1 > nMaxValue)
using Tableload;
					tempResult1 = nMaxValue;							
using Tableload;

using Tableload;
				result = tempResult1;
using Tableload;

using Tableload;
				break;			
using Tableload;
			default:
using Tableload;
				break;
using Tableload;
			}			
using Tableload;
			return result;
using Tableload;
		}
using Tableload;

using Tableload;
		//基础属性
using Tableload;
		private void InitBaseAttr(HeroTplData tplData)
using Tableload;
		{
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_job, (long)tplData.nJob);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_level, (long)tplData.nLevel);
using Tableload;
			heroName = tplData.strDescription;
using Tableload;
			ModelName = tplData.GetModelName ();
using Tableload;
			heroDescription = tplData.strName;
using Tableload;
			curFiveElements = tplData.nFiveElements;
using Tableload;
			baseFiveElement = tplData.nFiveElements;
using Tableload;
			nModelScaleLevel = tplData.m_nModelScaleLevel;
using Tableload;
			nKilledScore = tplData.nKilledScore;
using Tableload;
			ElementSupport = tplData.strElementSupport;
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_base_mana_max, (long)tplData.nMaxMana);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_behaviorId_2, (long)tplData.nbehaviorId);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_swop_skill_sort, (long)tplData.nSwopSkillSort);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_run_speed_x, (long)tplData.nBaseWalkSpeedX.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_run_speed_z, (long)tplData.nBaseWalkSpeedZ.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_walk_speed_x, (long)tplData.nWalkSpeedX.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_walk_speed_z, (long)tplData.nWalkSpeedZ.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_jump_up, (long)tplData.fJumpStartingSpeed.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_jump_down, (long)tplData.fJumpDownSpeed.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_jump_stay_air_time, (long)tplData.fJumpStayAirTime.Divided);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_pre_jump_speed, (long)(int)tplData.fPreJumpSpeedValue);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_pre_jump_run_speed, (long)(int)tplData.fPreJumpRunSpeedValue);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_gravity_scale_up, (long)tplData.nGravityScaleUp);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_gravity_scale_down, (long)tplData.nGravityScaleDown);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_liedown_time, (long)tplData.nLiedownTime.Value);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_add_protect_time, (long)tplData.nAddProtectTime.Value);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_max_hit_count, (long)tplData.nMaxHitCount);
using Tableload;
			// A nonzero maximum hit count turns on hit protection.
using Tableload;
			needBeHitProtect = tplData.nMaxHitCount != 0;
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_kill_score, (long)tplData.nKillScore);
using Tableload;
			// The sight text must be an integer. It is stored times 1000, and int.Parse throws
using Tableload;
			// otherwise.
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_sight, (long)(int.Parse (tplData.strSight) * 1000));
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_blockX, 0L);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_blockY, 0L);
using Tableload;
			beHitNeedChangeFace = tplData.bBeHitNeedChangeFace;
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_monster_type, (long)tplData.nNPCtype);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_ID, (long)tplData.nTemplateID);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_collect_energy_vel, (long)tplData.m_CollectEnergyData.nCollectEnergyPerSecond);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_up_energy_remain_num, (long)tplData.m_CollectEnergyData.UpEnergyRemainNum);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_not_full_energy_drop_vel, (long)tplData.m_CollectEnergyData.nNotFullEnergyDropPerSecond);
using Tableload;
			Icon = tplData.stricon;
using Tableload;
			IconAtlas = tplData.strIconAtlas;
using Tableload;
			// Quotes are stripped and the text is split on ';'. The first two parts are atlas and
using Tableload;
			// picture; a third, if present, is the alternate half picture.
using Tableload;
			string[] charactHead = tplData.strCharactHead.Replace ("\"", "").Split (';');
using Tableload;
			if (charactHead.Length >= 2)
using Tableload;
			{
using Tableload;
				HalfPic_Atlas = charactHead[0];
using Tableload;
				HalfPic = charactHead[1];
using Tableload;
			}
using Tableload;
			if (charactHead.Length >= 3)
using Tableload;
			{
using Tableload;
				UHalfPic = charactHead[2];
using Tableload;
			}
using Tableload;
			string[] unitePic = tplData.m_strCharactUniteSkillPic.Split (';');
using Tableload;
			if (unitePic.Length >= 2)
using Tableload;
			{
using Tableload;
				UnitePic_Atlas = unitePic[0];
using Tableload;
				UnitePic = unitePic[1];
using Tableload;
			}
using Tableload;
			pveAIKind = tplData.strPVEAI;
using Tableload;
			layProtect = tplData.bLayProtect;
using Tableload;
			groundProtect = tplData.bGroundProtect;
using Tableload;
			standUpProtect = tplData.bStandUpProtect;
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_berserk_skillID, (long)tplData.nBerserkSkillID);
using Tableload;
			strBerserkEffectID = tplData.strBerserkEffID;
using Tableload;
			fBerserkHeight = tplData.fBerserkHeight;
using Tableload;
			fBerserkEffScale = tplData.fBerserkEffScale;
using Tableload;
			isSteady = tplData.bIsSteady;
using Tableload;
			RoleMat = tplData.nRoleMat;
using Tableload;
			ChestHeight = tplData.nChestHeight;
using Tableload;
			m_NotHitFly = tplData.bNotHitFly;
using Tableload;
			m_NotCatch = tplData.bNotCatch;
using Tableload;
			m_NotBeatOff = tplData.bNotBeatOff;
using Tableload;
		}
using Tableload;

using Tableload;
		private void InitMagicItemRatio(int templateID)
using Tableload;
		{
using Tableload;
			dictMagicItemDamageRatio.Clear ();
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			BuddyJH buddyJh = tempData.GetBuddyJhByTplID (Parent.TemplateID);
using Tableload;
			if (buddyJh != null)
using Tableload;
			{
using Tableload;
				foreach (KeyValuePair<int, int> kv in buddyJh.magicItemDamageRatioDict)
using Tableload;
				{
using Tableload;
					dictMagicItemDamageRatio.Add (kv.Key, kv.Value);
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Only positive table values replace basis values. 0 keeps the template value. Refreshes
using Tableload;
		/// at the end.
using Tableload;
		/// </summary>
using Tableload;
		public void ReplaceFightAttr(Tableload.StrucCTblCopyLevelReplace tplData)
using Tableload;
		{
using Tableload;
			if (tplData.m_nNormalAttack > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_attack, (long)tplData.m_nNormalAttack);
using Tableload;
			if (tplData.m_nNormalDefence > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_defence, (long)tplData.m_nNormalDefence);
using Tableload;
			if (tplData.m_lMaxLife > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_hp_max, tplData.m_lMaxLife);
using Tableload;
			if (tplData.m_nRenxinglv > 0) m_basisAttr.OverwriteAttr (AttrID.role_renxinglv, (long)tplData.m_nRenxinglv);
using Tableload;
			if (tplData.m_nBaojiLv > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojilv, (long)tplData.m_nBaojiLv);
using Tableload;
			if (tplData.m_nReduceDamageLv > 0) m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageLv, (long)tplData.m_nReduceDamageLv);
using Tableload;
			if (tplData.m_nReduceDamageInt > 0) m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageInt, (long)tplData.m_nReduceDamageInt);
using Tableload;
			if (tplData.m_nBaojiHurtIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_ignore_level, (long)tplData.m_nBaojiHurtIgnoreLV);
using Tableload;
			if (tplData.m_nBaojiHurtLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_level, (long)tplData.m_nBaojiHurtLV);
using Tableload;
			if (tplData.m_nBaseSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_damage_level, (long)tplData.m_nBaseSkillDamageLV);
using Tableload;
			if (tplData.m_nBaseSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_base_ignore_level, (long)tplData.m_nBaseSkillIgnoreLV);
using Tableload;
			if (tplData.m_nNormalSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_damage_level, (long)tplData.m_nNormalSkillDamageLV);
using Tableload;
			if (tplData.m_nNormalSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_normal_ignore_level, (long)tplData.m_nNormalSkillIgnoreLV);
using Tableload;
			if (tplData.m_nBigSkillDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_big_damage_level, (long)tplData.m_nBigSkillDamageLV);
using Tableload;
			if (tplData.m_nBigSkillIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_big_ignore_level, (long)tplData.m_nBigSkillIgnoreLV);
using Tableload;
			if (tplData.m_nMagicIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_magic_ignrore_level, (long)tplData.m_nMagicIgnoreLV);
using Tableload;
			if (tplData.m_nDamageAddLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_damageAdd_level, (long)tplData.m_nDamageAddLV);
using Tableload;
			if (tplData.m_nDamageIgnoreLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_damageIgnore_level, (long)tplData.m_nDamageIgnoreLV);
using Tableload;
			if (tplData.m_nNullDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_null_damage_level, (long)tplData.m_nNullDamageLV);
using Tableload;
			if (tplData.m_nMetalDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, (long)tplData.m_nMetalDamageLV);
using Tableload;
			if (tplData.m_nWoodDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, (long)tplData.m_nWoodDamageLV);
using Tableload;
			if (tplData.m_nWaterDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, (long)tplData.m_nWaterDamageLV);
using Tableload;
			if (tplData.m_nFireDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, (long)tplData.m_nFireDamageLV);
using Tableload;
			if (tplData.m_nEarthDamageLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, (long)tplData.m_nEarthDamageLV);
using Tableload;
			if (tplData.m_nNullDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_null_defend_level, (long)tplData.m_nNullDefendLV);
using Tableload;
			if (tplData.m_nMetalDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, (long)tplData.m_nMetalDefendLV);
using Tableload;
			if (tplData.m_nWoodDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, (long)tplData.m_nWoodDefendLV);
using Tableload;
			if (tplData.m_nWaterDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, (long)tplData.m_nWaterDefendLV);
using Tableload;
			if (tplData.m_nFireDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, (long)tplData.m_nFireDefendLV);
using Tableload;
			if (tplData.m_nEarthDefendLV > 0) m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, (long)tplData.m_nEarthDefendLV);
using Tableload;
			RefreshAttr ();
using Tableload;
		}
using Tableload;

using Tableload;
		//战斗属性
using Tableload;
		private void InitFightAttr(HeroTplData tplData)
using Tableload;
		{
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_normal_attack, (long)tplData.nNormalAttack);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_normal_defence, (long)tplData.nNormalDefence);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_base_hp_max, tplData.lMaxLife);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageInt, (long)tplData.nReduceDamageInt);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_reduceDamageLv, (long)tplData.nReduceDamageLv);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_renxinglv, (long)tplData.nRenxingLv);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baojilv, (long)tplData.nBaojiLv);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baoji, (long)tplData.nBaoji);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_renxing, (long)tplData.nRenxing);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_mingzhong, (long)tplData.nReduceDamage);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_huibi, (long)tplData.nReduceDamageIngore);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt, (long)tplData.nBaojiHurt);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurtIgnore, (long)tplData.nBaojiHurtIgnore);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_definitely_hurt, (long)tplData.nDefinitelyHurt);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_definitely_hurt_ignore, (long)tplData.nDefinitelyHurtIgnore);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_null_damage, (long)tplData.nElementDamage);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, (long)tplData.nMetalDefense);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, (long)tplData.nWoodDefense);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_water_defense, (long)tplData.nWaterDefense);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, (long)tplData.nFireDefense);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, (long)tplData.nEarthDefense);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_level, (long)tplData.nBaojiHurtLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_baojiHurt_ignore_level, (long)tplData.nBaojiHurtIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_base_damage_level, (long)tplData.nBaseSkillDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_base_ignore_level, (long)tplData.nBaseSkillIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_normal_damage_level, (long)tplData.nNormalSkillDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_normal_ignore_level, (long)tplData.nNormalSkillIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_big_damage_level, (long)tplData.nBigSkillDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_big_ignore_level, (long)tplData.nBigSkillIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_magic_ignrore_level, (long)tplData.nMagicIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_damageAdd_level, (long)tplData.nDamageAddLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_damageIgnore_level, (long)tplData.nDamageIgnoreLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_null_damage_level, (long)tplData.nNullDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, (long)tplData.nMetalDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, (long)tplData.nWoodDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, (long)tplData.nWaterDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, (long)tplData.nFireDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, (long)tplData.nEarthDamageLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_null_defend_level, (long)tplData.nNullDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, (long)tplData.nMetalDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, (long)tplData.nWoodDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, (long)tplData.nWaterDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, (long)tplData.nFireDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, (long)tplData.nEarthDefendLV);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_mana_max, (long)tplData.nMaxMana);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_final_defence, (long)tplData.nNormalDefence);
using Tableload;
			m_basisAttr.OverwriteAttr (AttrID.role_hp_max, tplData.lMaxLife);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Picks damage multipliers (per ten thousand) from the ratio of hero score to copy score.
using Tableload;
		/// Example: hero 5000 against copy 10000 gives 5000. Each key list is read as sorted from
using Tableload;
		/// largest to smallest. Index 0 is the upper threshold and the last index is the floor, so
using Tableload;
		/// a list must hold at least one key.
using Tableload;
		/// </summary>
using Tableload;
		public void InitRatioParam(GameData.sCopyItemTbl copyTbl)
using Tableload;
		{
using Tableload;
			attackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
			beAttackRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;

using Tableload;
			int fightScore = copyTbl.nFightScore;
using Tableload;
			if (copyTbl.bFightPressHtoMDiffi || copyTbl.bFightPressMtoHDiffi)
using Tableload;
			{
using Tableload;
				// Difficulty variants always compare against the copy's level-1 fight score rather
using Tableload;
				// than the table value.
using Tableload;
				fightScore = DataLayer.Instance.copyLevelData.GetFightScoreByCopyIdandLevel(copyTbl.nCopyId, 1);
using Tableload;
			}
using Tableload;
			double pvpRatio = heroFightScore / (double)fightScore * LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
			long nPressRatio = (long)pvpRatio;
using Tableload;
			if (copyTbl.bFightPressHtoM || copyTbl.bFightPressHtoMDiffi)
using Tableload;
			{
using Tableload;
				int nRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
				// At or above the top key the fixed maximum ratio applies. Below the last key, the
using Tableload;
				// ratio stored for that last key applies.
using Tableload;
				if (nPressRatio >= copyTbl.heroToMonsterRatioKeyList[0])
using Tableload;
				{
using Tableload;
					nRatio = copyTbl.maxHtoMRatio;
using Tableload;
				}
using Tableload;
				else if (nPressRatio < copyTbl.heroToMonsterRatioKeyList[copyTbl.heroToMonsterRatioKeyList.Count - 1])
using Tableload;
				{
using Tableload;
					int maxKey = copyTbl.heroToMonsterRatioKeyList[copyTbl.heroToMonsterRatioKeyList.Count - 1];
using Tableload;
					nRatio = copyTbl.heroToMonsterRatioDict[maxKey];
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					// Otherwise the band [key[i+1], key[i]) that holds the value selects the ratio
using Tableload;
					// stored for key[i]. Example: keys 15000, 10000, 5000 and value 12000 use the
using Tableload;
					// ratio stored under 10000. Values in the top band, between key[1] and key[0],
using Tableload;
					// match no i and keep the default of ten thousand.
using Tableload;
					for (int i = 1; i < copyTbl.heroToMonsterRatioKeyList.Count - 1; i++)
using Tableload;
					{
using Tableload;
						if (nPressRatio < copyTbl.heroToMonsterRatioKeyList[i] && nPressRatio >= copyTbl.heroToMonsterRatioKeyList[i + 1])
using Tableload;
						{
using Tableload;
							int key = copyTbl.heroToMonsterRatioKeyList[i];
using Tableload;
							nRatio = copyTbl.heroToMonsterRatioDict[key];
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				// attackRatio scales what this entity deals. beAttackRatio below scales what it
using Tableload;
				// takes. Both are reset to ten thousand at the start of this method.
using Tableload;
				attackRatio = nRatio;
using Tableload;
			}
using Tableload;
			if (copyTbl.bFightPressMtoH || copyTbl.bFightPressMtoHDiffi)
using Tableload;
			{
using Tableload;
				int nRatio = LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
				if(nPressRatio >= copyTbl.monsterToHeroRatioKeyList[0]){
using Tableload;
					nRatio = copyTbl.maxMtoHRatio;
using Tableload;
				}else if (nPressRatio < copyTbl.monsterToHeroRatioKeyList[copyTbl.monsterToHeroRatioKeyList.Count - 1])
using Tableload;
				{
using Tableload;
					int maxKey = copyTbl.monsterToHeroRatioKeyList[copyTbl.monsterToHeroRatioKeyList.Count - 1];
using Tableload;
					nRatio = copyTbl.monsterToHeroRatioDict[maxKey];
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					for (int i = 1; i < copyTbl.monsterToHeroRatioKeyList.Count - 1; i++)
using Tableload;
					{
using Tableload;
						if (nPressRatio < copyTbl.monsterToHeroRatioKeyList[i] && nPressRatio >= copyTbl.monsterToHeroRatioKeyList[i + 1])
using Tableload;
						{
using Tableload;
							int key = copyTbl.monsterToHeroRatioKeyList[i];
using Tableload;
							nRatio = copyTbl.monsterToHeroRatioDict[key];
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				beAttackRatio = nRatio;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 工会boss特殊处理
using Tableload;
		/// </summary>
using Tableload;
		/// <returns><c>true</c>, if guild challenge boss was checked, <c>false</c> otherwise.</returns>
using Tableload;
		public bool CheckIsGuildChallengeBoss()
using Tableload;
		{
using Tableload;
			if (game.BattleSeedData.type == 28)
using Tableload;
			{
using Tableload;
				return DataLayer.Instance.guildChallConfigData.CheckIsGuildChallBoss(game.CurScene.SceneID, Parent.PID);
using Tableload;
			}
using Tableload;
			return false;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 工会boss靠伤害降低血量，暂时缓存下已经进入的伤害区间
using Tableload;
		/// </summary>
using Tableload;
		/// <returns><c>true</c>, if guild challenge attr was checked, <c>false</c> otherwise.</returns>
using Tableload;
		public bool CheckGuildChallengeAttr(bool refresh, long curHurt)
using Tableload;
		{
using Tableload;
			// Only battle type 28 uses staged guild bosses. Other battles return false and leave
using Tableload;
			// attributes alone.
using Tableload;
			if (game.BattleSeedData.type == 28)
using Tableload;
			{
using Tableload;
				GameData.GuildChallConfigData dataGuildChall = DataLayer.Instance.guildChallConfigData;
using Tableload;
				bool bNoFullTargetHurt = false;
using Tableload;
				GameData.GuildChallConfigCell cell = dataGuildChall.CheckHasGuildChallConfig(game.CurScene.SceneID, Parent.PID, curHurt, ref bNoFullTargetHurt);
using Tableload;
				// Stage changes are handled once per level change. lastLevel starts at -1 and is
using Tableload;
				// kept in snapshots so a rollback does not replay drops.
using Tableload;
				if (cell != null && cell.level != lastLevel)
using Tableload;
				{
using Tableload;
					// Each stage passed on the way to the new one gets its drop. Math.Max starts
using Tableload;
					// at stage 1 while lastLevel is still -1. The new stage's own drop is not
using Tableload;
					// issued here.
using Tableload;
					for (int i = Math.Max(1, lastLevel); i < cell.level; i++)
using Tableload;
					{
using Tableload;
						GameData.GuildChallConfigCell removeCell = dataGuildChall.GetCell(game.CurScene.SceneID, Parent.PID, i);
using Tableload;
						int dropId = 0;
using Tableload;
						List<int> dropIds = new List<int>();
using Tableload;
						// A drop is issued only when the cell's drop text is one whole integer.
using Tableload;
						// Empty or non-numeric text produces no drop.
using Tableload;
						if (!string.IsNullOrEmpty(removeCell.drop) && int.TryParse(removeCell.drop, out dropId))
using Tableload;
						{
using Tableload;
							dropIds.Add(dropId);
using Tableload;
						}
using Tableload;
						if (dropIds.Count > 0)
using Tableload;
						{
using Tableload;
							GameData.Command fAlertDropItemCommand = new GameData.Command();
using Tableload;
							byte group = 0;
using Tableload;
							fAlertDropItemCommand.type = (byte)eCmdType.ServerFrameAlertDropParam;
using Tableload;
							// The drop position is spread up to 500 units either side on x. It
using Tableload;
							// uses the world's deterministic random so all lockstep peers agree.
using Tableload;
							fAlertDropItemCommand.posX = (int)Parent.Transform.Pos.x + Parent.EntityWorld.GameRandom.Range(-500, 500);
using Tableload;
							fAlertDropItemCommand.posY = (int)Parent.Transform.Pos.y;
using Tableload;
							fAlertDropItemCommand.posZ = (int)Parent.Transform.Pos.z;
using Tableload;
							fAlertDropItemCommand.totleCount = (byte)dropIds.Count;
using Tableload;
							fAlertDropItemCommand.group = group;
using Tableload;
							game.lsFramework.InputCommand(fAlertDropItemCommand, true, true, false);
using Tableload;

using Tableload;
							for (int j = 0; j < dropIds.Count; j++)
using Tableload;
							{
using Tableload;
								GameData.Command comd = new GameData.Command();
using Tableload;
								comd.type = (byte)eCmdType.ServerFrameAlertDropItem;
using Tableload;
								comd.pID = Parent.PID;
using Tableload;
								comd.dropItemID = dropIds[j];
using Tableload;
								comd.count = 1;
using Tableload;
								comd.pos = 0;
using Tableload;
								comd.group = 0;
using Tableload;
								game.lsFramework.InputCommand(comd, true, true, false);
using Tableload;
							}
using Tableload;
						}
using Tableload;
					}
using Tableload;
					lastLevel = cell.level;
using Tableload;
					foreach (KeyValuePair<GameData.AttrID, int> entry in cell.attrs)
using Tableload;
					{
using Tableload;
						// Stage attributes are written into both basis and final. Final takes
using Tableload;
						// effect at once, and basis keeps the values when a later RefreshAttr
using Tableload;
						// rebuilds final.
using Tableload;
						m_basisAttr.OverwriteAttr(entry.Key, (long)entry.Value);
using Tableload;
						final.OverwriteAttr(entry.Key, (long)entry.Value);
using Tableload;
					}
using Tableload;

using Tableload;
					long behaviorId = final.GetAttr((int)GameData.AttrID.role_behaviorId_2);
using Tableload;
					if(behaviorId != cell.behaviorId)
using Tableload;
					{
using Tableload;
						// Written to final only, so a later RefreshAttr can bring back the basis
using Tableload;
						// behaviour id.
using Tableload;
						final.OverwriteAttr((int)GameData.AttrID.role_behaviorId_2, (long)cell.behaviorId);
using Tableload;
						if (Parent.Director != null)
using Tableload;
						{
using Tableload;
							Parent.Director.BehaviorChange();
using Tableload;
						}
using Tableload;
					}
using Tableload;
					if(pveAIKind != cell.aiKind)
using Tableload;
					{
using Tableload;
						pveAIKind = cell.aiKind;
using Tableload;
						if (Parent.AISystem != null)
using Tableload;
						{
using Tableload;
							(Parent.AISystem as LSAIPlayer).ChangeAIParam();
using Tableload;
						}
using Tableload;
					}
using Tableload;
					// InitFromMonsterTemplate passes false because it runs RefreshAttr itself
using Tableload;
					// afterwards.
using Tableload;
					if (refresh)
using Tableload;
					{
using Tableload;
						RefreshFinal();
using Tableload;
					}
using Tableload;
				}
using Tableload;

using Tableload;
				if(cell != null)
using Tableload;
				{
using Tableload;
					GameData.GuildChallConfigCell nextCell = GameData.DataLayer.Instance.guildChallConfigData.GetCell(game.CurScene.SceneID, Parent.PID, cell.level + 1);
using Tableload;
					// At the last stage the bar compares against the same stage, and the hurt
using Tableload;
					// shown is capped at that stage's target.
using Tableload;
					if(nextCell == null)
using Tableload;
					{
using Tableload;
						nextCell = cell;
using Tableload;
						if(curHurt > nextCell.targetHp)
using Tableload;
						{
using Tableload;
							curHurt = nextCell.targetHp;
using Tableload;
						}
using Tableload;
					}
using Tableload;
					// Fraction of the way from this stage's target to the next. Example: targets
using Tableload;
					// 1000 and 3000 with hurt 2000 give 0.5.
using Tableload;
					float nextPercent = (curHurt - cell.targetHp) * 1f / (nextCell.targetHp - cell.targetHp);
using Tableload;
					this.Broadcast<int, object>(DgMsgID.GUILD_CHALL_HP_CHANGE, (int)Parent.BuddyID, new object[] { cell.level, curHurt, nextCell.targetHp, nextPercent });
using Tableload;
				}
using Tableload;

using Tableload;
				// True when the config lookup reports a target it has not fully reached. The
using Tableload;
				// caller treats true as a lethal overflow.
using Tableload;
				return bNoFullTargetHurt;
using Tableload;
			}
using Tableload;
			return false;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 基础属性的添加 
using Tableload;
		/// 服务器的怪物包括其他玩家 会下发
using Tableload;
		/// 客户端的怪物包括其他玩家(会根据模板自己生成)和傀儡 客户端下发附加属性
using Tableload;
		/// 客户端玩家属性都需要下发
using Tableload;
		/// </summary>
using Tableload;
		public void AddAttrByReason(int reason, AttrDict attr, bool bForceRefresh = false)
using Tableload;
		{
using Tableload;
			// A reason slot holds one dictionary. Adding under an existing reason replaces the
using Tableload;
			// whole previous set for that reason; it does not merge. Nothing is recomputed until
using Tableload;
			// RefreshAttr runs, so pass bForceRefresh or refresh later.
using Tableload;
			subAttr[reason] = attr;
using Tableload;
			if (bForceRefresh)
using Tableload;
				RefreshAttr ();
using Tableload;
		}
using Tableload;
		public void ModifyAttrByReaseon(int reason, AttrID attrID, long val, bool forceRefresh = true)
using Tableload;
		{
using Tableload;
			ModifyAttrByReaseon(reason, (int)attrID, val, forceRefresh);
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Adds to a reason's value; creates the reason if needed. Refreshes by default, unlike
using Tableload;
		/// AddAttrByReason.
using Tableload;
		/// </summary>
using Tableload;
		public void ModifyAttrByReaseon(int reason, int attrID, long val, bool forceRefresh = true)
using Tableload;
		{
using Tableload;
			if(!subAttr.ContainsKey(reason))
using Tableload;
				subAttr[reason] = new AttrDict();
using Tableload;
			subAttr[reason].ModifyAttr(attrID, val);
using Tableload;
			if (forceRefresh)
using Tableload;
				RefreshAttr ();
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Takes effect only on the next RefreshAttr.
using Tableload;
		/// </summary>
using Tableload;
		public void RemoveAttr(int reason)
using Tableload;
		{
using Tableload;
			subAttr.Remove(reason);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 用于GM指令以及动态技能修改属性
using Tableload;
		/// </summary>
using Tableload;
		public void ChangeAttrBtGm(AttrID id, long value)
using Tableload;
		{   
using Tableload;
			SetAttr(id, value);
using Tableload;

using Tableload;
			RefreshFinal();
using Tableload;
		}
using Tableload;
        /// <summary>
using Tableload;
        /// 用于GM指令重设属性
using Tableload;
        /// </summary>
using Tableload;
        public void ResetAttrBtGm(AttrID id)
using Tableload;
        {
using Tableload;
            // Restores one final value from basis through SetAttr, then recomputes derived values.
using Tableload;
            // Buffs held in other reasons are not re-added.
using Tableload;
            long currentValue = m_basisAttr.GetAttr(id);
using Tableload;
            SetAttr(id, currentValue);
using Tableload;
            RefreshFinal();
using Tableload;
        }
using Tableload;
        /// <summary>
using Tableload;
        /// 用于GM指令重设属性
using Tableload;
        /// </summary>
using Tableload;
        public void ResetAllAttrBtGm(AttrID[] ids)
using Tableload;
        {
using Tableload;
            foreach (var id in ids)
using Tableload;
            {
using Tableload;
                long currentValue = m_basisAttr.GetAttr(id);
using Tableload;
                SetAttr(id, currentValue);
using Tableload;
            }
using Tableload;
            RefreshFinal();
using Tableload;
        }
using Tableload;

using Tableload;
        /// <summary>
using Tableload;
        /// Copies every basis entry into final, firing handlers for each, then recomputes. Keys
using Tableload;
        /// only present in final are left as they are.
using Tableload;
        /// </summary>
using Tableload;
        public void ResetAllAttrBtGm()
using Tableload;
        {
using Tableload;
            foreach (var item in m_basisAttr.GetDict())
using Tableload;
            {
using Tableload;
                SetAttr(item.Key, item.Value);
using Tableload;
            }
using Tableload;
            RefreshFinal();
using Tableload;
        }
using Tableload;

using Tableload;
        private AttrDict dictCaculeAttr = new AttrDict ();
using Tableload;
		/// <summary>
using Tableload;
		/// Rebuilds final in three steps. First, every reason dictionary is summed. Second, the
using Tableload;
		/// sums are written over final. Third, the derived values are recomputed. Keys that no
using Tableload;
		/// reason supplies keep whatever final already held, because this only overwrites and never
using Tableload;
		/// clears final.
using Tableload;
		/// </summary>
using Tableload;
		public void RefreshAttr()
using Tableload;
		{
using Tableload;
			dictCaculeAttr.Clear ();
using Tableload;
			foreach(AttrDict dict in subAttr.Values)
using Tableload;
			{
using Tableload;
				dictCaculeAttr += dict;
using Tableload;
			}
using Tableload;

using Tableload;
			// The old maximum must be read before final is overwritten. Otherwise the ratio below
using Tableload;
			// would compare the new maximum with itself.
using Tableload;
			long oldHpMax = final.GetAttr ((int)AttrID.role_hp_max);
using Tableload;

using Tableload;
			foreach (KeyValuePair<int, long> kv in dictCaculeAttr.GetDict ()) 
using Tableload;
			{
using Tableload;
				final.OverwriteAttr (kv.Key, kv.Value);
using Tableload;
			}
using Tableload;

using Tableload;
			//attr计算完成后 开始公式计算
using Tableload;
			RefreshFinal();
using Tableload;

using Tableload;
			// During first initialisation the old maximum is still 0. This guard skips the rescale
using Tableload;
			// there and avoids dividing by zero.
using Tableload;
			if (oldHpMax > 0)
using Tableload;
			{
using Tableload;
				long hpMax = final.GetAttr ((int)AttrID.role_hp_max);
using Tableload;

using Tableload;
				long deltaHpMax = hpMax - oldHpMax;
using Tableload;
				//非生命值变化
using Tableload;
				if (deltaHpMax != 0)
using Tableload;
				{
using Tableload;
					long curHp = GetAttr (AttrID.role_hp);
using Tableload;
					//刷新属性重新计算当前血量 当前血量 = （新生命上限 / 之前生命上限）* 当前血量
using Tableload;
					curHp = (curHp * (deltaHpMax + oldHpMax)) / oldHpMax;
using Tableload;

using Tableload;
					// Goes through SetCurHp so the value is clamped to 0..max and the HUD bar and
using Tableload;
					// the role_hp refresh handlers fire.
using Tableload;
					SetCurHp (curHp);
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;
		// 初始化属性，需要使用任何基础属性请调用此函数
using Tableload;
		public void InitFromHeroSeed(GameData.LSHeroSeedData seed)
using Tableload;
		{
using Tableload;
			// Seed values must be set before the template init below, because RefreshAttr there
using Tableload;
			// uses the additional values and ratios.
using Tableload;
			additional_hp 				= seed.additional_hp;
using Tableload;
			additional_def 				= seed.additional_normal_def;
using Tableload;
			additional_normal_attack 	= seed.additional_normal_attack;
using Tableload;
			additional_skill_attack 	= seed.additional_skillattack;
using Tableload;
			additional_skill_def 		= seed.additional_skilldef;
using Tableload;
			// Ratios are per mille. A seed value of 0 or less falls back to 1000, which means
using Tableload;
			// unchanged.
using Tableload;
			additional_hp_ratio 		= seed.additional_hp_ratio <= 0 ? 1000 : seed.additional_hp_ratio;
using Tableload;
			// Only negative values fall back here, so a current-health ratio of 0 is kept and the
using Tableload;
			// hero starts with 0 health.
using Tableload;
			additional_cur_hp_ratio 	= seed.cur_hp_percent < 0 ? 1000 : seed.cur_hp_percent;
using Tableload;
			additional_def_ratio 		= seed.additional_def_ratio <= 0 ? 1000 : seed.additional_def_ratio;
using Tableload;
			additional_attack_ratio 	= seed.additional_attack_ratio <= 0 ? 1000 : seed.additional_attack_ratio;
using Tableload;

using Tableload;

using Tableload;

using Tableload;
			additonal_skillhurtLv_ratio = seed.additonal_skillhurtLv_ration <= 0 ? 1000 : seed.additonal_skillhurtLv_ration;
using Tableload;

using Tableload;
			//装备属性等
using Tableload;
			if (seed.props != null)
using Tableload;
			{
using Tableload;
				// Seed properties go into basis before the template. Fields that the template init
using Tableload;
				// writes again overwrite these; the others are kept.
using Tableload;
				foreach (BattlePropItem item in seed.props)
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr (item.id, (long)item.value);
using Tableload;
				}
using Tableload;
			}
using Tableload;

using Tableload;
			// 根据使用环境，使用本地模板或是服务器数据
using Tableload;
			if (seed.bReadLocalBattleAttr)
using Tableload;
				InitFromPlayerTemplate(seed.templateID);
using Tableload;
			else
using Tableload;
				InitBaseAttrFromHeroSeedTempID(seed.templateID);
using Tableload;

using Tableload;
			// Written after RefreshAttr, so the seed level shows in final until the next
using Tableload;
			// RefreshAttr brings back the basis level. It also skips the role_level refresh
using Tableload;
			// handler.
using Tableload;
			final.OverwriteAttr ((int)AttrID.role_level, (long)seed.level);
using Tableload;

using Tableload;
			needUpdatePractice = (game.seedType == GameData.CopyAndSceneType.practice);
using Tableload;

using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 角色将领点击的属性金
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="templateID">Template ID.</param>
using Tableload;
		public void InitBaseAttrFromHeroSeedTempID(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData (templateID);
using Tableload;
			if (null != htd)
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				InitMagicItemRatio(templateID);				
using Tableload;
			}
using Tableload;
			RefreshAttr ();
using Tableload;

using Tableload;
			long orgHpMax, hpMax;
using Tableload;
			orgHpMax = hpMax = GetAttr (AttrID.role_hp_max); //ls编解码
using Tableload;

using Tableload;
			// Starting health is the maximum times the per-mille ratio, capped at the maximum.
using Tableload;
			// Example: max 20000 with 800 gives 16000. Written directly, so no HUD update fires.
using Tableload;
			hpMax *= additional_cur_hp_ratio;
using Tableload;
			hpMax /= 1000;
using Tableload;
			if (orgHpMax < hpMax)
using Tableload;
				hpMax = orgHpMax;
using Tableload;
			final.OverwriteAttr ((int)AttrID.role_hp, hpMax);
using Tableload;

using Tableload;
			// Team energy starts full once FreshMaxEnergyAdd has set the team maximum.
using Tableload;
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
using Tableload;
		}
using Tableload;
		public void InitFromPlayerTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData (templateID);
using Tableload;
			
using Tableload;
			if (null != htd)
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				InitFightAttr (htd);
using Tableload;
				InitMagicItemRatio(templateID);
using Tableload;
			}
using Tableload;
			RefreshAttr();
using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));//ls编解码
using Tableload;
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Order matters. Template values go into basis, then guild, copy, tower, abyss and
using Tableload;
		/// practice changes scale basis, then one RefreshAttr builds final. Health is set to
using Tableload;
		/// maximum only after that.
using Tableload;
		/// </summary>
using Tableload;
		public void InitFromMonsterTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData(templateID);
using Tableload;

using Tableload;
			if (htd != null)
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				InitFightAttr (htd);                              
using Tableload;
			}
using Tableload;

using Tableload;
			CheckGuildChallengeAttr (false, 0);
using Tableload;
			RefreshCopyDiffAttr();
using Tableload;
			RefreshTowerDiffAttr();
using Tableload;
			RefreshAbyssDiffAttr();
using Tableload;
			RefreshPracticeCourtAttr();
using Tableload;
			RefreshAttr();                                        
using Tableload;
			if (IsBigBoss)
using Tableload;
			{
using Tableload;
				int sceneType = game.BattleSeedData.type;
using Tableload;
				// The running-hero boss keeps health from an earlier run, stored per ten thousand
using Tableload;
				// of maximum. Example: 2500 gives a quarter. Values above ten thousand are capped
using Tableload;
				// at full.
using Tableload;
				if (game.BattleSeedData.running_hero_boss_hp > 0 && (int)sceneType == (int)CopyAndSceneType.daily_runninghero)
using Tableload;
				{
using Tableload;
					if (game.BattleSeedData.running_hero_boss_hp > 0)
using Tableload;
					{
using Tableload;
						float percent = game.BattleSeedData.running_hero_boss_hp / 10000f;
using Tableload;
						percent = percent < 1 ? percent : 1;
using Tableload;
						long hpT = (long)(GetAttr(AttrID.role_hp_max) * percent);
using Tableload;
						final.OverwriteAttr((int)AttrID.role_hp, hpT);
using Tableload;
					}
using Tableload;
					else
using Tableload;
					{
using Tableload;
						final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
using Tableload;
					}
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
using Tableload;
				}
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max));
using Tableload;
			}
using Tableload;

using Tableload;
			if(Parent.HudComp != null)
using Tableload;
				Parent.HudComp.SetHpSliderVisible(false);	                                        
using Tableload;
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
using Tableload;
			// Runs after health was set to maximum, so recorded boss damage is subtracted from a
using Tableload;
			// full bar.
using Tableload;
			FreshGuildCopyBossHP();
using Tableload;

using Tableload;
			// Practice mode turns on the delayed full heal and the non-lethal damage rule.
using Tableload;
			needUpdatePractice = (game.seedType == GameData.CopyAndSceneType.practice);
using Tableload;
		}
using Tableload;
				
using Tableload;
		public void InitFromSceneManagerTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData (templateID);
using Tableload;
			
using Tableload;
			if (null != htd)
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				InitFightAttr (htd);
using Tableload;
			}
using Tableload;
			RefreshCopyDiffAttr();
using Tableload;
			RefreshTowerDiffAttr();
using Tableload;
			RefreshAbyssDiffAttr();
using Tableload;
			RefreshAttr();
using Tableload;

using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// With a positive ratio and an owner, the summon inherits every positive owner attribute
using Tableload;
		/// between role_normal_attack and role_attr_inherit_end, scaled in percent. Example: 50
using Tableload;
		/// halves them. Otherwise it uses its own template's fight stats.
using Tableload;
		/// </summary>
using Tableload;
		public void InitFromSummonTemplate(int templateID, int attrExtendRatio, LSEntity owner)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData (templateID);
using Tableload;
			if (htd != null) 
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				if (attrExtendRatio > 0 && owner != null) 
using Tableload;
				{
using Tableload;
					for (int i = (int)AttrID.role_normal_attack; i < (int)AttrID.role_attr_inherit_end; i++ )
using Tableload;
					{
using Tableload;
						AttrID attrId = (AttrID)i;
using Tableload;
						long val = owner.Attribute.GetAttr (attrId);
using Tableload;

using Tableload;
						if (val <= 0)
using Tableload;
							continue;
using Tableload;

using Tableload;
						// Reads the owner's final values, which already include the owner's buffs.
using Tableload;
						m_basisAttr.OverwriteAttr (attrId, val * attrExtendRatio / 100);
using Tableload;
					}
using Tableload;
				}
using Tableload;
				else 
using Tableload;
				{
using Tableload;
					InitFightAttr(htd);
using Tableload;
				}
using Tableload;
			}
using Tableload;
			
using Tableload;
			RefreshCopyDiffAttr();
using Tableload;
			RefreshAttr();
using Tableload;

using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
using Tableload;

using Tableload;
			teamAttr.TeamCurEnergy = teamAttr.teamMaxEnergy;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 初始化镜像相关属性
using Tableload;
		/// 备注：其实可以于pvp用InitFromMonsterTemplate，但是因为模板设置不对，而且服务器不知道是否pvp，暂时保留，
using Tableload;
		/// 之后更改
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="templateID">Template I.</param>
using Tableload;
		public void InitFromNpcTemplate(int templateID)
using Tableload;
		{
using Tableload;
			if (templateID == 0)
using Tableload;
				return;
using Tableload;

using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			HeroTplData htd = tempData.GetheroTempData (templateID);
using Tableload;
			if (null != htd)
using Tableload;
			{
using Tableload;
				InitBaseAttr (htd);
using Tableload;
				InitFightAttr (htd);
using Tableload;
			}
using Tableload;
			RefreshAttr();
using Tableload;

using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
using Tableload;

using Tableload;
		}
using Tableload;

using Tableload;
		public void InitFromBrokenTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			BrokenTplData bttd = tempData.GetEntityTempByID(templateID) as BrokenTplData;
using Tableload;
			if (null != bttd)
using Tableload;
			{
using Tableload;
				//复用血量
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, bttd.nBrokenCount);	//ls编解码
using Tableload;
				//碰撞区域
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX,bttd.nBlockAreaX);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY,bttd.nBlockAreaY);
using Tableload;
				//触发区域
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_trigger_x,bttd.nTriggerAreaX);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_trigger_y,bttd.nTriggerAreaY);
using Tableload;
				BrokenTemplateData = bttd;
using Tableload;
				RoleMat = bttd.nRoleMat;
using Tableload;
				// A breakable with a count of 0 starts as not aimable. This uses the same counter
using Tableload;
				// that skills increase.
using Tableload;
				if(bttd.nBrokenCount == 0)
using Tableload;
					IncreaceAimedCountRef();
using Tableload;
			}
using Tableload;

using Tableload;
			RefreshAttr();
using Tableload;

using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
using Tableload;
		}
using Tableload;
		public void InitFromCopyItemTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			EntityTplData pbt = tempData.GetEntityTempByID(templateID) as EntityTplData;
using Tableload;
			if (null != pbt)
using Tableload;
			{
using Tableload;
				GameData.DropedTplData dritd = (GameData.DropedTplData)pbt;
using Tableload;
				//拾取区域
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX,dritd.nPickUpArea);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY,dritd.nPickUpArea);
using Tableload;
			}
using Tableload;
			RefreshAttr();
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 初始化陷阱模板数据
using Tableload;
		/// </summary>
using Tableload;
		public void InitFromPitTemplate(int templateID)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			PitTplData pbt = tempData.GetEntityTempByID(templateID) as PitTplData;
using Tableload;
			if (null != pbt)
using Tableload;
			{
using Tableload;
				heroName = pbt.strDescription;
using Tableload;
				ModelName = pbt.GetModelName();
using Tableload;

using Tableload;
				heroDescription = pbt.strName;
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_ID, pbt.nTemplateID);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_sight, (long)pbt.nSight);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_jump_up	, (long)(int)pbt.dJumpStartingSpeed);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_jump_down, (long)(int)pbt.dJumpDownSpeed);
using Tableload;

using Tableload;
				//等级 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_level, (long)pbt.nLevel);
using Tableload;
				//经验 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_exp, (long)pbt.nExp);
using Tableload;
				//品质 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_quality, (long)pbt.nQuality);
using Tableload;
				//战力 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_fight, (long)pbt.nFight);
using Tableload;
				//攻击
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_attack, (long)pbt.nNormalAttack);
using Tableload;
				//防御 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_defence, (long)pbt.nNormalDefence);
using Tableload;
				//生命 
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, pbt.lMaxLife);
using Tableload;
				//伤害减免-等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_reduceDamageLv	, (long)pbt.nReduceDamageLv	);
using Tableload;
				//伤害减免-固定值
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_reduceDamageInt	, (long)pbt.nReduceDamageInt	);
using Tableload;
				//角色-人形等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_renxinglv	, (long)pbt.nRenxingLv	);
using Tableload;
				//角色-暴击等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojilv	, (long)pbt.nBaojiLv	);
using Tableload;
				//角色-暴击增伤等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_level	, (long)pbt.nBaojiHurtLV	);
using Tableload;
				//角色-暴击减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_ignore_level	, (long)pbt.nBaojiHurtIgnoreLV	);
using Tableload;
				//角色-基础技能伤害等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_damage_level	, (long)pbt.nBaseSkillDamageLV	);
using Tableload;
				//角色-基础技能伤害穿透等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_base_ignore_level	, (long)pbt.nBaseSkillIgnoreLV	);
using Tableload;
				//角色-普通技能伤害等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_damage_level	, (long)pbt.nNormalSkillDamageLV	);
using Tableload;
				//角色-普通技能伤害穿透等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_normal_ignore_level	, (long)pbt.nNormalSkillIgnoreLV	);
using Tableload;
				//角色-大招技能伤害等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_big_damage_level	, (long)pbt.nBigSkillDamageLV	);
using Tableload;
				//角色-大招技能伤害穿透等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_big_ignore_level	, (long)pbt.nBigSkillIgnoreLV	);
using Tableload;
				//角色-魔器穿透等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_magic_ignrore_level	, (long)pbt.nMagicIgnoreLV	);
using Tableload;
				//角色-伤害加成等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_damageAdd_level	, (long)pbt.nDamageAddLV	);
using Tableload;
				//角色-伤害穿透等级加成
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_damageIgnore_level	, (long)pbt.nDamageIgnoreLV	);
using Tableload;
				//角色-无属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_null_damage_level	, (long)pbt.nNullDamageLV	);
using Tableload;
				//角色-金属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_metal_damage_level	, (long)pbt.nMetalDamageLV	);
using Tableload;
				//角色-木属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_wood_damage_level	, (long)pbt.nWoodDamageLV	);
using Tableload;
				//角色-水属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_water_damage_level	, (long)pbt.nWaterDamageLV	);
using Tableload;
				//角色-火属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_flame_damage_level	, (long)pbt.nFireDamageLV	);
using Tableload;
				//角色-土属性伤害加成等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_earth_damage_level	, (long)pbt.nEarthDamageLV	);
using Tableload;
				//角色-无属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_null_defend_level	, (long)pbt.nNullDefendLV	);
using Tableload;
				//角色-金属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_metal_defend_level	, (long)pbt.nMetalDefendLV	);
using Tableload;
				//角色-木属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_wood_defend_level	, (long)pbt.nWoodDefendLV	);
using Tableload;
				//角色-水属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_water_defend_level	, (long)pbt.nWaterDefendLV	);
using Tableload;
				//角色-火属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_flame_defend_level	, (long)pbt.nFireDefendLV	);
using Tableload;
				//角色-土属性伤害减免等级
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_earth_defend_level	, (long)pbt.nEarthDefendLV	);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_final_defence, (long)pbt.nNormalDefence);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_hp_max, pbt.lMaxLife);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_beHit_Count, (long)pbt.nBeHitMaxCount);//ls编解码
using Tableload;
				// The attack delay in seconds becomes whole frames at the lockstep frame rate,
using Tableload;
				// truncated.
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_attack_beDelay	, (long)(int)( pbt.dAttackDelay *LSDefine.LS_FRAME_RATE)	);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_attack_warningSkillID, (long)pbt.nAttackWarningSkillID);
using Tableload;
				//AI选项
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_camp, (long)pbt.nCamp);
using Tableload;
				//占格
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockX, (long)pbt.nBlockNumX);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_blockY, (long)pbt.nBlockNumY);
using Tableload;
				//反击控制
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_hit_result, (long)pbt.nHitResult);
using Tableload;
				//默认空闲时长
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_bron_idleTime, (long)pbt.nBornIdleTime.Value);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_dead_for_commander, (long)pbt.nDeadForCommanderID);
using Tableload;
				m_basisAttr.OverwriteAttr((int)AttrID.role_skill_speed_final, 1L);
using Tableload;
				canNotBeAttack = pbt.bCanNotbeAttack;
using Tableload;
				actionKind = pbt.strPitActionKind;
using Tableload;

using Tableload;
				DeadForCommanderID = pbt.nDeadForCommanderID;
using Tableload;
				RoleMat = pbt.nRoleMat;
using Tableload;
				ChestHeight = pbt.nChestHeight;
using Tableload;
				PitTemplateData = pbt;
using Tableload;
			}
using Tableload;

using Tableload;

using Tableload;
			GameData.PvmData dataPvM = DataLayer.Instance.pvmData;
using Tableload;
			GameData.TblGroupData dataGroup = dataPvM.GetGroupData (game.GameModel.GrounpID);
using Tableload;
			// Like RefreshCopyDiffAttr, a missing group also applies the secret-area scaling.
using Tableload;
			if (dataGroup == null || dataGroup.typeId == (int)GameData.eGroupType.GT_TerSecrectArea)
using Tableload;
				DoSecreAreaFightAttr ();
using Tableload;

using Tableload;
			RefreshAttr();
using Tableload;

using Tableload;
			final.OverwriteAttr((int)AttrID.role_hp, GetAttr(AttrID.role_hp_max) /*ls编解码*/);
using Tableload;

using Tableload;
		}
using Tableload;

using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 技能跳跃：求出最终跳跃点，设置好跳跃点类型
using Tableload;
		/// </summary>
using Tableload;
		public void InitFromJumpPointTemplate(int templateID, JumpPointParam jpParam)
using Tableload;
		{
using Tableload;
			EntityTempData tempData = DataLayer.Instance.entityTempData;
using Tableload;
			JumpPointTplData pbt = tempData.GetEntityTempByID(templateID) as JumpPointTplData;
using Tableload;
			if (null != pbt)
using Tableload;
			{
using Tableload;
				EntityFloorAeraX = pbt.nAreaX;
using Tableload;
				EntityFloorAeraY = pbt.nAreaY;
using Tableload;
				PointParam = jpParam;
using Tableload;
			}
using Tableload;

using Tableload;
			RefreshAttr();
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Scales monster basis stats by copy difficulty before RefreshAttr. Parameters are
using Tableload;
		/// percentages, and 0 or less leaves a stat unchanged. Example: 150 turns attack 1000 into
using Tableload;
		/// 1500.
using Tableload;
		/// </summary>
using Tableload;
		void RefreshCopyDiffAttr()
using Tableload;
		{
using Tableload;
			GameData.PvmData dataPvM = DataLayer.Instance.pvmData;
using Tableload;
			GameData.SceneDirInfoData dataSceneDir = DataLayer.Instance.sceneDirInfo;
using Tableload;
			GameData.sCopyInfo CopyInfo = null;
using Tableload;
			dataSceneDir.GetAllCopyInfo(game.GameModel.GrounpID, game.GameModel.CopyID, ref CopyInfo);
using Tableload;
			// Without copy data nothing is scaled, including the team size bonus at the end of
using Tableload;
			// this method.
using Tableload;
			if (CopyInfo == null)
using Tableload;
			{
using Tableload;
				LSLog.LogError("RefreshCopyDiff_Attr ： 得不到副本数据");
using Tableload;
				return;
using Tableload;
			}
using Tableload;
			GameData.sCopyDiffParamTbl DiffParam = CopyInfo.copyDiffParamTbl;
using Tableload;
				
using Tableload;
			// In the running-hero challenge the table values replace the template stats first, so
using Tableload;
			// the percentage scaling below applies to the table values.
using Tableload;
			if(game.seedType == CopyAndSceneType.challenge_runninghero)
using Tableload;
				DoFightMakeAttr();
using Tableload;
				
using Tableload;
			GameData.TblGroupData dataGroup = dataPvM.GetGroupData (game.GameModel.GrounpID);
using Tableload;
			if (dataGroup == null || dataGroup.typeId == (int)GameData.eGroupType.GT_TerSecrectArea)
using Tableload;
				DoSecreAreaFightAttr ();
using Tableload;

using Tableload;
			long normalAttackVal = (DiffParam.normalAttackParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_normal_attack) : (m_basisAttr.GetAttr(AttrID.role_normal_attack) * DiffParam.normalAttackParam / 100);
using Tableload;
			long normalDefenseVal = (DiffParam.normalDefenseParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_normal_defence) : (m_basisAttr.GetAttr(AttrID.role_normal_defence) * DiffParam.normalDefenseParam / 100);
using Tableload;
			long HPVal = (DiffParam.HPParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_base_hp_max) : (m_basisAttr.GetAttr(AttrID.role_base_hp_max) * DiffParam.HPParam / 100);
using Tableload;
			long baojiLevelVal = (DiffParam.baojiLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baoji) : (m_basisAttr.GetAttr(AttrID.role_baoji) * DiffParam.baojiLevelParam / 100);
using Tableload;
			long renxingLevelVal = (DiffParam.renxingLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_renxing) : (m_basisAttr.GetAttr(AttrID.role_renxing) * DiffParam.renxingLevelParam / 100);
using Tableload;
			long mingzhongLevelVal = (DiffParam.mingzhongLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_mingzhong) : (m_basisAttr.GetAttr(AttrID.role_mingzhong) * DiffParam.mingzhongLevelParam / 100);
using Tableload;
			long shanbiLevelVal = (DiffParam.shanbiLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_huibi) : (m_basisAttr.GetAttr(AttrID.role_huibi) * DiffParam.shanbiLevelParam / 100);
using Tableload;
			long baojihurtVal = (DiffParam.baojihurtParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt) * DiffParam.baojihurtParam / 100);
using Tableload;
			long baojihurtignoreVal = (DiffParam.baojihurtignoreParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurtIgnore) : (m_basisAttr.GetAttr(AttrID.role_baojiHurtIgnore) * DiffParam.baojihurtignoreParam / 100);
using Tableload;
			long definitelyhurtVal = (DiffParam.definitelyhurtParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_definitely_hurt) : (m_basisAttr.GetAttr(AttrID.role_definitely_hurt) * DiffParam.definitelyhurtParam / 100);
using Tableload;
			long definitelyhurtignoreVal = (DiffParam.definitelyhurtignoreParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_definitely_hurt_ignore) : (m_basisAttr.GetAttr(AttrID.role_definitely_hurt_ignore) * DiffParam.definitelyhurtignoreParam / 100);
using Tableload;
			// One twoLevelParam scales all six second-level stats together.
using Tableload;
			long twoLevelBaojiLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojilv) : (m_basisAttr.GetAttr(AttrID.role_baojilv) * DiffParam.twoLevelParam / 100);
using Tableload;
			long twoLevelRenxingLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_renxinglv) : (m_basisAttr.GetAttr(AttrID.role_renxinglv) * DiffParam.twoLevelParam / 100);
using Tableload;
			long twoLevelMingzhongLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_mingzhonglv) : (m_basisAttr.GetAttr(AttrID.role_mingzhonglv) * DiffParam.twoLevelParam / 100);
using Tableload;
			long twoLevelShanbiLevelVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_huibilv) : (m_basisAttr.GetAttr(AttrID.role_huibilv) * DiffParam.twoLevelParam / 100);
using Tableload;
			long twoLevelBaojihurtVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt_level) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt_level) * DiffParam.twoLevelParam / 100);
using Tableload;
			long twoLevelBaojihurtignoreVal = (DiffParam.twoLevelParam <= 0) ? m_basisAttr.GetAttr(AttrID.role_baojiHurt_ignore_level) : (m_basisAttr.GetAttr(AttrID.role_baojiHurt_ignore_level) * DiffParam.twoLevelParam / 100);
using Tableload;

using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_normal_attack, normalAttackVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_normal_defence, normalDefenseVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_base_hp_max, HPVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baoji, baojiLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_renxing, renxingLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_mingzhong, mingzhongLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_huibi, shanbiLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt, baojihurtVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurtIgnore, baojihurtignoreVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_definitely_hurt, definitelyhurtVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_definitely_hurt_ignore, definitelyhurtignoreVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojilv, twoLevelBaojiLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_renxinglv, twoLevelRenxingLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_mingzhonglv, twoLevelMingzhongLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_huibilv, twoLevelShanbiLevelVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_level, twoLevelBaojihurtVal);
using Tableload;
			m_basisAttr.OverwriteAttr((int)AttrID.role_baojiHurt_ignore_level, twoLevelBaojihurtignoreVal);
using Tableload;

using Tableload;
			// The entity's own base element gets the advantage parameters. The element named as
using Tableload;
			// weak for it gets the weak parameters, and the other three get the remaining ones.
using Tableload;
			// Entities with no matching element keep their elemental stats unscaled.
using Tableload;
			switch ((FiveElements)this.baseFiveElement)
using Tableload;
			{
using Tableload;
			case FiveElements.METAL: 
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.advantageAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.weakAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.advantageAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.weakAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.advantageAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.weakAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.advantageAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.weakAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					
using Tableload;
					break;
using Tableload;
				}
using Tableload;
			case FiveElements.WOOD:
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.advantageAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.weakAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.advantageAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.weakAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.advantageAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.weakAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.advantageAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.weakAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;

using Tableload;
					break;
using Tableload;
				}
using Tableload;
			case FiveElements.WATER:
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.advantageAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.weakAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.advantageAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.weakAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.advantageAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.weakAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.advantageAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.weakAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;

using Tableload;
					break;
using Tableload;
				}
using Tableload;
			case FiveElements.FIRE:
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.advantageAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.weakAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.advantageAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.weakAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.advantageAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.weakAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.advantageAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.weakAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;

using Tableload;
					break;
using Tableload;
				}
using Tableload;
			case FiveElements.EARTH:
using Tableload;
				{
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage, SetAttrValueWithParam(AttrID.role_earth_damage, DiffParam.advantageAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage, SetAttrValueWithParam(AttrID.role_wood_damage, DiffParam.weakAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage, SetAttrValueWithParam(AttrID.role_flame_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage, SetAttrValueWithParam(AttrID.role_water_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage, SetAttrValueWithParam(AttrID.role_metal_damage, DiffParam.otherAttrHurtParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defense, SetAttrValueWithParam(AttrID.role_earth_defense, DiffParam.advantageAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defense, SetAttrValueWithParam(AttrID.role_wood_defense, DiffParam.weakAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defense, SetAttrValueWithParam(AttrID.role_flame_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defense, SetAttrValueWithParam(AttrID.role_water_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defense, SetAttrValueWithParam(AttrID.role_metal_defense, DiffParam.otherAttrDefenceParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_damage_level, SetAttrValueWithParam(AttrID.role_earth_damage_level, DiffParam.advantageAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_damage_level, SetAttrValueWithParam(AttrID.role_wood_damage_level, DiffParam.weakAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_damage_level, SetAttrValueWithParam(AttrID.role_flame_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_damage_level, SetAttrValueWithParam(AttrID.role_water_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_damage_level, SetAttrValueWithParam(AttrID.role_metal_damage_level, DiffParam.otherAttrHurtRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_earth_defend_level, SetAttrValueWithParam(AttrID.role_earth_defend_level, DiffParam.advantageAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_wood_defend_level, SetAttrValueWithParam(AttrID.role_wood_defend_level, DiffParam.weakAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_flame_defend_level, SetAttrValueWithParam(AttrID.role_flame_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_water_defend_level, SetAttrValueWithParam(AttrID.role_water_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;
					m_basisAttr.OverwriteAttr(AttrID.role_metal_defend_level, SetAttrValueWithParam(AttrID.role_metal_defend_level, DiffParam.otherAttrIgnoreRateParam));
using Tableload;

using Tableload;
					break;
using Tableload;
				}
using Tableload;
			}
using Tableload;
			// Runs last and changes the per-mille additional ratios rather than basis, so it
using Tableload;
			// stacks on top of the percentages above.
using Tableload;
			DoTeamMonsterAddAttr();
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Percentage by default. A value of 0 or less returns the unscaled basis value.
using Tableload;
		/// </summary>
using Tableload;
		long SetAttrValueWithParam(AttrID attrid, int value, int paramRate = 100)
using Tableload;
		{
using Tableload;
			return value <= 0 ? m_basisAttr.GetAttr (attrid) : (m_basisAttr.GetAttr (attrid) * value / paramRate);
using Tableload;
		}
using Tableload;

using Tableload;
		void RefreshTowerDiffAttr()
using Tableload;
		{
using Tableload;
			GameData.TblGroupData dataGroup = DataLayer.Instance.pvmData.GetGroupData (game.GameModel.GrounpID);
using Tableload;
			if (dataGroup != null && dataGroup.typeId == (int)GameData.eGroupType.GT_Tower)
using Tableload;
			{
using Tableload;
				GameData.TowerData dataTower = DataLayer.Instance.townerData;
using Tableload;
				int mCurTowerid = game.BattleSeedData.towerID;
using Tableload;
				bool mIsBoss = IsBoss;
using Tableload;
				Dictionary<GameData.AttrID, int> dictAttr = dataTower.GetLevelAttrDict (mCurTowerid, mIsBoss);
using Tableload;
				if (dictAttr != null)
using Tableload;
				{
using Tableload;
					foreach (var item in dictAttr)
using Tableload;
					{
using Tableload;
						AttrID attrid = item.Key;
using Tableload;
						int ratio = item.Value;
using Tableload;

using Tableload;
						long attrValue = m_basisAttr.GetAttr (attrid);
using Tableload;

using Tableload;
						// Tower ratios are percentages of the current basis value. Example: 120
using Tableload;
						// turns 500 into 600. Integer division rounds toward zero.
using Tableload;
						long retValue = (attrValue * ratio) / 100;
using Tableload;
						m_basisAttr.OverwriteAttr (attrid, retValue);
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		void RefreshAbyssDiffAttr()
using Tableload;
		{
using Tableload;
			GameData.sCopyInfo copyInfo = game.CurCopy.GetCopyInfoData ();
using Tableload;
			if (copyInfo != null && copyInfo.copyTbl.copyType == GameData.eGroupType.GT_DistortedCopy)
using Tableload;
			{
using Tableload;
				int levelID = game.BattleSeedData.levelID;
using Tableload;
				int copyID 	= copyInfo.copyTbl.nCopyId;
using Tableload;

using Tableload;
				// 根据副本层数和boss获取副本难度属性
using Tableload;
				var dictAttr = DataLayer.Instance.abyssData.GetCopyLevelAttrDict (copyID, levelID, IsBoss);
using Tableload;

using Tableload;
				if (dictAttr != null)
using Tableload;
				{
using Tableload;
					foreach (var item in dictAttr)
using Tableload;
					{
using Tableload;
						AttrID attrid = item.Key;
using Tableload;
						int ratio 	  = item.Value;
using Tableload;
						long attrValue = m_basisAttr.GetAttr (attrid);
using Tableload;

using Tableload;
						// Same percentage scaling for distorted copies, chosen by copy, level and
using Tableload;
						// whether this entity is a boss.
using Tableload;
						long retValue = (attrValue * ratio) / 100;
using Tableload;
						m_basisAttr.OverwriteAttr (attrid, retValue);
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
			return;
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// First rewrites every final value from basis and then sets the level's values as absolute
using Tableload;
		/// numbers, not ratios. Recomputed values only take effect through RefreshFinal. Unknown
using Tableload;
		/// template or level does nothing.
using Tableload;
		/// </summary>
using Tableload;
		public void RefreshPracticeCourtAttr(int level)
using Tableload;
		{
using Tableload;
			if(DataLayer.Instance.practiceCourtData.practiceLvAttr.ContainsKey(Parent.TemplateID) && DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID].ContainsKey(level))
using Tableload;
			{
using Tableload;
				Dictionary<AttrID, int> dictAttr = DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID][level];
using Tableload;
				ResetAllAttrBtGm();
using Tableload;
				foreach (var item in dictAttr)
using Tableload;
				{
using Tableload;
					AttrID attrid = item.Key;
using Tableload;
					int ratio 	  = item.Value;
using Tableload;
					SetAttr (attrid, ratio);
using Tableload;
				}
using Tableload;
				RefreshFinal();
using Tableload;
			}
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// At creation this always uses level 1 and writes straight into basis, so the values reach
using Tableload;
		/// final through the following RefreshAttr.
using Tableload;
		/// </summary>
using Tableload;
		public void RefreshPracticeCourtAttr()
using Tableload;
		{
using Tableload;
			int level = 1;
using Tableload;
			GameData.sCopyInfo copyInfo = game.CurCopy.GetCopyInfoData ();
using Tableload;
			if (copyInfo != null && copyInfo.copyTbl.copyType == GameData.eGroupType.Gt_PracticeCourt &&
using Tableload;
				DataLayer.Instance.practiceCourtData.practiceLvAttr.ContainsKey(Parent.TemplateID) && DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID].ContainsKey(level))
using Tableload;
			{
using Tableload;
				Dictionary<AttrID, int> dictAttr = DataLayer.Instance.practiceCourtData.practiceLvAttr[Parent.TemplateID][level];
using Tableload;
				foreach (var item in dictAttr)
using Tableload;
				{
using Tableload;
					AttrID attrid = item.Key;
using Tableload;
					int ratio 	  = item.Value;
using Tableload;
					m_basisAttr.OverwriteAttr (attrid, ratio);
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Adds the group bonus for the current team size to the per-mille ratios. Example: 1000 +
using Tableload;
		/// 200 gives 1.2 times health in FreshMaxLife. It adds each time it runs, so a second call
using Tableload;
		/// compounds.
using Tableload;
		/// </summary>
using Tableload;
		void DoTeamMonsterAddAttr()
using Tableload;
		{
using Tableload;
			int mTeamMemNum = game.BattleSeedData.listPlayerSeeds.Count;
using Tableload;
			var pGroupAdd = DataLayer.Instance.pvmData.GetMonsterAddByGroup (game.GameModel.GrounpID, mTeamMemNum);
using Tableload;
			if (pGroupAdd != null)
using Tableload;
			{
using Tableload;
				additional_hp_ratio 				+= pGroupAdd.HpParam;
using Tableload;
				additional_def_ratio 				+= pGroupAdd.commonDefence;
using Tableload;
				additional_attack_ratio 			+= pGroupAdd.commonAttack;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		
using Tableload;
		/// <summary>
using Tableload;
		/// Starts the boss at maximum minus the damage already recorded in the seed. This is
using Tableload;
		/// written straight to final, so SetCurHp clamping and refresh events are skipped and a
using Tableload;
		/// large recorded damage can give negative health. Running-hero battles are excluded.
using Tableload;
		/// </summary>
using Tableload;
		void FreshGuildCopyBossHP()
using Tableload;
		{
using Tableload;
			int monsterType = (int)final.GetAttr ((int)GameData.AttrID.role_monster_type);
using Tableload;
			if(monsterType == (int)GameData.eMonsterType.boss || monsterType == (int)GameData.eMonsterType.smallboss)
using Tableload;
			{
using Tableload;
				int sceneType = game.BattleSeedData.type;
using Tableload;
				if (sceneType != (int)CopyAndSceneType.daily_runninghero)
using Tableload;
				{
using Tableload;
					final.OverwriteAttr ((int)AttrID.role_hp, final.GetAttr((int)AttrID.role_hp_max) - game.BattleSeedData.boss_cur_bedamage);
using Tableload;
				}	
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Finds the row for the seed's difficulty whose level equals the local player's level.
using Tableload;
		/// Returns null when there is no exact match, and the caller then leaves stats alone.
using Tableload;
		/// </summary>
using Tableload;
		Tableload.StrucCTblFightMakeEntityAttr GetFightMakeEntityAttr()
using Tableload;
		{
using Tableload;
			Tableload.StrucCTblFightMakeEntityAttr result = null;
using Tableload;
			int teamLevel = GetTeamLevel ();
using Tableload;
			foreach (var kv in tablemgr.Instance.g_oTblFightMakeEntityAttr.m_hTblFightMakeEntityAttr)
using Tableload;
			{
using Tableload;
				if (kv.Key != game.BattleSeedData.running_hero_difficulty)
using Tableload;
					continue;
using Tableload;
				List<Tableload.StrucCTblFightMakeEntityAttr> attrList = kv.Value;
using Tableload;
				if (attrList == null)
using Tableload;
					continue;
using Tableload;
				for (int i = 0; i < attrList.Count; i++)
using Tableload;
				{
using Tableload;
					if (teamLevel == attrList[i].m_nLevel)
using Tableload;
					{
using Tableload;
						result = attrList[i];
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
			return result;
using Tableload;
		}
using Tableload;

using Tableload;
		public int GetTeamLevel()
using Tableload;
		{
using Tableload;
			GameData.LSBattleSeedData seedData = game.BattleSeedData;
using Tableload;
			return seedData.lsLocalPlayerSeedData.nPlayerLevel;
using Tableload;
		}
using Tableload;
			
using Tableload;
		void DoFightMakeAttr()
using Tableload;
		{
using Tableload;
			Tableload.StrucCTblFightMakeEntityAttr fightAttr = GetFightMakeEntityAttr ();			
using Tableload;
			if (fightAttr != null)
using Tableload;
			{
using Tableload;
				long normalAttackValue = 0;
using Tableload;
				long normalDefenseValue = 0;
using Tableload;
				long maxHealthValue = 0;
using Tableload;
				long baojiValue = 0;
using Tableload;
				long renxingValue = 0;
using Tableload;
				long mingzhongValue = 0;
using Tableload;
				long shanbiValue = 0;
using Tableload;
				long baojiHurtValue = 0;
using Tableload;
				long baojiHurtIgnoreValue = 0;
using Tableload;
				long definitelyHurtValue = 0;
using Tableload;
				long definitelyHurtIgnoreValue = 0;
using Tableload;
				long baojiRateValue = 0;
using Tableload;
				long renxingRateValue = 0;
using Tableload;
				long mingzhongRateValue = 0;
using Tableload;
				long shanbiRateValue = 0;
using Tableload;
				long baojiHurtRateValue = 0;
using Tableload;
				long baojiIgnoreRateValue = 0;
using Tableload;
				long advantageAttrHurtValue = 0;
using Tableload;
				long otherAttrHurtValue = 0;
using Tableload;
				long weakAttrHurtValue = 0;
using Tableload;
				long advantageAttrDefenseValue = 0;
using Tableload;
				long otherAttrDefenseValue = 0;
using Tableload;
				long weakAttrDefenseValue = 0;
using Tableload;
				long advantageAttrHurtRateValue = 0;
using Tableload;
				long otherAttrHurtRateValue = 0;
using Tableload;
				long weakAttrHurtRateValue = 0;
using Tableload;
				long advantageAttrIgnoreRateValue = 0;
using Tableload;
				long otherAttrIgnoreRateValue = 0;
using Tableload;
				long weakAttrIgnoreRateValue = 0;
using Tableload;
						
using Tableload;
				int role_monster_type = (int)m_basisAttr.GetAttr (AttrID.role_monster_type);
using Tableload;

using Tableload;
				normalAttackValue = fightAttr.m_nNormalAttack;
using Tableload;
				normalDefenseValue = fightAttr.m_nNormalDefence;
using Tableload;
				maxHealthValue = fightAttr.m_nLife;
using Tableload;
				baojiValue = fightAttr.m_nBaojiLevel;
using Tableload;
				renxingValue = fightAttr.m_nRenxingLevel;
using Tableload;
				mingzhongValue = fightAttr.m_nMingzhongLevel;
using Tableload;
				shanbiValue = fightAttr.m_nShanbiLevel;
using Tableload;
				baojiHurtValue = fightAttr.m_nBaojiHurt;
using Tableload;
				baojiHurtIgnoreValue = fightAttr.m_nBaojiHurtIgnore;
using Tableload;
				definitelyHurtValue = fightAttr.m_nDefinitelyHurt;
using Tableload;
				definitelyHurtIgnoreValue = fightAttr.m_nDefinitelyHurtIgnore;
using Tableload;
				baojiRateValue = fightAttr.m_nBaojiRate;
using Tableload;
				renxingRateValue = fightAttr.m_nRenxingRate;
using Tableload;
				mingzhongRateValue = fightAttr.m_nMingzhongRate;
using Tableload;
				shanbiRateValue = fightAttr.m_nShanbiRate;
using Tableload;
				baojiHurtRateValue = fightAttr.m_nBaojiHurtRate;
using Tableload;
				baojiIgnoreRateValue = fightAttr.m_nBaojiIgnoreRate;
using Tableload;
				advantageAttrHurtValue = fightAttr.m_nAdvantageAttrHurt;
using Tableload;
				otherAttrHurtValue = fightAttr.m_nOtherAttrHurt;
using Tableload;
				weakAttrHurtValue = fightAttr.m_nWeakAttrHurt;
using Tableload;
				advantageAttrDefenseValue = fightAttr.m_nAdvantageAttrDefence;
using Tableload;
				otherAttrDefenseValue = fightAttr.m_nOtherAttrDefence;
using Tableload;
				weakAttrDefenseValue = fightAttr.m_nWeakAttrDefence;
using Tableload;
				advantageAttrHurtRateValue = fightAttr.m_nAdvantageAttrHurtRate;
using Tableload;
				otherAttrHurtRateValue = fightAttr.m_nOtherAttrHurtRate;
using Tableload;
				weakAttrHurtRateValue = fightAttr.m_nWeakAttrHurtRate;
using Tableload;
				advantageAttrIgnoreRateValue = fightAttr.m_nAdvantageAttrIgnoreRate;
using Tableload;
				otherAttrIgnoreRateValue = fightAttr.m_nOtherAttrIgnoreRate;
using Tableload;
				weakAttrIgnoreRateValue = fightAttr.m_nWeakAttrIgnoreRate;
using Tableload;

using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_normal_attack, normalAttackValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_normal_defence, normalDefenseValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_base_hp_max, maxHealthValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baoji, baojiValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_renxing, renxingValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_mingzhong, mingzhongValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_huibi, shanbiValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt, baojiHurtValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurtIgnore, baojiHurtIgnoreValue);
using Tableload;
		        m_basisAttr.OverwriteAttr ((int)AttrID.role_definitely_hurt, definitelyHurtValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_definitely_hurt_ignore, definitelyHurtIgnoreValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojilv, baojiRateValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_renxinglv, renxingRateValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_mingzhonglv, mingzhongRateValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_huibilv, shanbiRateValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt_level, baojiHurtRateValue);
using Tableload;
				m_basisAttr.OverwriteAttr ((int)AttrID.role_baojiHurt_ignore_level, baojiIgnoreRateValue);
using Tableload;
				
using Tableload;
				switch ((FiveElements)baseFiveElement)
using Tableload;
				{
using Tableload;
				case FiveElements.METAL: 
using Tableload;
					{
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, advantageAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, weakAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, advantageAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, weakAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, advantageAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, weakAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, advantageAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, weakAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				case FiveElements.WOOD:
using Tableload;
					{
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, advantageAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, weakAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, advantageAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, weakAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, advantageAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, weakAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, advantageAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, weakAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				case FiveElements.WATER:
using Tableload;
					{
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, advantageAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, weakAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, advantageAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, weakAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, advantageAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, weakAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, advantageAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, weakAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				case FiveElements.FIRE:
using Tableload;
					{
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, advantageAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, weakAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, otherAttrHurtValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, advantageAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, weakAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, otherAttrDefenseValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, advantageAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, weakAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, otherAttrHurtRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, advantageAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, weakAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, otherAttrIgnoreRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				case FiveElements.EARTH:
using Tableload;
					{
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage, advantageAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage, weakAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage, otherAttrHurtValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage, otherAttrHurtValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defense, advantageAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defense, weakAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defense, otherAttrDefenseValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defense, otherAttrDefenseValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_damage_level, advantageAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_damage_level, weakAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_damage_level, otherAttrHurtRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_damage_level, otherAttrHurtRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_earth_defend_level, advantageAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_wood_defend_level, weakAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_flame_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						m_basisAttr.OverwriteAttr (AttrID.role_water_defend_level, otherAttrIgnoreRateValue);
using Tableload;
				        m_basisAttr.OverwriteAttr (AttrID.role_metal_defend_level, otherAttrIgnoreRateValue);
using Tableload;
						break;
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		void DoSecreAreaFightAttr()
using Tableload;
		{
using Tableload;
			GameData.MysteryData dataMystery = DataLayer.Instance.mysteryData;
using Tableload;
			int mThrillNumber = game.BattleSeedData.mythic_level;
using Tableload;
			// 根据副本层数获取副本难度属性
using Tableload;
			var dictAttr = dataMystery.GetLevelExtraInfo (mThrillNumber);
using Tableload;

using Tableload;
			if (dictAttr != null)
using Tableload;
			{
using Tableload;
				foreach (var item in dictAttr)
using Tableload;
				{
using Tableload;
					AttrID attrid = item.Key;
using Tableload;
					long ratio 	  = item.Value;
using Tableload;
					long attrValue = m_basisAttr.GetAttr (attrid);
using Tableload;
				
using Tableload;
					// Secret-area ratios are percentages of the basis value. Example: 80 turns
using Tableload;
					// 1000 into 800.
using Tableload;
					long retValue = (attrValue * ratio)/100;
using Tableload;
					m_basisAttr.OverwriteAttr (attrid, retValue );
using Tableload;
				}
using Tableload;
			}
using Tableload;

using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 获得魔器伤害比率
using Tableload;
		/// </summary>
using Tableload;
		/// <returns>The magic item damage ratio.</returns>
using Tableload;
		/// <param name="id">Identifier.</param>
using Tableload;
		public int GetMagicRatioByItemId(int id)
using Tableload;
		{
using Tableload;
			if (dictMagicItemDamageRatio.ContainsKey(id))
using Tableload;
			{
using Tableload;
				return dictMagicItemDamageRatio[id];
using Tableload;
			}
using Tableload;
			return LSDefine.LS_TEN_THOUSAND_RATE;
using Tableload;
		}
using Tableload;
		public EHero GetHeroType()
using Tableload;
		{
using Tableload;
			EHero retVal = EHero.none;
using Tableload;
			switch (heroType)
using Tableload;
			{
using Tableload;
				case "huangyun":
using Tableload;
					retVal = EHero.huangyun;
using Tableload;
					break;
using Tableload;
				case "guanyu":
using Tableload;
					retVal = EHero.guanyu;
using Tableload;
					break;
using Tableload;
				case "zhugeliang":
using Tableload;
					retVal = EHero.zhugeliang;
using Tableload;
					break;
using Tableload;
				case "zhaoyun":
using Tableload;
					retVal = EHero.zhaoyun;
using Tableload;
					break;
using Tableload;
				case "zhangjiao":
using Tableload;
					retVal = EHero.zhangjiao;
using Tableload;
					break;
using Tableload;
				case "zhangfei":
using Tableload;
					retVal = EHero.zhangfei;
using Tableload;
					break;
using Tableload;
				default:
using Tableload;
					break;
using Tableload;
			}
using Tableload;
			return retVal;
using Tableload;
		}
using Tableload;
		#region 能量值SetGet	
using Tableload;
		public int MaxTeamEnergy
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return teamAttr.teamMaxEnergy;
using Tableload;
				}
using Tableload;
				return 0;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		public int TeamCurEnergy
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return teamAttr.TeamCurEnergy;
using Tableload;
				}
using Tableload;
				return 0;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public int TeamCurCollectEnergy
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return teamAttr.TeamCurCollectEnergy;
using Tableload;
				}
using Tableload;
				return 0;
using Tableload;
			}
using Tableload;
			set
using Tableload;
			{
using Tableload;
				teamAttr.TeamCurCollectEnergy = value;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public int TeamMaxCollectEnergy
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return DataLayer.Instance.gameConfigData.m_nCollectEnergyMax;
using Tableload;
				}
using Tableload;
				return 0;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public int TeamCurCollectEnergyStage
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return teamAttr.TeamCurEnergyStage;
using Tableload;
				}
using Tableload;
				return 0;
using Tableload;
			}
using Tableload;
			set
using Tableload;
			{
using Tableload;
				teamAttr.TeamCurEnergyStage = value;
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 强制设置当前能量值
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="value">Value.</param>
using Tableload;
		public void OverwriteTeamCurEnergy(int value)
using Tableload;
		{
using Tableload;
			// A request for 0 does nothing. Other values are clamped to 0..team maximum before
using Tableload;
			// storing.
using Tableload;
			if (value == 0)
using Tableload;
				return;
using Tableload;
            if (teamAttr != null)
using Tableload;
            {
using Tableload;
                int outVal = value;
using Tableload;
                if (outVal < 0)
using Tableload;
                    outVal = 0;
using Tableload;
                if (outVal > teamAttr.teamMaxEnergy)
using Tableload;
                    outVal = teamAttr.teamMaxEnergy;
using Tableload;

using Tableload;
                teamAttr.TeamCurEnergy = outVal;
using Tableload;

using Tableload;
                this.Broadcast<LSEntity, int, long, long>(DgMsgID.ENERGY_CHANGE,
using Tableload;
                    Parent, outVal, Parent.BuddyID, Parent.PlayerGUID);
using Tableload;

using Tableload;
                // The HUD fill is energy over the maximum. HudComp must be present here.
using Tableload;
                float value2 = (float)outVal / (float)teamAttr.teamMaxEnergy;
using Tableload;
                Parent.HudComp.SetMpValue(value2);
using Tableload;
            }
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Sets the full team curenergy.
using Tableload;
		/// </summary>
using Tableload;
		public void SetFullTeamCurEnergy()
using Tableload;
		{
using Tableload;
			this.ModifyTeamCurEnergy(teamAttr.teamMaxEnergy);
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 增减能量值
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="delta">Delta.</param>
using Tableload;
		public void ModifyTeamCurEnergy(int delta)
using Tableload;
		{
using Tableload;
			if (delta == 0)
using Tableload;
				return;
using Tableload;

using Tableload;
			int retVal = teamAttr.TeamCurEnergy;
using Tableload;
			int max = teamAttr.teamMaxEnergy;
using Tableload;

using Tableload;
			// Gains are dropped while energy is full. Losses still apply.
using Tableload;
			if (delta > 0 && retVal >= max)
using Tableload;
				return;
using Tableload;

using Tableload;
			if (teamAttr != null)
using Tableload;
			{
using Tableload;
				retVal += delta;
using Tableload;
				if (retVal < 0)
using Tableload;
					retVal = 0;
using Tableload;
                if (retVal > max)
using Tableload;
                    retVal = max;
using Tableload;

using Tableload;
                teamAttr.TeamCurEnergy = retVal;
using Tableload;

using Tableload;
				// Gains and losses go out as separate messages, each with a positive amount.
using Tableload;
				if (delta > 0)
using Tableload;
				{
using Tableload;
					game.ProcessGameMsg (Parent.EntityWorld, (int)DgGameMsg.GameMsg_MpAdd, Parent, delta);
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					game.ProcessGameMsg (Parent.EntityWorld, (int)DgGameMsg.GameMsg_MpMinus, Parent, -delta);
using Tableload;
				}
using Tableload;

using Tableload;
				if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
using Tableload;
					game.DebugLogger.LogDebug (string.Format ("ModifyTeamCurEnergy SeatID {0} TemplateID {1} Energy {2}", Parent.SeatIndex, Parent.TemplateID, retVal), Parent.EntityWorld, GameLogModule.lockstep);
using Tableload;

using Tableload;
				float value = (float)retVal / (float)max;
using Tableload;

using Tableload;
				this.Broadcast<LSEntity, int, long, long>(DgMsgID.ENERGY_CHANGE,
using Tableload;
				    Parent, retVal, Parent.BuddyID, Parent.PlayerGUID);
using Tableload;

using Tableload;
				Parent.HudComp.SetMpValue(value);
using Tableload;
			}
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 怒气值设置
using Tableload;
		public int TeamCurRage
using Tableload;
		{
using Tableload;
			get
using Tableload;
			{
using Tableload;
				if (teamAttr != null)
using Tableload;
				{
using Tableload;
					return teamAttr.teamCurRage;
using Tableload;
				}
using Tableload;
				return 0;   
using Tableload;
			}
using Tableload;
		}
using Tableload;
		public void OverwriteCurRage(int value)
using Tableload;
		{
using Tableload;
			if (teamAttr != null)
using Tableload;
			{
using Tableload;
				int retVal = value;
using Tableload;
				if (retVal < 0)
using Tableload;
					retVal = 0;
using Tableload;
				if (retVal > GameData.DataLayer.Instance.gameConfigData.m_nMaxRage)
using Tableload;
					retVal = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage;
using Tableload;

using Tableload;
				teamAttr.teamCurRage = retVal;
using Tableload;

using Tableload;
				if(Parent.IsLocalPlayer)
using Tableload;
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE, retVal, Parent.BuddyID);
using Tableload;
				else
using Tableload;
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE_OTHER, retVal, Parent.BuddyID);
using Tableload;

using Tableload;
				// The HUD shows rage in points. Example: max 300 with 3 points gives 100 per
using Tableload;
				// point, so 250 shows as 2.5.
using Tableload;
				int ragePointValue = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage / GameData.DataLayer.Instance.gameConfigData.m_nMaxRagePoint;
using Tableload;
				float value2 = (float)retVal / (float)ragePointValue;
using Tableload;

using Tableload;
				Parent.HudComp.SetAngerValue(value2);
using Tableload;
			}
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// Adds delta and clamps to 0..configured maximum. The message differs for the local player
using Tableload;
		/// and for others.
using Tableload;
		/// </summary>
using Tableload;
		public void ModifyTeamCurRage(int delta)
using Tableload;
		{
using Tableload;
			if (teamAttr != null)
using Tableload;
			{
using Tableload;
				int retVal = teamAttr.teamCurRage;
using Tableload;
				retVal += delta;
using Tableload;
				if (retVal < 0)
using Tableload;
					retVal = 0;
using Tableload;
				if (retVal > GameData.DataLayer.Instance.gameConfigData.m_nMaxRage)
using Tableload;
					retVal = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage;
using Tableload;

using Tableload;
				teamAttr.teamCurRage = retVal;
using Tableload;

using Tableload;
				if(Parent.IsLocalPlayer)
using Tableload;
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE, retVal, Parent.BuddyID);
using Tableload;
				else
using Tableload;
					this.Broadcast<int, long>(DgMsgID.RAGE_CHANGE_OTHER, retVal, Parent.BuddyID);
using Tableload;

using Tableload;
				int ragePointValue = GameData.DataLayer.Instance.gameConfigData.m_nMaxRage / GameData.DataLayer.Instance.gameConfigData.m_nMaxRagePoint;
using Tableload;
				float value = (float)retVal / (float)ragePointValue;
using Tableload;

using Tableload;
				Parent.HudComp.SetAngerValue(value);
using Tableload;
			}
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 蓄能值设置
using Tableload;
		/// <summary>
using Tableload;
		/// 在这里请不要添加业务逻辑,只做属性修改
using Tableload;
		/// 添加请参考:CollectEnergyComp.OnUseSkillEnergyChange(int energy, int stage)
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="energy">Energy.</param>
using Tableload;
		/// <param name="stage">Stage.</param>
using Tableload;
		public void ModifyTeamCurCollectEnergy(int energy, int stage)
using Tableload;
		{
using Tableload;
			// Only forwards to the collect energy component. It does nothing without a team
using Tableload;
			// attribute or that component.
using Tableload;
			if (teamAttr != null && Parent.CollectEnergyComp != null)
using Tableload;
			{
using Tableload;
				Parent.CollectEnergyComp.OnUseSkillEnergyChange(energy, stage);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		#endregion
using Tableload;
		/// <summary>
using Tableload;
		/// Sets the attack data.
using Tableload;
		/// 这种伤害信息为不固订技能参数的伤害信息（譬如普通攻击等）
using Tableload;
		/// </summary>
using Tableload;
		public void MakeAttackData(int damageCount, byte[] damageActives, Dictionary<int, GameData.XplCommon.AttackPhysEffect> dict,
using Tableload;
									GameData.DamageEx souDamage,
using Tableload;
									GameData.XplCommon.AttackPhysEffect physData,
using Tableload;
									int nInterVal, 
using Tableload;
									bool bAutoClear,
using Tableload;
									int nHitDelayTime,List<int> damagePhysEffectIndex)
using Tableload;
		{
using Tableload;
			// Resets all damage data for a new hit packet, so nothing from the previous attack
using Tableload;
			// carries over.
using Tableload;
			damageData = LSDamageData.Clear;
using Tableload;
			damageData.sAttackPower = SAttackPower.Clear;
using Tableload;

using Tableload;

using Tableload;
			damageData.damageActives = damageActives;
using Tableload;
			damageData.HitMaxCount = damageCount;
using Tableload;
			damageData.sAttackPower.refDamage = new GameData.DamageEx ();
using Tableload;
			damageData.sAttackPower.refDamage.dictAttr = new Dictionary<int, GameData.SectionAttrValue> ();
using Tableload;
			damageData.sAttackPower.refDamage.eEleType = souDamage.eEleType;
using Tableload;
			// The section values are copied into new objects so changes made during the hit leave
using Tableload;
			// the source template alone.
using Tableload;
			foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in souDamage.dictAttr) 
using Tableload;
			{
using Tableload;
				GameData.SectionAttrValue sectionAttrValue = new GameData.SectionAttrValue ();
using Tableload;
				sectionAttrValue.nSection = kv.Value.nSection;
using Tableload;
				sectionAttrValue.nValue = kv.Value.nValue;
using Tableload;
				damageData.sAttackPower.refDamage.dictAttr.Add (kv.Key, sectionAttrValue);
using Tableload;
			}
using Tableload;
			damageData.nHitAddCount = 1;
using Tableload;
			damageData.sPhysData = physData;
using Tableload;
			damageData.nCurIndex = 0;
using Tableload;
			damageData.nHurtInterval = nInterVal;
using Tableload;

using Tableload;
			damageData.bAutoClear = bAutoClear;
using Tableload;
			damageData.dict_sPhysData = dict;
using Tableload;
			damageData.PhysEffectDamageIndex = damagePhysEffectIndex;
using Tableload;

using Tableload;
			damageData.nHitDelayFrame = nHitDelayTime;
using Tableload;
			damageData.nAttackerPosX = (int)Parent.Transform.Pos.x;
using Tableload;

using Tableload;
			damageData.ClearAddRageAndEnergy ();
using Tableload;

using Tableload;
			// The damage log is built only at senior log level, because the string and stack trace
using Tableload;
			// are costly. Entries go to the owner's list when there is an owner.
using Tableload;
			if (game.gameLogManager != null && game.gameLogManager.CanLog (GameLogModule.lockstep, LogLevel.Senior, LogType.Log))
using Tableload;
			{
using Tableload;
				if (damageData.sAttackPower != null)
using Tableload;
				{
using Tableload;
					string dictSkillAttrInfo = "eEleType:" + damageData.sAttackPower.refDamage.eEleType.ToString() + " dictAttr:";
using Tableload;
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in damageData.sAttackPower.refDamage.dictAttr) 
using Tableload;
					{
using Tableload;
						dictSkillAttrInfo += string.Format ("key:{0} nValue:{1} nSection:{2}|", kv.Key, kv.Value.nValue, kv.Value.nSection);
using Tableload;
					}
using Tableload;
					if (Parent.Owner != null)
using Tableload;
					{
using Tableload;
						if (Parent.Owner.Attribute != null)
using Tableload;
						{
using Tableload;
							Parent.Owner.Attribute.SetDamageSourceData (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} damageEx:{7}\r\n {8}",
using Tableload;
								Parent.EntityWorld.GetFrameIndex (), Parent.Owner.BuddyID, Parent.Owner.TemplateID,
using Tableload;
								Parent.BuddyID, Parent.TemplateID, 
using Tableload;
								damageData.nSkillID, damageData.nSkillLevel, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
using Tableload;
						}
using Tableload;
					}
using Tableload;
					else
using Tableload;
					{
using Tableload;
						damageSourceList.Add (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} damageEx:{7}\r\n {8}",
using Tableload;
							Parent.EntityWorld.GetFrameIndex (), 0, 0,
using Tableload;
							Parent.BuddyID, Parent.TemplateID, 
using Tableload;
							damageData.nSkillID, damageData.nSkillLevel, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 设置纯粹的物理受击参数，仅仅用于斩杀这类型的技能
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="physData">Phys data.</param>
using Tableload;
		public void SetAttackDataPhysical(GameData.XplCommon.AttackPhysEffect physData)
using Tableload;
		{
using Tableload;

using Tableload;
			damageData = LSDamageData.Clear;
using Tableload;
			damageData.sPhysData = physData;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Sets the attack data.
using Tableload;
		/// </summary>
using Tableload;
		public void MakeAttackData(string attackIndex, int damageCount, byte[] damageActives,
using Tableload;
									GameData.SAttackPower power,
using Tableload;
									Dictionary<int, GameData.XplCommon.AttackPhysEffect> dict,
using Tableload;
									GameData.XplCommon.AttackPhysEffect physData,
using Tableload;
									GameData.XplSkillTemplateNew.StructSkillTemplateNew skillTemplateData,
using Tableload;
			int entitySkillUid, GameData.DynamicSkillDataByLevel skillDataByLevel, int nInterVal, bool bAutoClear,
using Tableload;
			int nSkillLevel, int nHitDelayTime, bool bGroundAttack, GameData.BattleCopyItem dataItem, List<int> damagePhysEffectIndex,int MultipleAttack, 
using Tableload;
			int forbidEscapeTime)
using Tableload;
		{
using Tableload;
			damageData = LSDamageData.Clear;
using Tableload;
			damageData.sAttackPower = SAttackPower.Clear;
using Tableload;
			if(power != null)
using Tableload;
			{
using Tableload;
				damageData.sAttackPower.PercentDamage_MaxHp = power.PercentDamage_MaxHp;
using Tableload;
				damageData.sAttackPower.nAddHitEnergy = power.nAddHitEnergy;
using Tableload;
				damageData.sAttackPower.nAddHitEnergyMax = power.nAddHitEnergyMax;
using Tableload;
				damageData.sAttackPower.nAddBeHitEnergy = power.nAddBeHitEnergy;
using Tableload;
				damageData.sAttackPower.nAddBeHitEnergyMax = power.nAddBeHitEnergyMax;
using Tableload;
				damageData.sAttackPower.nAddHitBlueEnergy = power.nAddHitBlueEnergy;
using Tableload;
				damageData.sAttackPower.nAddHitBlueEnergyMax = power.nAddHitBlueEnergyMax;
using Tableload;
				damageData.sAttackPower.nHurtBodyValue = power.nHurtBodyValue;
using Tableload;

using Tableload;
				
using Tableload;
				damageData.sAttackIndex = attackIndex;
using Tableload;
				damageData.sAttackPower.strName = power.strName;
using Tableload;
				damageData.sAttackPower.nDataCount = power.nDataCount;
using Tableload;
				damageData.sAttackPower.nDamageWeight = power.nDamageWeight;
using Tableload;
				damageData.sAttackPower.skillDamageType = power.skillDamageType;
using Tableload;
				damageData.sAttackPower.nHitScore = power.nHitScore;
using Tableload;
				damageData.sAttackPower.nHealWeight = power.nHealWeight;
using Tableload;
				damageData.sAttackPower.buffIDList = new List<int>(power.buffIDList);
using Tableload;
				damageData.sAttackPower.dictItemDamageData = power.dictItemDamageData;
using Tableload;
				damageData.sAttackPower.refDamage = new GameData.DamageEx();
using Tableload;
				damageData.sAttackPower.nComboGravValue = power.nComboGravValue;
using Tableload;
				damageData.sAttackPower.nHurtProtectPoint = power.nHurtProtectPoint;
using Tableload;
				damageData.damageActives = damageActives;
using Tableload;
				// A count of 0 or less falls back to the power's own data count.
using Tableload;
				if (damageCount > 0)
using Tableload;
					damageData.HitMaxCount = damageCount;
using Tableload;
				else
using Tableload;
					damageData.HitMaxCount = power.nDataCount;
using Tableload;

using Tableload;
				if (skillDataByLevel != null)
using Tableload;
				{
using Tableload;
					damageData.sAttackPower.refDamage.dictAttr = new Dictionary<int, GameData.SectionAttrValue> ();
using Tableload;
					damageData.sAttackPower.refDamage.eEleType = skillDataByLevel.m_DamageByLevel.eEleType;
using Tableload;
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in skillDataByLevel.m_DamageByLevel.dictAttr) 
using Tableload;
					{
using Tableload;
						GameData.SectionAttrValue sectionAttrValue = new GameData.SectionAttrValue ();
using Tableload;
						sectionAttrValue.nSection = kv.Value.nSection;
using Tableload;
						sectionAttrValue.nValue = kv.Value.nValue;
using Tableload;
						damageData.sAttackPower.refDamage.dictAttr.Add (kv.Key, sectionAttrValue);
using Tableload;
					}
using Tableload;
				}
using Tableload;

using Tableload;
				if (dataItem != null)
using Tableload;
				{
using Tableload;
					damageData.sAttackPower.dictItemDamageData = dataItem.GetGateItemDamage();
using Tableload;
					damageData.sAttackPower.copyItemFiveElement = (int)dataItem.fiveElements;
using Tableload;
					damageData.skillKind = GameData.eSkillKind.SkillKind_CopyItem;
using Tableload;
					if (dataItem.isMagic)
using Tableload;
					{
using Tableload;
						damageData.sAttackPower.nMagicItemId = dataItem.m_nCopyItemID;
using Tableload;
						GameData.sCopyInfo CopyInfo = null;
using Tableload;
						GameData.DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(game.BattleSeedData.copyID, out CopyInfo);
using Tableload;
						if (damageData.sAttackPower.magicWeaponAttrDic == null)
using Tableload;
							damageData.sAttackPower.magicWeaponAttrDic = new Dictionary<GameData.AttrID, int>();
using Tableload;
						// Magic weapon bonuses are added only when the copy unlocks magic weapons,
using Tableload;
						// and only if they are nonzero.
using Tableload;
						if (CopyInfo.copyTbl.unLockMagicWeapon != 0)
using Tableload;
						{
using Tableload;
							int value1 = dataItem.GetAttrDouble(AttrID.role_normalSkillDamage_lv_inc);
using Tableload;
							int value2 = dataItem.GetAttrDouble(AttrID.role_normalSkillDamage_Inc);
using Tableload;
							if (value1 != 0)
using Tableload;
							{
using Tableload;
								damageData.sAttackPower.magicWeaponAttrDic.Add(AttrID.role_normalSkillDamage_lv_inc, value1);
using Tableload;
							}
using Tableload;
							if (value2 != 0)
using Tableload;
							{
using Tableload;
								damageData.sAttackPower.magicWeaponAttrDic.Add(AttrID.role_normalSkillDamage_Inc, value2);
using Tableload;

using Tableload;
							}
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					damageData.sAttackPower.copyItemFiveElement = 0;
using Tableload;
				}
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				// A null power leaves no attack power, so the logging below is skipped.
using Tableload;
				damageData.sAttackPower = null;
using Tableload;
			}
using Tableload;

using Tableload;
			// Missiles and launchers take the owner's skill class. The acting class, when set (not
using Tableload;
			// -1), overrides it below.
using Tableload;
			if (Parent.IsMissile || Parent.IsMissileLauncher)
using Tableload;
			{
using Tableload;
				damageData.skillClass = Parent.Owner.Attribute.SkillClass;
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				damageData.skillClass = SkillClass;
using Tableload;
			}
using Tableload;
			//魔弹的技能强度要从挂载失效弹头的实体的技能动作里得到
using Tableload;
			if (Parent.Behavior.GetType() == typeof(LSMissileBehavior) || Parent.Behavior.GetType() == typeof(LSMissileLauncherBehavior))
using Tableload;
			{
using Tableload;
				if (Parent.Owner.BehaviorData.CurActing.ActingClass != -1)
using Tableload;
				{
using Tableload;
					damageData.skillClass = (GameData.eSkillClass)Parent.Owner.BehaviorData.CurActing.ActingClass;
using Tableload;
				}
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				if (Parent.BehaviorData.CurActing.ActingClass != -1)
using Tableload;
				{
using Tableload;
					damageData.skillClass = (GameData.eSkillClass)Parent.BehaviorData.CurActing.ActingClass;
using Tableload;
				}
using Tableload;
			}
using Tableload;
			if (skillTemplateData != null)
using Tableload;
			{
using Tableload;
				damageData.nSkillID = (int)skillTemplateData.m_nSkillID;
using Tableload;
				damageData.nSkillSort = skillTemplateData.m_nSort;
using Tableload;
				damageData.nEntitySkillUid = entitySkillUid;
using Tableload;
			}
using Tableload;
			damageData.nHitAddCount = 1;
using Tableload;
			damageData.sPhysData = physData;
using Tableload;
			damageData.nCurIndex = 0;
using Tableload;
			damageData.nSkillLevel = nSkillLevel;
using Tableload;
			damageData.nHurtInterval = nInterVal;
using Tableload;

using Tableload;
			damageData.bAutoClear = bAutoClear;
using Tableload;
			damageData.dict_sPhysData = dict;
using Tableload;
			damageData.PhysEffectDamageIndex = damagePhysEffectIndex;
using Tableload;

using Tableload;
			damageData.nHitDelayFrame = nHitDelayTime;
using Tableload;
			damageData.nAttackerPosX = (int)Parent.Transform.Pos.x;
using Tableload;

using Tableload;
			damageData.bGroundAttack = bGroundAttack;
using Tableload;

using Tableload;
			damageData.nMultipleAttack = MultipleAttack;
using Tableload;
			damageData.forbidEscapeTime = forbidEscapeTime;
using Tableload;
			if (Parent.LsSkill != null && Parent.LsSkill.SkillLogicComponent != null)
using Tableload;
				damageData.IsForbidEscape = Parent.LsSkill.SkillLogicComponent.AttackForbidEscape;
using Tableload;
			
using Tableload;
			if (dataItem != null)
using Tableload;
			{
using Tableload;
				damageData.copyItemTalentList = dataItem.copyItemTalentServerInfo;
using Tableload;
			}
using Tableload;

using Tableload;
			damageData.ClearAddRageAndEnergy ();
using Tableload;

using Tableload;
            //如果有连击数据,使用连击
using Tableload;
            if (MultipleAttack > 0)
using Tableload;
            {
using Tableload;
                // Multiple-attack ids start at 1, so the list index is id minus 1. The entry
using Tableload;
                // replaces the hit count and interval chosen above.
using Tableload;
                GameData.MultipleAttackData multipleData = GameData.DataLayer.Instance.miscData.multipleDataList[MultipleAttack - 1];
using Tableload;
                if (damageData.sAttackPower != null)
using Tableload;
                    damageData.sAttackPower.nDataCount = (byte)multipleData.HitTimes;
using Tableload;
                damageData.HitMaxCount = multipleData.HitTimes;
using Tableload;
                damageData.nHurtInterval = multipleData.AttackIntervalFrame;
using Tableload;
                
using Tableload;
            }
using Tableload;

using Tableload;
			if (game.gameLogManager != null && game.gameLogManager.CanLog (GameLogModule.lockstep, LogLevel.Senior, LogType.Log))
using Tableload;
			{
using Tableload;
				if (damageData.sAttackPower != null)
using Tableload;
				{
using Tableload;
					string dictSkillAttrInfo = "eEleType:" + damageData.sAttackPower.refDamage.eEleType.ToString() + " dictAttr:";
using Tableload;
					foreach (KeyValuePair<int, GameData.SectionAttrValue> kv in damageData.sAttackPower.refDamage.dictAttr)
using Tableload;
					{
using Tableload;
						dictSkillAttrInfo += string.Format("[key:{0} nValue:{1} nSection:{2}]", kv.Key, kv.Value.nValue, kv.Value.nSection );
using Tableload;
					}
using Tableload;
					if (Parent.Owner != null)
using Tableload;
					{
using Tableload;
						if (Parent.Owner.Attribute != null)
using Tableload;
						{
using Tableload;
							Parent.Owner.Attribute.SetDamageSourceData (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} leveldataIsNull:{7} damageEx:{8}\r\n {9}",
using Tableload;
								Parent.EntityWorld.GetFrameIndex (), Parent.Owner.BuddyID, Parent.Owner.TemplateID,
using Tableload;
								Parent.BuddyID, Parent.TemplateID, 
using Tableload;
								damageData.nSkillID, damageData.nSkillLevel, skillTemplateData == null, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));
using Tableload;
						}
using Tableload;
					}
using Tableload;
					else
using Tableload;
					{
using Tableload;
						damageSourceList.Add (string.Format ("FramNo:{0}  EntityOwnerBuddyID:{1} EntityOwnerTplID:{2}  EntityBuddyID:{3} EntityTplID:{4}  AttackSkillID:{5} AttackSkillLevel:{6} leveldataIsNull:{7} damageEx:{8}\r\n {9}",
using Tableload;
							Parent.EntityWorld.GetFrameIndex (), 0, 0,
using Tableload;
							Parent.BuddyID, Parent.TemplateID, 
using Tableload;
							damageData.nSkillID, damageData.nSkillLevel, skillTemplateData == null, dictSkillAttrInfo, GameData.Config.bLockStepLogStack ? new StackTrace ().ToString () : string.Empty));					
using Tableload;
					}
using Tableload;
				}
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public void DoAttackHurt (long damage, LSEntity attacker, bool bCritical = false)
using Tableload;
		{
using Tableload;
			if (GameData.DebugModel.bNoKill)
using Tableload;
				return;
using Tableload;
			// Kind 4 entities pass damage to their behaviour instead of using health.
using Tableload;
			if (Parent.Kind == 4)
using Tableload;
				DoAttackHurtRuder (damage,attacker);
using Tableload;
			else
using Tableload;
				DoAttackHurtNormal (damage, attacker, bCritical);
using Tableload;
		}
using Tableload;

using Tableload;
		private void DoAttackHurtNormal(long damage, LSEntity attacker, bool bCritical)
using Tableload;
		{
using Tableload;

using Tableload;
			if (!IsAlive)
using Tableload;
				return;
using Tableload;
			if(damage <= 0)
using Tableload;
				return;
using Tableload;

using Tableload;
			LastBeAttackTime = Parent.EntityWorld.GetFrameIndex ();
using Tableload;

using Tableload;
			allDamageValue += damage;
using Tableload;
			//被击之前计算护盾
using Tableload;
			if (finalShieldValue > 0)
using Tableload;
			{
using Tableload;
				damage = OverwriteFinalShieldValue(damage);
using Tableload;
			}
using Tableload;

using Tableload;
			long oldHp = GetAttr (AttrID.role_hp);
using Tableload;
			long hp = oldHp;
using Tableload;
			// For a guild challenge boss, health is never reduced here. Progress is driven only by
using Tableload;
			// the accumulated damage passed to CheckGuildChallengeAttr below.
using Tableload;
			if (!CheckIsGuildChallengeBoss())
using Tableload;
			{
using Tableload;
				hp = oldHp - damage;
using Tableload;

using Tableload;
			}
using Tableload;
			long hpMax = GetAttr (AttrID.role_hp_max);
using Tableload;

using Tableload;
			if (Parent.AwakeTri != null)
using Tableload;
				Parent.AwakeTri.OnEntityHurt (Parent.BuddyID, Parent.PlayerGUID);
using Tableload;
			
using Tableload;
			//不死状态则保留血量
using Tableload;
			if (hp <= 0) 
using Tableload;
			{
using Tableload;
				// Undead entities get the damage added back, so a lethal hit leaves health where
using Tableload;
				// it was rather than at 0.
using Tableload;
				if (unDead)
using Tableload;
				{
using Tableload;
					hp = hp + damage;
using Tableload;
				}
using Tableload;
			}
using Tableload;

using Tableload;
			if (hp <= 0) 
using Tableload;
			{
using Tableload;
				// Scenario monsters and practice targets cannot die from damage. Lethal hits leave
using Tableload;
				// them at 1 health.
using Tableload;
				if (game.scenarioManager.IsScenarioMonster(Parent.BuddyID) 
using Tableload;
					|| needUpdatePractice)
using Tableload;
				{
using Tableload;
					hp = 1;
using Tableload;
				}
using Tableload;
			}
using Tableload;

using Tableload;
			bool overflow = false;
using Tableload;
			if (CheckIsGuildChallengeBoss())
using Tableload;
			{
using Tableload;
				overflow = CheckGuildChallengeAttr(true, allDamageValue);
using Tableload;
			}
using Tableload;
			else
using Tableload;
			{
using Tableload;
				if (IsBoss)
using Tableload;
				{
using Tableload;
					this.Broadcast<int, long, long>(DgMsgID.BOSS_HP_CHANGED, (int)Parent.BuddyID, hp, damage);
using Tableload;
				}
using Tableload;

using Tableload;
				if (IsMonster || Parent.IsCharacter)
using Tableload;
				{
using Tableload;
					HPChangeParam param = new HPChangeParam();
using Tableload;
					param.nNetID = Parent.IsCharacter ? Parent.PlayerGUID : Parent.BuddyID;
using Tableload;
					param.nDamage = damage;
using Tableload;
					param.nCurHp = hp;
using Tableload;
					param.bCritical = bCritical;
using Tableload;
					if (Parent.SteadyShieldComp != null && Parent.SteadyShieldComp.MaxBodyValue() > 0)
using Tableload;
					{
using Tableload;
						param.nCurSteadyShield = Parent.SteadyShieldComp.CurBodyValue();
using Tableload;
					}
using Tableload;
					if (Parent.FiveSteadyComp != null && Parent.FiveSteadyComp.GetShieldMax() > 0)
using Tableload;
					{
using Tableload;
						param.nCurSteadyShield = Parent.FiveSteadyComp.GetCurrentShieldValue();					
using Tableload;
					}
using Tableload;
					if (game.seedType == GameData.CopyAndSceneType.tsports ||
using Tableload;
						game.seedType == GameData.CopyAndSceneType.free_fight ||
using Tableload;
						game.seedType == GameData.CopyAndSceneType.free_fight_2v2)
using Tableload;
					{
using Tableload;
						param.relation = FiveEleRelation.NORMAL;
using Tableload;
					}
using Tableload;
					else
using Tableload;
					{
using Tableload;
						if (attacker != null)
using Tableload;
							param.relation = FiveEleData.GetFiveEleRelation((FiveElements)attacker.Attribute.curFiveElements, (FiveElements)this.curFiveElements);						
using Tableload;
					}
using Tableload;
					Parent.ProcessMsg<HPChangeParam, bool>((int)DgMsgID.BE_ATTACK_HP, param, IsBoss, CommandDispatcher.MsgDispatchDir.eLOCAL);
using Tableload;

using Tableload;
					this.Broadcast<HPChangeParam, bool>(DgMsgID.ATTACK_HP, param, IsBoss);                    
using Tableload;
				}
using Tableload;
			}
using Tableload;
            // Health is committed before the death branch, so OnRefreshAttr_Life and the HUD see
using Tableload;
            // the new value even on a killing blow.
using Tableload;
            SetCurHp(hp);
using Tableload;

using Tableload;

using Tableload;
			//死亡机制
using Tableload;
			if (hp <= 0 || overflow)
using Tableload;
			{
using Tableload;
				hp = 0;
using Tableload;

using Tableload;
				bool isBeatHuoIng = false;
using Tableload;
				if (Parent.Behavior != null && !m_NotHitFly)
using Tableload;
				{
using Tableload;
					if (Parent.BehaviorData.CurBeHitActing != null)
using Tableload;
					{
using Tableload;
						if (Parent.BehaviorData.CurBeHitActing.beHitActingData != null)
using Tableload;
						{
using Tableload;
							isBeatHuoIng = Parent.BehaviorData.CurBeHitActing.beHitActingData.m_nSpeedY > 0;
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				// Entities in the air or being knocked upward (vertical be-hit speed above 0) take
using Tableload;
				// the eFrom_HuoShao death type. m_NotHitFly skips the knock-up check.
using Tableload;
				var deadType = (Parent.Transform.InAir || isBeatHuoIng) ? DeadType.eFrom_HuoShao : DeadType.normal;
using Tableload;

using Tableload;
                //设置死亡状态
using Tableload;
                this.DeathORAliveFlag = eDeathORAlive.Dead;
using Tableload;
                //执行死亡逻辑
using Tableload;
                Parent.Behavior.DoDead(deadType, attacker);
using Tableload;

using Tableload;
                //实体的技能攻击被打断，容错逻辑
using Tableload;
                if (Parent.LsSkill != null)
using Tableload;
                	Parent.LsSkill.StorageSkillReset();
using Tableload;

using Tableload;
                if (OnEntityDead != null)
using Tableload;
                {
using Tableload;
                    OnEntityDead();
using Tableload;
                }
using Tableload;
			}
using Tableload;
			// Re-read because SetCurHp may have clamped the value. With a zero maximum the percent
using Tableload;
			// is reported as 100 to avoid dividing by zero.
using Tableload;
			oldHp = GetAttr (AttrID.role_hp);
using Tableload;
			this.Broadcast<object, object, DgMsgID>(DgMsgID.ROLE_HP_PERCENT, Parent.BuddyID,(hpMax == 0 ? 100 : oldHp * 100 / hpMax), DgMsgID.ROLE_HP_PERCENT);
using Tableload;
			this.Broadcast<object, object, DgMsgID>(DgMsgID.ENTITY_HP_PERCENT, Parent.BuddyID,(hpMax == 0 ? 100 : oldHp * 100 / hpMax), DgMsgID.ENTITY_HP_PERCENT);
using Tableload;

using Tableload;
			if (Parent.BuffSystem != null)
using Tableload;
			{
using Tableload;
				hpMax = (hpMax == 0) ? 100 : hpMax;
using Tableload;
			}
using Tableload;

using Tableload;
			if (OnEntityHurt != null)
using Tableload;
			{
using Tableload;
				// The attacker id is 0 when no attacker is given, for example damage with no
using Tableload;
				// source entity.
using Tableload;
				OnEntityHurt(Parent.BuddyID, (attacker == null) ? 0 : attacker.BuddyID);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		private void DoAttackHurtRuder(long damage, LSEntity attacker)
using Tableload;
		{
using Tableload;

using Tableload;
			if (!IsAlive)
using Tableload;
				return;
using Tableload;
			if(damage <= 0)
using Tableload;
				return;
using Tableload;

using Tableload;
			if(Parent.Behavior != null)
using Tableload;
			{
using Tableload;
				((LSRuderBehavior)Parent.Behavior).DoAttackHurtRuder(damage);
using Tableload;
			}
using Tableload;

using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Clamps to 0..maximum and updates the HUD bar. Goes through SetAttr, so health handlers
using Tableload;
		/// fire.
using Tableload;
		/// </summary>
using Tableload;
		public void SetCurHp(long nHp)
using Tableload;
		{
using Tableload;
            long max = GetAttr(AttrID.role_hp_max);
using Tableload;
			SetAttr (AttrID.role_hp, (nHp < 0) ? 0
using Tableload;
				: (nHp > max) ? max : nHp);
using Tableload;

using Tableload;
			if(Parent.HudComp != null)
using Tableload;
				Parent.HudComp.SetHpValue ((float)GetAttr (AttrID.role_hp) / (float)GetAttr(AttrID.role_hp_max));
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 改变当前血量值
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="nHp">N hp.</param>
using Tableload;
		/// <param name="bAdd">If set to <c>true</c> b add.</param>
using Tableload;
		public void ChangeCurHp(long nHp, bool bAdd = false)
using Tableload;
		{
using Tableload;
			// Adding is capped at the maximum, and the heal effect is broadcast only for health
using Tableload;
			// actually gained. Subtracting only stops at 0. No death handling runs here.
using Tableload;
			if (nHp == 0)
using Tableload;
				return;
using Tableload;
			
using Tableload;
			long curHp = GetAttr (AttrID.role_hp);
using Tableload;
            long max = GetAttr(AttrID.role_hp_max);
using Tableload;
			if (bAdd)
using Tableload;
			{
using Tableload;
                long curHp2 = curHp;
using Tableload;
                curHp += nHp;
using Tableload;
                SetAttr(AttrID.role_hp, curHp > max ? max : curHp);
using Tableload;
                long detaHp = GetAttr(AttrID.role_hp) - curHp2;
using Tableload;
                if(detaHp > 0)
using Tableload;
                {
using Tableload;
                    this.Broadcast<LSEntity, AttrID, LVector3, long>(DgMsgID.BATTLE_ADD_HUREFFECT,
using Tableload;
                        Parent, AttrID.role_base_hp_max, Parent.Visual.GetU3DPos(), detaHp);
using Tableload;
                }
using Tableload;
            }
using Tableload;
			else
using Tableload;
			{
using Tableload;
				curHp -= nHp;
using Tableload;
				SetAttr(AttrID.role_hp, (curHp < 0) ? 0 : curHp);//死亡判断
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		public void SetAttackPhysData(GameData.XplCommon.AttackPhysEffect sPhysData)
using Tableload;
		{
using Tableload;
			damageData.sPhysData = sPhysData;
using Tableload;
		}
using Tableload;
		public void SetAttackSkillClass(eSkillClass skillClass)
using Tableload;
		{
using Tableload;
			Parent.Attribute.SkillClass = skillClass;
using Tableload;
		}
using Tableload;

using Tableload;
		#region 物理碰撞体临时初始设置
using Tableload;
		/// <summary>
using Tableload;
		/// 设置碰撞区域属性
using Tableload;
		/// </summary>
using Tableload;
		public void MakeBlockAttr()
using Tableload;
		{
using Tableload;
			if (Parent.IsDropItem)
using Tableload;
			{
using Tableload;
                game.GroundPickManager.AddGroundEntity(Parent, (int)GetAttr(AttrID.role_blockX), (int)GetAttr(AttrID.role_blockY), DropedArea);
using Tableload;
            }
using Tableload;
            else
using Tableload;
            {
using Tableload;
				game.GroundPickManager.AddBlocker (Parent.Transform.Pos, (int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY), true);
using Tableload;
            }
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 移除碰撞区域属性
using Tableload;
		/// </summary>
using Tableload;
		public void RemoveBlockAttr()
using Tableload;
		{
using Tableload;
			if (Parent.IsDropItem)
using Tableload;
				game.GroundPickManager.RemoveGroundEntity (Parent, (int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY));
using Tableload;
			else
using Tableload;
				game.GroundPickManager.AddBlocker (Parent.Transform.Pos,(int)GetAttr (AttrID.role_blockX), (int)GetAttr (AttrID.role_blockY), false);
using Tableload;
		}
using Tableload;

using Tableload;
		#endregion
using Tableload;
		#region 技能属性
using Tableload;
		/// <summary>
using Tableload;
		/// Cooldown values are the sum of the skill's own slot plus the shared all-slots value.
using Tableload;
		/// Passive and none read one slot only. nSort is an offset from the first slot id.
using Tableload;
		/// </summary>
using Tableload;
		public long GetAttrBySortAndType (eAttrSkillUseType useType, int nSort, bool startCoolDown = false)
using Tableload;
		{
using Tableload;
			long ret = 0;
using Tableload;
			switch (useType)
using Tableload;
			{
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_1:
using Tableload;
				ret += GetAttr ((AttrID)(AttrID.role_skill1_cd_start + nSort));
using Tableload;
				ret += GetAttr (AttrID.role_skill1_cd_start_all);
using Tableload;
				break;
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_Combi:
using Tableload;
				ret += GetAttr ((AttrID)(AttrID.role_unite_skill1_cd_enable + nSort));
using Tableload;
				ret += GetAttr (AttrID.role_unite_skill_cd_enable_all);
using Tableload;
				break;
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_2:
using Tableload;
				ret += GetAttr ((AttrID)(AttrID.role_skill2_cd_start + nSort));
using Tableload;
				ret += GetAttr (AttrID.role_skill2_cd_start_all);
using Tableload;
				break;
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_Unite:
using Tableload;
				ret += GetAttr ((AttrID)(AttrID.role_all_skill1_cd_enable + nSort));
using Tableload;
				ret += GetAttr (AttrID.role_all_skill_cd_enable_all);
using Tableload;
				break;
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_Passive:
using Tableload;
				ret = GetAttr ((AttrID)(AttrID.role_skill_passive_talent1_onoff + nSort));
using Tableload;
				break;
using Tableload;
			case eAttrSkillUseType.eAttrSkillUseType_None:
using Tableload;
				ret = GetAttr ((AttrID)(AttrID.role_skill1_cd_enable + nSort));
using Tableload;
				break;
using Tableload;
			default:
using Tableload;
				break;
using Tableload;
			}
using Tableload;
			if (startCoolDown && Parent != null)
using Tableload;
			{
using Tableload;
				long NetID = Parent.PlayerGUID;
using Tableload;
				long BuddyID = Parent.BuddyID;
using Tableload;
				// A zero buddy id skips the cooldown start message.
using Tableload;
				if (BuddyID != 0)  //这里属性可能在服务器上
using Tableload;
					Parent.ProcessMsg<eAttrSkillUseType, object[]>((int)DgMsgID.SKILL_COOLDOWN_START,
using Tableload;
						useType, new object[]{ NetID, BuddyID, nSort }, CommandDispatcher.MsgDispatchDir.eLOCAL);
using Tableload;
			}
using Tableload;
			return ret;
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 能被瞄准的属性
using Tableload;
		/// <summary>
using Tableload;
		/// Increaces the aimed count ref.
using Tableload;
		/// </summary>
using Tableload;
		public void IncreaceAimedCountRef()
using Tableload;
		{
using Tableload;
			cannotBeAimedCountRef++;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Decreaces the aimed count ref.
using Tableload;
		/// </summary>
using Tableload;
		public void DecreaceAimedCountRef()
using Tableload;
		{
using Tableload;
			cannotBeAimedCountRef--;
using Tableload;
			if (cannotBeAimedCountRef < 0)
using Tableload;
				cannotBeAimedCountRef = 0;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Clears the aimed count ref.
using Tableload;
		/// </summary>
using Tableload;
		public void ClearAimedCountRef()
using Tableload;
		{
using Tableload;
			cannotBeAimedCountRef = 0;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Determines whether this instance is canbe aimed.
using Tableload;
		/// </summary>
using Tableload;
		/// <returns><c>true</c> if this instance is canbe aimed; otherwise, <c>false</c>.</returns>
using Tableload;
		public bool IsCanbeAimed()
using Tableload;
		{
using Tableload;
			return cannotBeAimedCountRef == 0 ? true : false;
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 数值访问
using Tableload;
		public long GetHp ()
using Tableload;
		{
using Tableload;
			return GetAttr (AttrID.role_hp);
using Tableload;
		}
using Tableload;
		public long GetMP ()
using Tableload;
		{
using Tableload;
			return teamAttr.TeamCurEnergy;
using Tableload;
		}
using Tableload;
		public long GetMaxHP ()
using Tableload;
		{
using Tableload;
			return GetAttr (AttrID.role_hp_max);
using Tableload;
		}
using Tableload;
		public long GetMaxMP ()
using Tableload;
		{
using Tableload;
			return teamAttr.teamMaxEnergy;
using Tableload;
		}
using Tableload;
		public long GetMaxRage ()
using Tableload;
		{
using Tableload;
			return GetAttr (AttrID.role_mana_max);
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 自杀
using Tableload;
		/// <summary>
using Tableload;
		/// Sets the kill self.
using Tableload;
		/// </summary>
using Tableload;
		public void SetKillSelf()
using Tableload;
		{
using Tableload;
			m_bIsKillSelf = true;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Gets the kill self.
using Tableload;
		/// </summary>
using Tableload;
		/// <returns><c>true</c>, if kill self was gotten, <c>false</c> otherwise.</returns>
using Tableload;
		public bool GetKillSelf()
using Tableload;
		{
using Tableload;
			return m_bIsKillSelf;
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;

using Tableload;
		public void ShowPvmBossPanel()
using Tableload;
		{
using Tableload;
			if (this.IsMonster)
using Tableload;
			{
using Tableload;
				GameData.EntityTempData heroTempData = GameData.DataLayer.Instance.entityTempData;
using Tableload;
				GameData.HeroTplData htd = heroTempData.GetheroTempData (Parent.TemplateID);
using Tableload;

using Tableload;
				GameData.HPProParam hpParam = new GameData.HPProParam ();
using Tableload;
				hpParam.nNetID = Parent.BuddyID;
using Tableload;

using Tableload;
				hpParam.strBossName = htd.strDescription;
using Tableload;
				if (string.IsNullOrEmpty (htd.strIconAtlas) || htd.strIconAtlas == "")
using Tableload;
				{
using Tableload;
					hpParam.strAtlasName = "";
using Tableload;
				}
using Tableload;
				else
using Tableload;
				{
using Tableload;
					hpParam.strAtlasName = htd.strIconAtlas;
using Tableload;
				}
using Tableload;
				hpParam.strHeadName = htd.stricon;
using Tableload;
				
using Tableload;
				
using Tableload;
				hpParam.nBossLevel = htd.nLevel;
using Tableload;

using Tableload;
				// At least one health bar. Each bar holds the maximum divided by the bar count.
using Tableload;
				int hpBarCount = 1;
using Tableload;
				if (htd.nHPCount > hpBarCount)
using Tableload;
				{
using Tableload;
					hpBarCount = htd.nHPCount;
using Tableload;
				}
using Tableload;

using Tableload;
				hpParam.nHPMaxCount = hpBarCount;
using Tableload;
				hpParam.nHPCurCount = hpBarCount;
using Tableload;
				hpParam.lBossCurHP = GetAttr (AttrID.role_hp);
using Tableload;
				hpParam.lBossTargetHP = GetAttr (AttrID.role_hp);
using Tableload;
				hpParam.lBossMaxHP = GetAttr (AttrID.role_hp_max);
using Tableload;
				hpParam.nTemlateID = (int)GetAttr (AttrID.role_ID);
using Tableload;
				hpParam.nHPEachCount = (long)(hpParam.lBossMaxHP / hpBarCount);
using Tableload;
				hpParam.monsterType = (int)GetAttr (AttrID.role_monster_type);
using Tableload;
				hpParam.ele = curFiveElements;
using Tableload;
				if (htd.cSteadyShieldData != null)
using Tableload;
					hpParam.nMaxSteadyShield = htd.cSteadyShieldData.nSteadyShieldValue;
using Tableload;
				// The five-element shield value replaces the steady shield value when both exist.
using Tableload;
				if (htd.m_FiveEleShieldData != null)
using Tableload;
					hpParam.nMaxSteadyShield = htd.m_FiveEleShieldData.nFiveElements;
using Tableload;

using Tableload;
				if (IsBoss)
using Tableload;
				{
using Tableload;
					if (game.CurScene != null)
using Tableload;
					{
using Tableload;
						if (game.CurScene.SceneVisual != null)
using Tableload;
						{
using Tableload;
							game.CurScene.SceneVisual.PlayBossBGM();
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				hpParam.curSteadyShieldWeekTime = 0;
using Tableload;
				hpParam.m_SteadyShieldWeekTime = 0;
using Tableload;
				hpParam.m_isInWeak = false;
using Tableload;

using Tableload;
				this.Broadcast<HPProParam> (DgMsgID.SM_LifeProbar, hpParam);
using Tableload;
			}
using Tableload;
		}
using Tableload;
		#region 魔盾强度计算
using Tableload;
		/// <summary>
using Tableload;
		/// finalShieldValue is the sum of all entries and is what DoAttackHurtNormal tests. Every
using Tableload;
		/// change to shieldFactors must be followed by this call, or the hit path may skip or
using Tableload;
		/// misjudge shields.
using Tableload;
		/// </summary>
using Tableload;
		void RefreshFinalShieldValue()
using Tableload;
		{
using Tableload;
			finalShieldValue = 0;
using Tableload;
			var enumrator = shieldFactors.GetEnumerator ();
using Tableload;
			while (enumrator.MoveNext ()) 
using Tableload;
			{
using Tableload;
				finalShieldValue += enumrator.Current.Value;
using Tableload;
			}
using Tableload;
		}
using Tableload;
		/// <summary>
using Tableload;
		/// 设置技能强度buffDataID(被动技能的效果buff) 0代表无等级变化
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="modifier">Modifier.</param>
using Tableload;
		/// <param name="value">Value.</param>
using Tableload;
		public void OverwriteShieldValue (int modifier, int value)
using Tableload;
		{
using Tableload;
			// An existing key is updated in place. Only a new key records its starting value in
using Tableload;
			// shieldSaved, and shieldSaved keeps the first value until ClearShieldValue removes
using Tableload;
			// it.
using Tableload;
			if (shieldFactors.ContainsKey (modifier)) {
using Tableload;
				shieldFactors [modifier] = value;
using Tableload;
			} else {
using Tableload;
				shieldFactors.Add (modifier, value);
using Tableload;
				if (!shieldSaved.ContainsKey (modifier)) {
using Tableload;
					shieldSaved.Add (modifier, value);
using Tableload;
				}
using Tableload;
			}
using Tableload;
			RefreshFinalShieldValue ();
using Tableload;
		}
using Tableload;

using Tableload;
		void OverwriteShiledToRemove (int modifier, int value)
using Tableload;
		{
using Tableload;
			if (shieldFactorsToRemove.ContainsKey (modifier)) {
using Tableload;
				shieldFactorsToRemove [modifier] = value;
using Tableload;
			} else {
using Tableload;
				shieldFactorsToRemove.Add (modifier, value);
using Tableload;
			}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Spends damage across shield entries in dictionary enumeration order until it is used up,
using Tableload;
		/// and returns what is left for health. Example: shields 300 and 500 with damage 400 leave
using Tableload;
		/// 0 and 400 and return 0. With damage 900 both drop to 0 and 100 is returned. The long
using Tableload;
		/// damage is cast to int here.
using Tableload;
		/// </summary>
using Tableload;
		int OverwriteFinalShieldValue (long delta)
using Tableload;
		{
using Tableload;
			int remainDamageVale = (int)delta;
using Tableload;
			if (shieldFactors.Count > 0) 
using Tableload;
			{
using Tableload;
				foreach (KeyValuePair<int, int> pair in shieldFactors) 
using Tableload;
				{
using Tableload;
					if (pair.Value > 0) 
using Tableload;
					{
using Tableload;
						int value = pair.Value - remainDamageVale;
using Tableload;
						if (value >= 0) 
using Tableload;
						{
using Tableload;
							// New shield values are staged in shieldFactorsToRemove rather than
using Tableload;
							// written straight into shieldFactors. Changing a Dictionary while
using Tableload;
							// enumerating it throws InvalidOperationException.
using Tableload;
							OverwriteShiledToRemove (pair.Key, value);
using Tableload;
							remainDamageVale = 0;
using Tableload;
							break;
using Tableload;
						} 
using Tableload;
						else 
using Tableload;
						{
using Tableload;
							OverwriteShiledToRemove (pair.Key, 0);
using Tableload;

using Tableload;
							if (OnShieldDisappear != null) 
using Tableload;
							{
using Tableload;
								// The disappear callback reports the value first recorded for that
using Tableload;
								// key in shieldSaved, not the value just before it broke.
using Tableload;
								if (shieldSaved.ContainsKey (pair.Key)) {
using Tableload;
									OnShieldDisappear (pair.Key, shieldSaved [pair.Key]);
using Tableload;
								}
using Tableload;

using Tableload;
							}
using Tableload;
							remainDamageVale = -value;
using Tableload;
						}
using Tableload;
					}
using Tableload;
				}
using Tableload;
				// The staged values are applied only after the enumeration has finished. The
using Tableload;
				// staging dictionary is then cleared, so nothing carries over to the next hit.
using Tableload;
				foreach (KeyValuePair<int, int> pair in shieldFactorsToRemove) 
using Tableload;
				{
using Tableload;
					OverwriteShieldValue (pair.Key, pair.Value);
using Tableload;
				}
using Tableload;
				shieldFactorsToRemove.Clear ();
using Tableload;
				RefreshFinalShieldValue ();
using Tableload;
			}
using Tableload;

using Tableload;
			return remainDamageVale;
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// 清空技能强度信息，在一场战斗结束后应调用（但因为清空的时机不能确保战斗结束后，保险起见，选择在开始初始化一个新场景时调用）
using Tableload;
		/// </summary>
using Tableload;
		/// <param name="modifier">Modifier.</param>
using Tableload;
		public void ClearShieldValue (int modifier)
using Tableload;
		{
using Tableload;
			// Removes the entry from both the active dictionary and the saved starting values. An
using Tableload;
			// unknown modifier is ignored apart from recomputing the total.
using Tableload;
			if (shieldFactors.ContainsKey (modifier)) {
using Tableload;
				shieldFactors.Remove (modifier);
using Tableload;
			}
using Tableload;
			RefreshFinalShieldValue ();
using Tableload;

using Tableload;
			if (shieldSaved.ContainsKey (modifier)) {
using Tableload;
				shieldSaved.Remove (modifier);
using Tableload;
			}
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		#region 副本镜像技能治疗字典
using Tableload;
		public void RemoveLSDamageAbilityDic(int uid)
using Tableload;
		{
using Tableload;
			LSDamageAbilityDic.Remove (uid);
using Tableload;
		}
using Tableload;
		public void AddLSDamageAbilityDic(RunTimeBattleAction param)
using Tableload;
		{			
using Tableload;
			LSDamageAbilityDic.Add(param.actionUid,param.actionParam as GameData.SkillAbilityActionParam);
using Tableload;
		}
using Tableload;
		#endregion
using Tableload;
		private GameData.EntityTempData heroTemplateData
using Tableload;
		{
using Tableload;
			get{ return GameData.DataLayer.Instance.entityTempData;}
using Tableload;
		}
using Tableload;
		private GameData.AttrExchangeData attrData
using Tableload;
		{
using Tableload;
			get{ return GameData.DataLayer.Instance.attrExchangeData;}
using Tableload;
		}
using Tableload;

using Tableload;
		/// <summary>
using Tableload;
		/// Copies only energy state, skill class, damage data and faction from the main logic
using Tableload;
		/// entity.
using Tableload;
		/// </summary>
using Tableload;
		public void OverrideData(LSAttribute mainlogicAttr)
using Tableload;
		{
using Tableload;
			teamAttr.TeamCurEnergy = mainlogicAttr.TeamCurEnergy;
using Tableload;
			teamAttr.TeamCurCollectEnergy = mainlogicAttr.TeamCurCollectEnergy;
using Tableload;
			teamAttr.TeamCurEnergyStage = mainlogicAttr.TeamCurCollectEnergyStage;
using Tableload;
			SkillClass = mainlogicAttr.SkillClass;
using Tableload;
			damageData = mainlogicAttr.damageData;
using Tableload;
			SetAttr(AttrID.role_faction, mainlogicAttr.GetAttr(AttrID.role_faction) );
using Tableload;
		}
using Tableload;

using Tableload;
        /// <summary>
using Tableload;
        /// Snapshot restore: copies all state from another instance in place. Reference fields are
using Tableload;
        /// overwritten into existing objects, or created when missing, so outside references stay
using Tableload;
        /// valid. The check at the top stops an instance from being copied twice in one pass.
using Tableload;
        /// </summary>
using Tableload;
        public override void Overwrite(LSComponent other)
using Tableload;
        {
using Tableload;
            if (LSBase.HasOverwrite(this))
using Tableload;
                return;
using Tableload;

using Tableload;
            if (other is LSAttribute)
using Tableload;
            {
using Tableload;
                var otherActual = other as LSAttribute;
using Tableload;
                if (otherActual.dictMagicItemDamageRatio == null)
using Tableload;
                    dictMagicItemDamageRatio = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.dictMagicItemDamageRatio == null)
using Tableload;
                        this.dictMagicItemDamageRatio = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
using Tableload;
                    this.dictMagicItemDamageRatio.Overwrite(otherActual.dictMagicItemDamageRatio);
using Tableload;
                }
using Tableload;
                if (otherActual.subAttr == null)
using Tableload;
                    subAttr = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.subAttr == null)
using Tableload;
                        this.subAttr = new System.Collections.Generic.Dictionary<System.Int32, GameData.AttrDict>();
using Tableload;
                    this.subAttr.Overwrite(otherActual.subAttr);
using Tableload;
                }
using Tableload;
                if (otherActual.m_basisAttr == null)
using Tableload;
                    m_basisAttr = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.m_basisAttr == null)
using Tableload;
                        this.m_basisAttr = new GameData.AttrDict();
using Tableload;
                    this.m_basisAttr.Overwrite(otherActual.m_basisAttr);
using Tableload;
                }
using Tableload;
                if (otherActual.final == null)
using Tableload;
                    final = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.final == null)
using Tableload;
                        this.final = new GameData.AttrDict();
using Tableload;
                    this.final.Overwrite(otherActual.final);
using Tableload;
                }
using Tableload;
                this.m_bIsKillSelf = otherActual.m_bIsKillSelf;
using Tableload;
                if (otherActual.teamAttr == null)
using Tableload;
                    teamAttr = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.teamAttr == null)
using Tableload;
                        this.teamAttr = new LSTeamAttr();
using Tableload;
                    this.teamAttr.Overwrite(otherActual.teamAttr);
using Tableload;
                }
using Tableload;
                this.additional_hp = otherActual.additional_hp;
using Tableload;
                this.additional_def = otherActual.additional_def;
using Tableload;
                this.additional_normal_attack = otherActual.additional_normal_attack;
using Tableload;
                this.additional_skill_attack = otherActual.additional_skill_attack;
using Tableload;
                this.additional_skill_def = otherActual.additional_skill_def;
using Tableload;
                this.additional_hp_ratio = otherActual.additional_hp_ratio;
using Tableload;
                this.additional_def_ratio = otherActual.additional_def_ratio;
using Tableload;
                this.additional_attack_ratio = otherActual.additional_attack_ratio;
using Tableload;
                this.additional_cur_hp_ratio = otherActual.additional_cur_hp_ratio;
using Tableload;
                this.additonal_skillhurtLv_ratio = otherActual.additonal_skillhurtLv_ratio;
using Tableload;
                this.fightScore = otherActual.fightScore;
using Tableload;
                this.heroFightScore = otherActual.heroFightScore;
using Tableload;
                this.attackRatio = otherActual.attackRatio;
using Tableload;
                this.beAttackRatio = otherActual.beAttackRatio;
using Tableload;
                this.SkillClass = otherActual.SkillClass;
using Tableload;
                this.runSpeed = this.runSpeed.Overwrite(otherActual.runSpeed);
using Tableload;
                this.walkSpeed = this.walkSpeed.Overwrite(otherActual.walkSpeed);
using Tableload;
                this.fightType = otherActual.fightType;
using Tableload;
                this.deathORAliveFlag = otherActual.deathORAliveFlag;
using Tableload;
                this.activeTime = otherActual.activeTime;
using Tableload;
                this.bCanRevive = otherActual.bCanRevive;
using Tableload;
                this.WaitingReviveStateTime = otherActual.WaitingReviveStateTime;
using Tableload;
                this.strBerserkEffectID = otherActual.strBerserkEffectID;
using Tableload;
                this.fBerserkHeight = otherActual.fBerserkHeight;
using Tableload;
                this.fBerserkEffScale = otherActual.fBerserkEffScale;
using Tableload;
                this.heroType = otherActual.heroType;
using Tableload;
                this.heroName = otherActual.heroName;
using Tableload;
                this.ModelName = otherActual.ModelName;
using Tableload;
                this.heroDescription = otherActual.heroDescription;
using Tableload;
                this.weaponType = otherActual.weaponType;
using Tableload;
                this.needBeHitProtect = otherActual.needBeHitProtect;
using Tableload;
                this.beHitNeedChangeFace = otherActual.beHitNeedChangeFace;
using Tableload;
                this.pveAIKind = otherActual.pveAIKind;
using Tableload;
                this.wallBounce = otherActual.wallBounce;
using Tableload;
                this.layProtect = otherActual.layProtect;
using Tableload;
                this.groundProtect = otherActual.groundProtect;
using Tableload;
                this.standUpProtect = otherActual.standUpProtect;
using Tableload;
                this.isSteady = otherActual.isSteady;
using Tableload;
                this.IsOnGround = otherActual.IsOnGround;
using Tableload;
                this.unDead = otherActual.unDead;
using Tableload;
                this.actionKind = otherActual.actionKind;
using Tableload;
                this.canNotBeAttack = otherActual.canNotBeAttack;
using Tableload;
                this.DeadForCommanderID = otherActual.DeadForCommanderID;
using Tableload;
                this.EntityFloorAeraX = otherActual.EntityFloorAeraX;
using Tableload;
                this.EntityFloorAeraY = otherActual.EntityFloorAeraY;
using Tableload;
                this.TriggerFloorAeraX = otherActual.TriggerFloorAeraX;
using Tableload;
                this.TriggerFloorAeraY = otherActual.TriggerFloorAeraY;
using Tableload;
                this.bLeaveScene = otherActual.bLeaveScene;
using Tableload;
                this.nKilledScore = otherActual.nKilledScore;
using Tableload;
                this.RoleMat = otherActual.RoleMat;
using Tableload;
                this.baseFiveElement = otherActual.baseFiveElement;
using Tableload;
                this.curFiveElements = otherActual.curFiveElements;
using Tableload;
                this.nModelScaleLevel = otherActual.nModelScaleLevel;
using Tableload;
                this.m_strElementSupport = otherActual.m_strElementSupport;
using Tableload;
                if (otherActual.m_listElementSupport == null)
using Tableload;
                    m_listElementSupport = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.m_listElementSupport == null)
using Tableload;
                        this.m_listElementSupport = new System.Collections.Generic.List<System.Int32>();
using Tableload;
                    this.m_listElementSupport.Overwrite(otherActual.m_listElementSupport);
using Tableload;
                }
using Tableload;
                this.chestHeight = otherActual.chestHeight;
using Tableload;
                if (otherActual.itemData == null)
using Tableload;
                    itemData = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.itemData == null)
using Tableload;
                        this.itemData = System.Activator.CreateInstance(otherActual.itemData.GetType()) as GameData.ItemData;
using Tableload;
                    this.itemData.Overwrite(otherActual.itemData);
using Tableload;
                }
using Tableload;
                if (otherActual.PointParam == null)
using Tableload;
                    PointParam = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.PointParam == null)
using Tableload;
                        this.PointParam = new GameData.JumpPointParam();
using Tableload;
                    this.PointParam.Overwrite(otherActual.PointParam);
using Tableload;
                }
using Tableload;
                this.sceneID = otherActual.sceneID;
using Tableload;
                this.HurtProtect = otherActual.HurtProtect;
using Tableload;
                this.m_NotHitFly = otherActual.m_NotHitFly;
using Tableload;
                this.m_NotCatch = otherActual.m_NotCatch;
using Tableload;
                this.m_NotBeatOff = otherActual.m_NotBeatOff;
using Tableload;
                this.needUpdatePractice = otherActual.needUpdatePractice;
using Tableload;
                this.LastBeAttackTime = otherActual.LastBeAttackTime;
using Tableload;
                // damageData is a value type, so the copy result must be assigned back.
using Tableload;
                this.damageData = this.damageData.Overwrite(otherActual.damageData);
using Tableload;
                if (otherActual.LSDamageAbilityDic == null)
using Tableload;
                    LSDamageAbilityDic = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.LSDamageAbilityDic == null)
using Tableload;
                        this.LSDamageAbilityDic = new System.Collections.Generic.Dictionary<System.Int32, GameData.SkillAbilityActionParam>();
using Tableload;
                    this.LSDamageAbilityDic.Overwrite(otherActual.LSDamageAbilityDic);
using Tableload;
                }
using Tableload;
                if (otherActual.beHitData == null)
using Tableload;
                    beHitData = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.beHitData == null)
using Tableload;
                        this.beHitData = new GameData.BeHitData();
using Tableload;
                    this.beHitData.Overwrite(otherActual.beHitData);
using Tableload;
                }
using Tableload;
                this.BrokenTemplateData = otherActual.BrokenTemplateData;
using Tableload;
                this.PitTemplateData = otherActual.PitTemplateData;
using Tableload;
                this.Icon = otherActual.Icon;
using Tableload;
                this.IconAtlas = otherActual.IconAtlas;
using Tableload;
                this.HalfPic_Atlas = otherActual.HalfPic_Atlas;
using Tableload;
                this.HalfPic = otherActual.HalfPic;
using Tableload;
                this.UHalfPic = otherActual.UHalfPic;
using Tableload;
                this.UnitePic_Atlas = otherActual.UnitePic_Atlas;
using Tableload;
                this.UnitePic = otherActual.UnitePic;
using Tableload;
                this.ElementGift = otherActual.ElementGift;
using Tableload;
                this.cannotBeAimedCountRef = otherActual.cannotBeAimedCountRef;
using Tableload;
                this.isMonsterFollowMaster = otherActual.isMonsterFollowMaster;
using Tableload;
                this.m_eleWeak = otherActual.m_eleWeak;
using Tableload;
                this.m_eleGift = otherActual.m_eleGift;
using Tableload;
                this.weaponIndex = otherActual.weaponIndex;
using Tableload;
                if (otherActual.shieldFactors == null)
using Tableload;
                    shieldFactors = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.shieldFactors == null)
using Tableload;
                        this.shieldFactors = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
using Tableload;
                    this.shieldFactors.Overwrite(otherActual.shieldFactors);
using Tableload;
                }
using Tableload;
                this.finalShieldValue = otherActual.finalShieldValue;
using Tableload;
                this.allDamageValue = otherActual.allDamageValue;
using Tableload;
                if (otherActual.shieldSaved == null)
using Tableload;
                    shieldSaved = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.shieldSaved == null)
using Tableload;
                        this.shieldSaved = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
using Tableload;
                    this.shieldSaved.Overwrite(otherActual.shieldSaved);
using Tableload;
                }
using Tableload;
                if (otherActual.shieldFactorsToRemove == null)
using Tableload;
                    shieldFactorsToRemove = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.shieldFactorsToRemove == null)
using Tableload;
                        this.shieldFactorsToRemove = new System.Collections.Generic.Dictionary<System.Int32, System.Int32>();
using Tableload;
                    this.shieldFactorsToRemove.Overwrite(otherActual.shieldFactorsToRemove);
using Tableload;
                }
using Tableload;
                this.allEnergyAdd = otherActual.allEnergyAdd;
using Tableload;
                this.allEnergyUse = otherActual.allEnergyUse;
using Tableload;
                this.allRageAdd = otherActual.allRageAdd;
using Tableload;
                this.allRageUse = otherActual.allRageUse;
using Tableload;
                if (otherActual.attackList == null)
using Tableload;
                    attackList = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.attackList == null)
using Tableload;
                        this.attackList = new System.Collections.Generic.List<LSHitContext>();
using Tableload;
                    this.attackList.Overwrite(otherActual.attackList);
using Tableload;
                }
using Tableload;
                if (otherActual.targetList == null)
using Tableload;
                    targetList = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.targetList == null)
using Tableload;
                        this.targetList = new System.Collections.Generic.List<LSHitContext>();
using Tableload;
                    this.targetList.Overwrite(otherActual.targetList);
using Tableload;
                }
using Tableload;
                if (otherActual.damageSourceList == null)
using Tableload;
                    damageSourceList = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.damageSourceList == null)
using Tableload;
                        this.damageSourceList = new System.Collections.Generic.List<System.String>();
using Tableload;
                    this.damageSourceList.Overwrite(otherActual.damageSourceList);
using Tableload;
                }
using Tableload;
                if (otherActual.DropedArea == null)
using Tableload;
                    DropedArea = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.DropedArea == null)
using Tableload;
                        this.DropedArea = new GameData.Matrix2x2();
using Tableload;
                    this.DropedArea.Overwrite(otherActual.DropedArea);
using Tableload;
                }
using Tableload;
                this.lastLevel = otherActual.lastLevel;
using Tableload;
                if (otherActual.dictCaculeAttr == null)
using Tableload;
                    dictCaculeAttr = null;
using Tableload;
                else
using Tableload;
                {
using Tableload;
                    if (this.dictCaculeAttr == null)
using Tableload;
                        this.dictCaculeAttr = new GameData.AttrDict();
using Tableload;
                    this.dictCaculeAttr.Overwrite(otherActual.dictCaculeAttr);
using Tableload;
                }
using Tableload;

using Tableload;
            }
using Tableload;
            // The base copy runs after the fields, then the custom hook.
using Tableload;
            base.Overwrite(other);
using Tableload;

using Tableload;
            Overwrite_Custom(other);
using Tableload;
        }
using Tableload;
    }
using Tableload;
}
using Tableload;
