/*
 * Battle statistics records copied between snapshots, plus helpers that count combo skills and
 * prediction failures during play. StageBattleRecord is the root of one tree: its player and
 * monster dictionaries hold PlayerBattleRecord and MonsterBattleRecord, which hold hero, skill,
 * hit and buff tallies. PVPCopyRecord nests player and hero records the same way. Each Overwrite
 * defined here copies scalars from the source, mirrors each collection by nulling it or creating
 * it and calling Overwrite on it, and then calls Overwrite_Custom. ComboRecord and
 * PredictDataRecord also have methods that change counters in place, and the prediction counters
 * broadcast each change through Global.Messenger as a logEvent.
 */
using System;
using System.Collections.Generic;
using GFramework;
using GameData;

namespace BattleLogic
{
    /// <summary>
    ///  BattleRecord( Item 服务端不要)「进入失败结算时不能丢」
    ///[Player record「List」]
    /// Stage ID ( struct ?)
    /// 自己的玩家死亡次数
    /// 自己英雄死亡次数
    /// 自己造成的伤害总和「Skill 的伤害直接标记匹配 hit 组件， badge 是否 player 」 TakeDamage 时， 不带 ai Char ， 进行判定。
    /// ai 造影的总伤害 [monster record 「List」 ]
    /// timestamp            服务端不要!!!
    //mob=>ID ( struct ?)
    //死亡次数
    //造成的总伤害
    //ai 技能情况 [Skill Record「List」]
    //技能释放次数
    //技能使用时间
    //技能ID
    //ai 被击中 hit 的情况 「Skill」 TakeDamage 时， 不带 ai char ， 进行判定。 杀死玩家 [player record「List」]
    //玩家 ID ( struct)
    //临时Player
    //主得ID ( struct?) [服务端不写]
    //死亡次数
    //连击数//我」的占比[服务端不写]
    //杀死使用的技能[服务端不写]
    //技能ID.[技能还有什么信息吗~]
    //技能释放次数
    //击中玩家合计伤害
    //失能时间
    /// </summary>
    public class StageBattleRecord : ISnapshotData
    {
        public Int32 stageId; //副本type需求
        public Int32 playerDeathTimes;
        public Int32 heroDeathTimes;
        public Int32 totalPlayerHurt;
        public Int32 stageStartTime;
        public Int32 stageEndTime;

        /// <summary>
        /// Player records keyed by a 64-bit id. It starts empty rather than null, so callers can
        /// add entries without a null check unless an Overwrite from a source with a null
        /// dictionary has set it to null.
        /// </summary>
        public Dictionary<Int64, PlayerBattleRecord> dictPlayerInfo = new Dictionary<long, PlayerBattleRecord>();
        /// <summary>
        /// Monster records keyed by a 32-bit id, created empty in the same way as dictPlayerInfo.
        /// </summary>
        public Dictionary<Int32, MonsterBattleRecord> dictMonsterInfo = new Dictionary<Int32, MonsterBattleRecord>();

        /// <summary>
        /// Does nothing when OverwriteManager.HasOverwrite reports this instance. Otherwise it
        /// copies the six scalar fields first and then the two dictionaries, and calls
        /// Overwrite_Custom last.
        /// </summary>
        public virtual void Overwrite(StageBattleRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			stageId = other.stageId;
			playerDeathTimes = other.playerDeathTimes;
			heroDeathTimes = other.heroDeathTimes;
			totalPlayerHurt = other.totalPlayerHurt;
			stageStartTime = other.stageStartTime;
			// The same rule applies to each dictionary. A null source makes this field null. A
			// non-null source creates an empty dictionary here only if this one is null, and then
			// calls Overwrite on it. For example, after an earlier copy from a null source, the
			// next copy from a filled source builds a fresh dictionary before filling it.
			stageEndTime = other.stageEndTime;			if(other.dictPlayerInfo == null){dictPlayerInfo = null;}else{if(dictPlayerInfo == null)dictPlayerInfo = new Dictionary<Int64, PlayerBattleRecord>();dictPlayerInfo.Overwrite(other.dictPlayerInfo);}			if(other.dictMonsterInfo == null){dictMonsterInfo = null;}else{if(dictMonsterInfo == null)dictMonsterInfo = new Dictionary<Int32, MonsterBattleRecord>();dictMonsterInfo.Overwrite(other.dictMonsterInfo);}			Overwrite_Custom (other);}
    }

    //战斗中 AI 单位生成的数据。
    public class MonsterBattleRecord : ISnapshotData
    {
        public Int32 templateId;                // AI 怪物ID
        public Int32 type;                      // 类型: 0 反派 monster 1 AI timeline 4 玩家前置的新生宠物
        public Int32 count;                     // 副本内配置了一次刷出数量>1,或配置了多个刷出位置数量>2 需要统计并上传

        /// <summary>
        /// Maps one 32-bit key to a 32-bit value. Overwrite mirrors it like the other dictionaries
        /// in this record.
        /// </summary>
        public Dictionary<Int32, Int32> dictBeKilledSkillID = new Dictionary<Int32, Int32>();
        public Dictionary<Int32, SkillBattleRecord> dictSkill = new Dictionary<Int32, SkillBattleRecord>();                 // key: skill_id;
        public Dictionary<Int32, BeAttackRecord> dictBeAttackNormal = new Dictionary<int, BeAttackRecord>();                 //记录怪物被谁打过（没有打到过怪物的没有记录）	key:怪物templateid
        public Dictionary<Int64, BeAttackRecord> dictBeAttackPlayer = new Dictionary<Int64, BeAttackRecord>();               //记录怪物被谁打过（没有打到过怪物的没有记录）	key:PlayerID
        public Dictionary<Int32, BeAttackBuffRecord> dictBeAttackBuff = new Dictionary<int, BeAttackBuffRecord>();           //记录怪物被打中的buff时统计	key:BuffID

        /// <summary>
        /// Copies templateId, type and count, then mirrors the five dictionaries in declaration
        /// order with the null-or-create rule, and calls Overwrite_Custom last.
        /// </summary>
        public virtual void Overwrite(MonsterBattleRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			templateId = other.templateId;
			type = other.type;
			count = other.count;			if(other.dictBeKilledSkillID == null){dictBeKilledSkillID = null;}else{if(dictBeKilledSkillID == null)dictBeKilledSkillID = new Dictionary<Int32, Int32>();dictBeKilledSkillID.Overwrite(other.dictBeKilledSkillID);}			if(other.dictSkill == null){dictSkill = null;}else{if(dictSkill == null)dictSkill = new Dictionary<Int32, SkillBattleRecord>();dictSkill.Overwrite(other.dictSkill);}			if(other.dictBeAttackNormal == null){dictBeAttackNormal = null;}else{if(dictBeAttackNormal == null)dictBeAttackNormal = new Dictionary<int, BeAttackRecord>();dictBeAttackNormal.Overwrite(other.dictBeAttackNormal);}			if(other.dictBeAttackPlayer == null){dictBeAttackPlayer = null;}else{if(dictBeAttackPlayer == null)dictBeAttackPlayer = new Dictionary<Int64, BeAttackRecord>();dictBeAttackPlayer.Overwrite(other.dictBeAttackPlayer);}			if(other.dictBeAttackBuff == null){dictBeAttackBuff = null;}else{if(dictBeAttackBuff == null)dictBeAttackBuff = new Dictionary<int, BeAttackBuffRecord>();dictBeAttackBuff.Overwrite(other.dictBeAttackBuff);}			Overwrite_Custom (other);}
    }

    //玩家几个主要数据统计
    public class PlayerBattleRecord : ISnapshotData
    {
        //	玩家无行动时长		服务端不要!
        public Int32 nTotalUnContolTime;
        //未死亡期间玩家英雄造成的总伤害 否
        public Int64 totalAttackDamage;
        //玩家所有英雄做的统计
        public Dictionary<Int32, HeroBattleRecord> dictHero = new Dictionary<Int32, HeroBattleRecord>(3);

        /// <summary>
        /// Copies the two scalars, then mirrors dictHero. If dictHero had been null, the dictionary
        /// created here has no initial capacity, unlike the capacity of 3 used by the field
        /// initializer.
        /// </summary>
        public virtual void Overwrite(PlayerBattleRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			nTotalUnContolTime = other.nTotalUnContolTime;
			totalAttackDamage = other.totalAttackDamage;			if(other.dictHero == null){dictHero = null;}else{if(dictHero == null)dictHero = new Dictionary<Int32, HeroBattleRecord>();dictHero.Overwrite(other.dictHero);}			Overwrite_Custom (other);}
    }

    //英雄战斗数据统计
    public class HeroBattleRecord : ISnapshotData
    {
        public Int32 templateId; // 英雄Id
        /// <summary>
        /// Skill records keyed by a 32-bit id. This is the same value type that
        /// MonsterBattleRecord.dictSkill uses.
        /// </summary>
        public Dictionary<Int32, SkillBattleRecord> dictSkill = new Dictionary<Int32, SkillBattleRecord>();                     // 兼容编辑器仿真数据收集模块
        //怪物或别的玩家造成的总伤害
        public Dictionary<Int32, BeAttackRecord> dictBeAttackNormal = new Dictionary<int, BeAttackRecord>();                 //记录英雄被谁打过（没有打到过玩家的没有记录）	key:怪物templateid
        public Dictionary<Int64, BeAttackRecord> dictBeAttackPlayer = new Dictionary<Int64, BeAttackRecord>();               //记录英雄被谁打过（没有打到过玩家的没有记录）	key:PlayerID
        public Dictionary<Int32, BeAttackBuffRecord> dictBeAttackBuff = new Dictionary<int, BeAttackBuffRecord>();           //记录英雄被打中的buff时统计	key:BuffID
        //英雄能量总数		服务端不要(这个客户端直接自己上报吧)
        public Int32 collectEnergyFrame;
        //英雄能量增加总数
        public Int32 energyAddNum;
        //英雄能量减少总数
        public Int32 energyCostNum;
        //蓝条是能量条英雄（ガンダ）的能量值增加总数
        public Int32 blueEnergyAddNum;
        //蓝条是能量条英雄（ガンダ）的能量值减少总数
        public Int32 blueEnergyCostNum;
        //英雄成功弹刀次数
        public Int32 parrySuccessTimes;
        //角色 MP 小于20%的时间
        public Int32 mp_less_20_time;
        /// <summary>
        /// Copies all eight scalar fields first, then mirrors dictSkill, dictBeAttackNormal,
        /// dictBeAttackPlayer and dictBeAttackBuff with the null-or-create rule, and calls
        /// Overwrite_Custom last.
        /// </summary>
        public virtual void Overwrite(HeroBattleRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			templateId = other.templateId;
			collectEnergyFrame = other.collectEnergyFrame;
			energyAddNum = other.energyAddNum;
			energyCostNum = other.energyCostNum;
			blueEnergyAddNum = other.blueEnergyAddNum;
			blueEnergyCostNum = other.blueEnergyCostNum;
			parrySuccessTimes = other.parrySuccessTimes;
			mp_less_20_time = other.mp_less_20_time;			if(other.dictSkill == null){dictSkill = null;}else{if(dictSkill == null)dictSkill = new Dictionary<Int32, SkillBattleRecord>();dictSkill.Overwrite(other.dictSkill);}			if(other.dictBeAttackNormal == null){dictBeAttackNormal = null;}else{if(dictBeAttackNormal == null)dictBeAttackNormal = new Dictionary<int, BeAttackRecord>();dictBeAttackNormal.Overwrite(other.dictBeAttackNormal);}			if(other.dictBeAttackPlayer == null){dictBeAttackPlayer = null;}else{if(dictBeAttackPlayer == null)dictBeAttackPlayer = new Dictionary<Int64, BeAttackRecord>();dictBeAttackPlayer.Overwrite(other.dictBeAttackPlayer);}			if(other.dictBeAttackBuff == null){dictBeAttackBuff = null;}else{if(dictBeAttackBuff == null)dictBeAttackBuff = new Dictionary<int, BeAttackBuffRecord>();dictBeAttackBuff.Overwrite(other.dictBeAttackBuff);}			Overwrite_Custom (other);}
    }

    /// <summary>
    /// One hit source against a hero or monster. It is stored under a 32-bit key in
    /// dictBeAttackNormal and under a 64-bit key in dictBeAttackPlayer, and it splits its hits by
    /// skill in dictBeAttackSkill.
    /// </summary>
    public class BeAttackRecord : ISnapshotData
    {
        public Int64 playerId;
        public Int32 tempID;
        //对方的攻击来源分类ID(怪物和敌对玩家英雄都有这个ID)
        public Int32 type;	//怪物和索敌方式不同后续设计会有不同,暂时无设计 怪物:0 玩家:1 bosss：2 场景元素：3 minion：4 玩家召唤生物3   region：5 战斗中可塑形的场景元素 6

        //key:skillID
        public Dictionary<Int32, BeAttackSkillRecord> dictBeAttackSkill = new Dictionary<int, BeAttackSkillRecord>();			//key:skillID

        /// <summary>
        /// Returns the record for SkillId, creating and storing it on first use, so callers can
        /// increment its counters directly. For example, the first call with 1001 adds a record
        /// with skillID 1001 and zero counts, and a later call with 1001 returns that same
        /// instance.
        /// </summary>
        public BeAttackSkillRecord GetBeAttackSkillById(Int32 SkillId)
        {
            BeAttackSkillRecord beAttackSkillRecord = null;
            // TryGetValue leaves beAttackSkillRecord null when the key is absent, which drives the
            // creation branch below.
            this.dictBeAttackSkill.TryGetValue(SkillId, out beAttackSkillRecord);
            if (beAttackSkillRecord == null)
            {
                beAttackSkillRecord = new BeAttackSkillRecord();
                beAttackSkillRecord.skillID = SkillId;
                // The new record goes into the dictionary before it is returned, so changes made
                // by the caller persist in this BeAttackRecord.
                this.dictBeAttackSkill.Add(SkillId,beAttackSkillRecord);
            }
            return beAttackSkillRecord;
        }

        /// <summary>
        /// Copies playerId, tempID and type, then mirrors dictBeAttackSkill with the null-or-create
        /// rule. This matters because GetBeAttackSkillById would fail on a null dictionary.
        /// </summary>
        public virtual void Overwrite(BeAttackRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			playerId = other.playerId;
			tempID = other.tempID;
			type = other.type;			if(other.dictBeAttackSkill == null){dictBeAttackSkill = null;}else{if(dictBeAttackSkill == null)dictBeAttackSkill = new Dictionary<Int32, BeAttackSkillRecord>();dictBeAttackSkill.Overwrite(other.dictBeAttackSkill);}			Overwrite_Custom (other);}
    }

    /// <summary>
    /// Per-skill tally inside one BeAttackRecord: a hit count and a 64-bit damage total, keyed in
    /// the parent by skillID.
    /// </summary>
    public class BeAttackSkillRecord : ISnapshotData
    {
        public Int32 skillID;
        public Int32 beAttackTimes;//次数
        public Int64 allDamage;

        public virtual void Overwrite(BeAttackSkillRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			skillID = other.skillID;
			beAttackTimes = other.beAttackTimes;
			allDamage = other.allDamage;			Overwrite_Custom (other);}
    }

    /// <summary>
    /// Per-buff tally with the same shape as BeAttackSkillRecord, stored in dictBeAttackBuff under
    /// buffID.
    /// </summary>
    public class BeAttackBuffRecord : ISnapshotData
    {
        public Int32 buffID;
        public Int32 beAttackTimes;//次数
        public Int64 allDamage;

        public virtual void Overwrite(BeAttackBuffRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			buffID = other.buffID;
			beAttackTimes = other.beAttackTimes;
			allDamage = other.allDamage;			Overwrite_Custom (other);}
    }

    //! 玩家和机兵英雄在战斗中使用的主动技能，释放出来驱动机制的内容, skill 数据。
    //100010  排除掉了
    //*对「Skill」的每个释放的 ID, 命中玩家一次算一次, 命中怪物多次模式（现有技「斩墙刃」「突击枪」系列「正义之锤」系列）则不能只算自次」   「玩家，怪怂，场景扣血单次的情况，命中则只算一次」
    public class SkillBattleRecord : ISnapshotData
    {
        public Int32 skillID;		//! 技能ID
        public Int32 skillType;		//! 技能类型
        public Int32 MergeIndex;	//!合体技序号
        public Int32 useTimes;		//! 使用次数
        public Int64 allDamage;		//! 攻击总伤害数

        /// <summary>
        /// Copies the five fields in declaration order and calls Overwrite_Custom. There are no
        /// collections, so nothing is created or nulled.
        /// </summary>
        public virtual void Overwrite(SkillBattleRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			skillID = other.skillID;
			skillType = other.skillType;
			MergeIndex = other.MergeIndex;
			useTimes = other.useTimes;
			allDamage = other.allDamage;			Overwrite_Custom (other);}
    }

    /// <summary>
    /// Flat record of one hero death: whose hero, in which scene, and the attacker template, skill
    /// and buff ids. Overwrite copies all six fields.
    /// </summary>
    public class HeroDeadRecord : ISnapshotData
    {
        public Int64 playerId;
        public Int32 tempId;
        public Int32 sceneId;
        public Int32 attackerTempID;
        public Int32 attackerSkillID;
        public Int32 attackerBuffID;

        public virtual void Overwrite(HeroDeadRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			playerId = other.playerId;
			tempId = other.tempId;
			sceneId = other.sceneId;
			attackerTempID = other.attackerTempID;
			attackerSkillID = other.attackerSkillID;
			attackerBuffID = other.attackerBuffID;			Overwrite_Custom (other);}
    }

    //大厅Moba 检测玩家的combo数
    public class ComboRecord : ISnapshotData
    {
        /// <summary>
        /// maxCombo and changeHeroTimes are only copied or cleared here. Code that owns this record
        /// writes them.
        /// </summary>
        public Int32 maxCombo;
        public Int32 changeHeroTimes;
        public List<ComboSkillRecord> comboSkillList = new List<ComboSkillRecord>();

        // 和ECB层的Cushion逻辑精准匹配,避免单独在entitystate上面做逻辑导致一些不一致的情况
        public Int32 lastSkillBuddyId = 0;
        /// <summary>
        /// The pairs (lastSkillBuddyId, lastSkillId) and (lastHitSkillBuddyId, lastHitSkillId) hold
        /// the last skill used and the last skill that hit. CheckLastHit compares the two pairs.
        /// </summary>
        public Int32 lastSkillId = 0;
        public Int32 lastHitSkillBuddyId = 0;
        public Int32 lastHitSkillId = 0;

        //录像回放时候需要清零
        public void Reset()
        {
            // Zeroes every scalar and empties the list in place. The list instance stays the same,
            // so any reference held elsewhere sees the cleared contents.
            maxCombo = 0;
            changeHeroTimes = 0;
            comboSkillList.Clear();

            lastSkillId = 0;
            lastHitSkillId = 0;
            lastHitSkillBuddyId = 0;
            lastSkillBuddyId = 0;
        }

        // 去除最后一次未能命中敌人的技能输入
        public void CheckLastHit()
        {
            // A mismatch in either the skill id or the buddy id means the last skill used is not
            // the last one that hit. For example, lastSkillId 5 with lastHitSkillId 3 takes this
            // branch even when both buddy ids are equal.
            if ((this.lastSkillId != this.lastHitSkillId) || (this.lastHitSkillBuddyId != this.lastSkillBuddyId))
            {
                // GetSkillRecord adds a record when no entry matches, so the decrement always
                // lands on an entry in comboSkillList.
                ComboSkillRecord record = GetSkillRecord(this.lastSkillBuddyId, this.lastSkillId);
                record.times--;
            }
        }

        /// <summary>
        /// Finds the record for the (tempId, skillId) pair by a linear scan, or appends a new one
        /// with times 0. Each pair therefore has at most one entry when records are only added
        /// through this method, and the list keeps first-use order.
        /// </summary>
        public ComboSkillRecord GetSkillRecord(Int32 tempId, Int32 skillId)
        {
            for (Int32 i = 0; i < comboSkillList.Count; i++)
            {
                if (comboSkillList[i].templateId == tempId && comboSkillList[i].skillId == skillId)
                {
                    return comboSkillList[i];
                }
            }

            // The scan found no match, so a record is built for this exact pair.
            ComboSkillRecord record = new ComboSkillRecord();
            record.templateId = tempId;
            record.skillId = skillId;

            // The record is added before it is returned, so a caller that increments times updates
            // the stored entry.
            comboSkillList.Add(record);
            return record;
        }

        /// <summary>
        /// Copies fields in declaration order. The list is mirrored between changeHeroTimes and the
        /// last-skill ids, and a null source list makes comboSkillList null.
        /// </summary>
        public virtual void Overwrite(ComboRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			maxCombo = other.maxCombo;
			changeHeroTimes = other.changeHeroTimes;			if(other.comboSkillList == null){comboSkillList = null;}else{if(comboSkillList == null)comboSkillList = new List<ComboSkillRecord>();comboSkillList.Overwrite(other.comboSkillList);}			lastSkillBuddyId = other.lastSkillBuddyId;
			lastSkillId = other.lastSkillId;
			lastHitSkillBuddyId = other.lastHitSkillBuddyId;
			lastHitSkillId = other.lastHitSkillId;			Overwrite_Custom (other);}
    }

    // 不需要客户端之间通讯


    public class ComboSkillRecord : ISnapshotData
    {
        /// <summary>
        /// One (templateId, skillId) pair and how many times it counted toward combos.
        /// GetSkillRecord creates these and CheckLastHit decrements times.
        /// </summary>
        public Int32 templateId;
        public Int32 skillId;
        public Int32 times;

        public virtual void Overwrite(ComboSkillRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			templateId = other.templateId;
			skillId = other.skillId;
			times = other.times;			Overwrite_Custom (other);}
    }

    //PVP单场比赛录像专用数据， 存储结构参照单人StageBattleRecord
    public class FightDamageRecord : ISnapshotData
    {
        public Int64 buddy_guid;
        public Int64 hurt_hp;
        public Int32 Damage_Index;
        public bool is_boss;
        public Int64 target_max_hp;
        public Int64 attacker_id;
        public Int32 skill_id;
        public Int32 skill_section;

        /// <summary>
        /// Copies all eight damage fields and calls Overwrite_Custom. Nothing here is a collection.
        /// </summary>
        public virtual void Overwrite(FightDamageRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			buddy_guid = other.buddy_guid;
			hurt_hp = other.hurt_hp;
			Damage_Index = other.Damage_Index;
			is_boss = other.is_boss;
			target_max_hp = other.target_max_hp;
			attacker_id = other.attacker_id;
			skill_id = other.skill_id;
			skill_section = other.skill_section;			Overwrite_Custom (other);}
    }

    /// <summary>
    /// Root of the PVP record tree: player records keyed by a 64-bit id, each with its own hero
    /// dictionary.
    /// </summary>
    public class PVPCopyRecord : ISnapshotData
    {
        public Dictionary<Int64, PVPPlayerRecord> dictPlayer = new Dictionary<Int64, PVPPlayerRecord>();

        /// <summary>
        /// Only the player dictionary is mirrored, with the same null-or-create rule, before
        /// Overwrite_Custom.
        /// </summary>
        public virtual void Overwrite(PVPCopyRecord other){			if(OverwriteManager.HasOverwrite (this))return;			if(other.dictPlayer == null){dictPlayer = null;}else{if(dictPlayer == null)dictPlayer = new Dictionary<Int64, PVPPlayerRecord>();dictPlayer.Overwrite(other.dictPlayer);}			Overwrite_Custom (other);}
    }

    public class PVPPlayerRecord : ISnapshotData
    {
        public bool isWin = false;
        /// <summary>
        /// Hero records keyed by a 32-bit id. isWin is copied before this dictionary is mirrored.
        /// </summary>
        public Dictionary<Int32, PVPHeroRecord> dictHero = new Dictionary<Int32, PVPHeroRecord>();

        public virtual void Overwrite(PVPPlayerRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			isWin = other.isWin;			if(other.dictHero == null){dictHero = null;}else{if(dictHero == null)dictHero = new Dictionary<Int32, PVPHeroRecord>();dictHero.Overwrite(other.dictHero);}			Overwrite_Custom (other);}
    }

    /// <summary>
    /// Per-hero PVP figures. endHp starts at 0, and Overwrite replaces all four fields.
    /// </summary>
    public class PVPHeroRecord : ISnapshotData
    {
        public Int32 tempId;
        public Int32 liveTime;
        public Int32 activeTime;
        public Int64 endHp = 0;

        public virtual void Overwrite(PVPHeroRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			tempId = other.tempId;
			liveTime = other.liveTime;
			activeTime = other.activeTime;
			endHp = other.endHp;			Overwrite_Custom (other);}
    }

    //预测检测逻辑
    public class PredictConflict : ISnapshotData
    {
        /// <summary>
        /// Holds the skill id used locally. PlusLocalRollBackTimes reads it and adds it to the log
        /// only when it is greater than 0.
        /// </summary>
        public Int32 useSkill;				//本地预使用的技能ID
        public Int32 beAttackSkillId;       //也许被击退
        /// <summary>
        /// Clears both ids to 0, which PlusLocalRollBackTimes treats as no skill to report.
        /// </summary>
        public void Reset()
        {
            useSkill = 0;
            beAttackSkillId = 0;
        }
    }

    /// <summary>
    /// Prediction and rollback counters. The Plus and Add/Minus methods change one counter each and
    /// then broadcast a dictionary under the "predict" tag to GMsgID.Common as a "logEvent".
    /// </summary>
    public class PredictDataRecord : ISnapshotData
    {
        public Int32 inputMoveCount;		//有效移动输入次数
        public Int32 inputSkillCount;		//有效技能输入次数
        //--****回滚次数
        public Int32 localRollbackTimes;            //回滚次数
        public Int32 localLargeRollbackTimes;       //回滚较大位移自行裁剪次数
        public Single localRollbackRate;			//回滚率（ 回滚次数 ／有效输入次数）
        public Single localLargeRollbackRate;		//较大位移回滚率（ 较大位移回滚次数／有效输入次数数）

        public Single localSkillRollbackRate;		//技能输入回滚率（回滚时检测技能输入导致的回滚次数／ 技能输入次数）

        //--****被击退
        public Int32 otherPredictBehitTimes;		//预测过程 自己在预测受击位置时收到位置更新的次数
        public Int32 otherRollbackTimes;            //回滚次数
        public Int32 otherLargeRollbackTimes;       //回滚较大位移自行裁剪次数
        public Single otherRollbackRate;			//回滚率（ 回滚次数 ／有效输入次数）
        public Single otherLargeRollbackRate;		//较大位移回滚率（ 较大位移回滚次数／有效输入次数数）

        public Int32 local_predict_fail_reason_ping;				//客户端预表现ping超时
        public Int32 local_predict_fail_reason_behit;				//被击退
        public Int32 local_predict_fail_reason_attack;				//强制打断
        public Int32 local_predict_fail_reason_protect;				//强制锁定
        public Int32 local_predict_fail_reason_god;					//服务器判定的无敌
        public Int32 local_predict_fail_reason_steady;				//强制静止
        public Int32 local_predict_fail_reason_model;				//显隐
        public Int32 local_predict_fail_reason_entitystate;			//技能打断从状态到高优先
        public Int32 local_predict_fail_reason_transform;			//变身


        /// <summary>
        /// Adds one valid move input and logs EffectiveInputType as MoveInput. Each call allocates
        /// a new log dictionary.
        /// </summary>
        public void PlusEffectiveMoveInput()
        {
            ++this.inputMoveCount;

            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("EffectiveInputType", "MoveInput");
            // The payload is an object array of the tag "predict" and the dictionary, sent with
            // the message id GMsgID.Common and the event name "logEvent".
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });
        }
        /// <summary>
        /// Same as PlusEffectiveMoveInput but counts a skill input and logs SkillInput.
        /// </summary>
        public void PlusEffectiveSkillInput()
        {
            ++this.inputSkillCount;

            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("EffectiveInputType", "SkillInput");
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });
        }
        /// <summary>
        /// Counts one local rollback and sends two separate log events: the rollback type, then the
        /// conflict reason. predictConflict must not be null, because its useSkill is read.
        /// </summary>
        public void PlusLocalRollBackTimes(ConfictReason confictReason, PredictConflict predictConflict)
        {
            ++this.localRollbackTimes;

            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("RollBackType", "Local");
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });

            Dictionary<string, string> confictReasonDic = new Dictionary<string, string>();
            confictReasonDic.Add("ConfictReason", confictReason.ToString());
            // A zero or negative useSkill leaves UseSkillID out, so the second event then carries
            // only ConfictReason.
            if (predictConflict.useSkill > 0)
                confictReasonDic.Add("UseSkillID", predictConflict.useSkill.ToString());
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", confictReasonDic });
        }

        /// <summary>
        /// Counts one case of receiving a position update while predicting a hit position, and logs
        /// it under EffectiveInputType as OtherBehit.
        /// </summary>
        public void PlusOtherBehitTimes()
        {
            ++this.otherPredictBehitTimes;

            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("EffectiveInputType", "OtherBehit");
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });
        }
        /// <summary>
        /// Counts only the other-side rollback. Unlike the local version, it logs no reason.
        /// </summary>
        public void PlusRollBackTimes()
        {
            ++this.otherRollbackTimes;

            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("RollBackType", "Other");
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });
        }

        /// <summary>
        /// Sum of the nine failure counters, recomputed on each read. For example, ping 2 and behit
        /// 1 with the rest 0 gives 3. Because MinusFailReason can lower counters, the sum can drop
        /// and can go below zero.
        /// </summary>
        public Int32 allFailReasonTimes
        {
            get
            {
                Int32 result =
                    local_predict_fail_reason_ping +
                    local_predict_fail_reason_behit +
                    local_predict_fail_reason_attack +
                    local_predict_fail_reason_protect +
                    local_predict_fail_reason_god +
                    local_predict_fail_reason_steady +
                    local_predict_fail_reason_model +
                    local_predict_fail_reason_entitystate +
                    local_predict_fail_reason_transform;

                return result;
            }
        }

        /// <summary>
        /// Broadcasts the reason first, then raises the matching counter. A reason that matches
        /// none of the nine cases is still logged but changes no counter.
        /// </summary>
        public void AddFailReason(ConfictReason confictReason)
        {
            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("PlusFailReason", confictReason.ToString());
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });

            switch (confictReason)
            {
                case ConfictReason.Ping:
                    ++this.local_predict_fail_reason_ping;
                    break;
                case ConfictReason.BeHit:
                    ++this.local_predict_fail_reason_behit;
                    break;
                case ConfictReason.Attack:
                    ++this.local_predict_fail_reason_attack;
                    break;
                case ConfictReason.Protect:
                    ++this.local_predict_fail_reason_protect;
                    break;
                case ConfictReason.God:
                    ++this.local_predict_fail_reason_god;
                    break;
                case ConfictReason.Steady:
                    ++this.local_predict_fail_reason_steady;
                    break;
                case ConfictReason.Model:
                    ++this.local_predict_fail_reason_model;
                    break;
                case ConfictReason.EntityState:
                    ++this.local_predict_fail_reason_entitystate;
                    break;
                case ConfictReason.Transform:
                    ++this.local_predict_fail_reason_transform;
                    break;
            }
        }

        /// <summary>
        /// Mirror of AddFailReason that logs under MinusFailReason and lowers the matching counter.
        /// No case stops a counter at zero, so calling it without a prior AddFailReason for the
        /// same reason leaves that counter negative.
        /// </summary>
        public void MinusFailReason(ConfictReason confictReason)
        {
            Dictionary<string, string> logDic = new Dictionary<string, string>();
            logDic.Add("MinusFailReason", confictReason.ToString());
            Global.Messenger.Broadcast<string, object>(GMsgID.Common, "logEvent", new object[] { "predict", logDic });

            switch (confictReason)
            {
                case ConfictReason.Ping:
                    --this.local_predict_fail_reason_ping;
                    break;
                case ConfictReason.BeHit:
                    --this.local_predict_fail_reason_behit;
                    break;
                case ConfictReason.Attack:
                    --this.local_predict_fail_reason_attack;
                    break;
                case ConfictReason.Protect:
                    --this.local_predict_fail_reason_protect;
                    break;
                case ConfictReason.God:
                    --this.local_predict_fail_reason_god;
                    break;
                case ConfictReason.Steady:
                    --this.local_predict_fail_reason_steady;
                    break;
                case ConfictReason.Model:
                    --this.local_predict_fail_reason_model;
                    break;
                case ConfictReason.EntityState:
                    --this.local_predict_fail_reason_entitystate;
                    break;
                case ConfictReason.Transform:
                    --this.local_predict_fail_reason_transform;
                    break;
            }
        }

        public void SendPredictDataInfo(protocol.C2SFrameLogRequest battlelog, LSGame game)
        {
        }

        /// <summary>
        /// Copies all counters and rates in declaration order, then calls Overwrite_Custom. This
        /// copy sends no log events.
        /// </summary>
        public virtual void Overwrite(PredictDataRecord other){			if(OverwriteManager.HasOverwrite (this))return;
			inputMoveCount = other.inputMoveCount;
			inputSkillCount = other.inputSkillCount;
			localRollbackTimes = other.localRollbackTimes;
			localLargeRollbackTimes = other.localLargeRollbackTimes;
			localRollbackRate = other.localRollbackRate;
			localLargeRollbackRate = other.localLargeRollbackRate;
			localSkillRollbackRate = other.localSkillRollbackRate;
			otherPredictBehitTimes = other.otherPredictBehitTimes;
			otherRollbackTimes = other.otherRollbackTimes;
			otherLargeRollbackTimes = other.otherLargeRollbackTimes;
			otherRollbackRate = other.otherRollbackRate;
			otherLargeRollbackRate = other.otherLargeRollbackRate;
			local_predict_fail_reason_ping = other.local_predict_fail_reason_ping;
			local_predict_fail_reason_behit = other.local_predict_fail_reason_behit;
			local_predict_fail_reason_attack = other.local_predict_fail_reason_attack;
			local_predict_fail_reason_protect = other.local_predict_fail_reason_protect;
			local_predict_fail_reason_god = other.local_predict_fail_reason_god;
			local_predict_fail_reason_steady = other.local_predict_fail_reason_steady;
			local_predict_fail_reason_model = other.local_predict_fail_reason_model;
			local_predict_fail_reason_entitystate = other.local_predict_fail_reason_entitystate;
			local_predict_fail_reason_transform = other.local_predict_fail_reason_transform;			Overwrite_Custom (other);}
    }
}
