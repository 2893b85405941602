/*
 * Collects per-battle statistics for a lockstep fight and turns them into log records and score
 * queries. The constructor builds one LSScoreParam per seeded player whose camp is not 20, and
 * Initialized must run next. Initialized calls ResetData and subscribes the private handlers to
 * battle messages. Those handlers feed a lazily built tree of stage, player, hero and monster
 * records keyed by the current scene id. UpdateLockstep ticks every score each frame and turns a
 * cached server score notice into the ServerPushScoreMessage and ServerBattleWin flags. At the
 * end, SendCopyInfoLog, SendDeadCampInfo and SendMoba3v3Log copy the gathered data into a
 * BattleLog, and Overwrite copies the whole state from another instance of this class.
 */
using System.Collections.Generic;
using GameData;
using protocol;
using System;
using System.Text;
using Tableload;

namespace BattleLogic
{
    /// <summary>
    /// Message handlers fill the counters and dictionaries below, and the Send and Get methods read
    /// them. Overwrite copies each field by hand, so a field left out of it keeps its own value
    /// when state is copied from another instance.
    /// </summary>
    public class LSMatchFightRecord : LSBase_Entity
    {
        /// <summary>
        /// 伙伴死亡次数
        /// </summary>
        private int m_nDeadBuddyCount;
        /// <summary>
        /// 切换伙伴次数
        /// </summary>
        private int m_nChangeBuddyCount;
        /// <summary>
        /// 击杀伙伴次数
        /// </summary>
        private int m_nKillBuddyCount;
        /// <summary>
        /// 当前击杀怪物批次
        /// </summary>
        public int nCurKillMonsBatch;
        /// <summary>
        /// 死亡阵营记录
        /// </summary>
        private List<int> deadCampList;
        /// <summary>
        /// 当前护盾百分比
        /// </summary>
        private int curProtectHpPercent;
        /// <summary>
        /// pvp完胜标记
        /// </summary>
        private bool m_bPvpPerfectWin;
        /// <summary>
        /// Holds the fight-result mementos; GetLatestFightResult reads the newest one and ResetData
        /// clears it, so this object has to exist before Initialized runs.
        /// </summary>
        public MementoTaker m_mementoTaker;
        public bool allOver;
        /// <summary>
        /// Set true by CheckHasCacheGetScore once a server score notice has been consumed, and set
        /// back to false only by ResetData.
        /// </summary>
        public bool ServerPushScoreMessage;
        /// <summary>
        /// Mirrors the last consumed notice: true when its reserved field is 1, false for any other
        /// value; it only has meaning while ServerPushScoreMessage is true.
        /// </summary>
        public bool ServerBattleWin;
        /// <summary>
        /// Reset to 0 by ResetData and copied by Overwrite; no other method here changes it.
        /// </summary>
        public int KofRound;

        public int DeadBuddyCount
        {
            get { return m_nDeadBuddyCount; }
        }

        public int ChangeBuddyCount
        {
            get { return m_nChangeBuddyCount; }
        }

        public int KillBuddyCount
        {
            get { return m_nKillBuddyCount; }
        }

        public int CurProtectHpPercent
        {
            get { return curProtectHpPercent; }
        }

        public bool PvpPerfectWin
        {
            get { return m_bPvpPerfectWin; }
        }

        /// <summary>
        /// Reset to 0 by ResetData; unlike the other counters it is not copied in Overwrite.
        /// </summary>
        public int _shieldBreakCounts { get; set; }

        /// <summary>
        /// 积分系统
        /// </summary>
        private Dictionary<long, LSScoreParam> dictPlayerScore = new Dictionary<long, LSScoreParam>();
        /// <summary>
        /// 是否记录命中数据
        /// </summary>
        private bool recordHit = false;
        /// <summary>
        /// 命中信息记录
        /// </summary>
        private List<int> hitSuccessRecord = new List<int>(100);
        /// <summary>
        /// 攻击信息统计
        /// </summary>
        public Dictionary<int, FightDamageRecord> FightDamageRecordDic = new Dictionary<int, FightDamageRecord>();
        /// <summary>
        /// 是否开启战斗标志位
        /// </summary>
        private bool m_bFightStart = false;

        /// <summary>
        /// 死亡记录
        /// </summary>
        private List<HeroDeadRecord> playerHeroDeadList = new List<HeroDeadRecord>();
        /// <summary>
        /// 进入副本开始，退出副本结束的数据记录
        /// </summary>
        private Dictionary<int, StageBattleRecord> dictStageInfo = new Dictionary<int, StageBattleRecord>();

        /// <summary>
        /// Drop totals by item id, filled through AddCopyDropItem; GetCopyDropItem returns this
        /// same dictionary object, so callers see later additions.
        /// </summary>
        public Dictionary<int, long> CopyDropItemDic = new Dictionary<int, long>();

        /// <summary>
        /// 战斗结算信息缓存（宝箱到了但积分信息未到）
        /// </summary>
        [IgnoreSnapshot]
        private G2CGetScoreNtf cacheNtf = null;

        /// <summary>
        /// Leaves the memento taker, dead camp list, damage dictionaries and prediction record
        /// null. Overwrite creates them when it copies from an instance that has them. Initialized
        /// cannot run on such an object because ResetData dereferences them.
        /// </summary>
        public LSMatchFightRecord()
        {

        }

        /// <summary>
        /// Builds the owned collections that ResetData later clears, so this constructor has to
        /// come before Initialized.
        /// </summary>
        public LSMatchFightRecord(LSEntityWorld entityWorld)
            : base(entityWorld)
        {
            m_mementoTaker = new MementoTaker();
            // Scores are keyed by player_guid, and Dictionary.Add throws on a repeated key, so
            // each seeded player must appear once. Seeds with camp 20 get no score, and every
            // later lookup by such a guid falls through to the not-found branch.
            foreach (PlayerSeedData One in game.BattleSeedData.lstPlayersFromServer)
            {
                if (One.camp != 20)
                {
                    dictPlayerScore.Add(One.player_guid, new LSScoreParam(EntityWorld, One.player_guid));
                }
            }

            deadCampList = new List<int>();
            MagicDamageDic = new Dictionary<int, MagicItem>();
            BuddyDamageDic = new Dictionary<int, long>();

            predictDataRecord = new PredictDataRecord();
        }

        /// <summary>
        /// Meant to be called once after the entity-world constructor. It resets all counters first
        /// and then subscribes each handler, so messages sent before this call are not recorded. It
        /// always returns true.
        /// </summary>
        public bool Initialized()
        {
            ResetData();
            //注册消息
            RegisterMsg<int>((DgMsgID)LSMsgID.LS_StageActive, OnStageActive);
            RegisterMsg<int>((DgMsgID)LSMsgID.LS_StageDestroy, OnStageDestroy);

            // Hit data drives the damage, be-attacked and kill statistics in OnGetHitData.
            RegisterMsg<LSHitContext>((DgMsgID)LSMsgID.LS_OnGetHitData, OnGetHitData);

            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityUseSkill, OnEntityUseSkill);
            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityCollectEnergy, OnEntityCollectEnergy);
            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityAddEnergy, OnEntityAddEnergy);
            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityCostEnergy, OnEntityCostEnergy);
            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityAddBlueEnergy, OnEntityAddBlueEnergy);
            RegisterMsg<LSEntity, int>((DgMsgID)LSMsgID.LS_EntityCostBlueEnergy, OnEntityCostBlueEnergy);
            RegisterMsg<LSEntity>((DgMsgID)LSMsgID.LS_EntityParrySuccess, OnEntityParrySuccess);
            // The combo message carries the attacking player's guid separately from the hit
            // context.
            RegisterMsg<long, LSHitContext>((DgMsgID)LSMsgID.LS_AttackerHitComboIncress, OnHitCombo);
            RegisterMsg<LSEntity>((DgMsgID)LSMsgID.LS_EntitySwitchBrother, OnEntitySwitchBrother);
            RegisterMsg<LSEntity, LSEntity>((DgMsgID)LSMsgID.LS_BeAttackedFrame, OnEntityBeAttack);
            RegisterMsg((DgMsgID)LSMsgID.LS_FightStart, OnFightStart);
            RegisterMsg((DgMsgID)LSMsgID.LS_OnFightOver, OnFightOver);

            RegisterMsg<LSEntity, LSEntity>((DgMsgID)LSMsgID.LS_OnPlayerEntityDead, OnPlayerEntityDead);
            // Monster deaths go only to the score objects, not to the stage records; monster birth
            // counts come from LS_MonsterBirthed instead.
            RegisterMsg<LSEntity, LSEntity, DeadType>((DgMsgID)LSMsgID.LS_OnMonsterDead24, OnMonsterKilled);
            RegisterMsg<LSEntity>((DgMsgID)LSMsgID.LS_MonsterBirthed, OnMonsterBorn);
            // Buddy switches are counted and then re-broadcast with the same arguments by
            // ChangeHeroHandler.
            RegisterMsg<bool, object>((DgMsgID)DgMsgID.DgMsgID_BUDDYSWITCH, ChangeHeroHandler);
            RegisterMsg<long, bool>((DgMsgID)DgMsgID.DgMsgID_PROTECTHP, UpdateProtectHp);

            // This is the one subscription made with AddListener, and Destroy removes it
            // explicitly before calling base.Destroy.
            this.AddListener<int>((DgMsgID)DgMsgID.DgMsgID_KILLMONSTERBATCH, OnKillMonsBatch);
            return true;
        }

        public override void Destroy()
        {
            this.RemoveListener<int>((DgMsgID)DgMsgID.DgMsgID_KILLMONSTERBATCH, OnKillMonsBatch);
            base.Destroy();
        }

        /// <summary>
        /// Runs once per lockstep frame. Each player's score advances first, and then any notice
        /// cached by OnGetScoreNtf is consumed, so the server flags change at frame boundaries and
        /// not when the network message lands.
        /// </summary>
        public void UpdateLockstep()
        {
            foreach (LSScoreParam one in dictPlayerScore.Values)
            {
                one.UpdateLockstep();
            }
            CheckHasCacheGetScore();
        }

        /// <summary>
        /// The battle server's score notice (G-》C 战斗结算信息) as the client receives it: kept until
        /// the next frame's check below turns it into ServerPushScoreMessage and ServerBattleWin.
        /// </summary>
        public void OnGetScoreNtf(G2CGetScoreNtf ntf)
        {
            cacheNtf = ntf;
        }

        /// <summary>
        /// 战斗结束检查是否有服务器推送消息（G-》C 战斗结算信息）
        /// </summary>
        private void CheckHasCacheGetScore()
        {
            // Runs once per cached notice: the notice is cleared after reading, so later frames
            // leave both flags unchanged until another notice arrives. Example: reserved 1 gives
            // ServerBattleWin true; reserved 0 or 2 gives false.
            if (cacheNtf != null)
            {
                ServerPushScoreMessage = true;
                if (cacheNtf.reserved == 1)
                {
                    ServerBattleWin = true;
                }
                else
                {
                    ServerBattleWin = false;
                }

                    cacheNtf = null;
            }
        }

        #region 数据结构获取
        /// <summary>
        /// Creates the record for a stage id on first use, so it never returns null. OnStageActive,
        /// OnStageDestroy or any hit or death handler may be the first caller.
        /// </summary>
        private StageBattleRecord GetStageInfo(int StageId)
        {
            StageBattleRecord curStage = null;
            dictStageInfo.TryGetValue(StageId, out curStage);
            if (curStage == null)
            {
                curStage = new StageBattleRecord();
                curStage.stageId = StageId;
                dictStageInfo.Add(StageId, curStage);
            }

            return curStage;
        }

        /// <summary>
        /// Records are split by game.CurScene.SceneID at call time, so the same player gets a
        /// separate PlayerBattleRecord in each scene. Totals across scenes are summed only by
        /// readers such as GetControlledTime.
        /// </summary>
        public PlayerBattleRecord GetPlayerInfo(long playerUid)
        {
            PlayerBattleRecord curPlayer = null;

            StageBattleRecord curStage = GetStageInfo(game.CurScene.SceneID);
            curStage.dictPlayerInfo.TryGetValue(playerUid, out curPlayer);

            if (curPlayer == null)
            {
                curPlayer = new PlayerBattleRecord();
                curStage.dictPlayerInfo.Add(playerUid, curPlayer);
            }

            return curPlayer;
        }

        /// <summary>
        /// Monster records are keyed by template id within the current scene, so all spawns of one
        /// template share one record and its count.
        /// </summary>
        private MonsterBattleRecord GetMonsterInfo(int tempId)
        {
            MonsterBattleRecord curMonster = null;

            StageBattleRecord curStage = GetStageInfo(game.CurScene.SceneID);
            curStage.dictMonsterInfo.TryGetValue(tempId, out curMonster);

            if (curMonster == null)
            {
                curMonster = new MonsterBattleRecord();
                curMonster.templateId = tempId;
                curStage.dictMonsterInfo.Add(tempId, curMonster);
            }

            return curMonster;
        }

        #endregion
        #region 战斗掉落Dic

        /// <summary>
        /// Only items found in the copy item table with a nonzero m_nTakeOut are counted; other
        /// items return without change. Repeated drops add up: dropping 3 and then 2 of one item
        /// leaves 5 under its id.
        /// </summary>
        public void AddCopyDropItem(int itemId, long Num)
        {
            Tableload.StrucCTblCopyItem itemIDData = tablemgr.Instance.g_oTblCopyItem.Get(itemId);
            if (itemIDData == null || itemIDData.m_nTakeOut == 0)
            {
                return;
            }

            if (!CopyDropItemDic.ContainsKey(itemId))
            {
                CopyDropItemDic.Add(itemId, Num);
            }
            else
            {
                CopyDropItemDic[itemId] += Num;
            }
        }

        public Dictionary<int, long> GetCopyDropItem()
        {
            return CopyDropItemDic;
        }

        #endregion
        #region 受控时间

        /// <summary>
        /// Sums uncontrolled frames over every stage and player, converting each player's frames to
        /// whole seconds before adding. With a frame rate of 30, two players at 45 frames each give
        /// 1 + 1 = 2 seconds, not the 3 that one division of 90 would give.
        /// </summary>
        public int GetControlledTime()
        {
            int time = 0;
            if (dictStageInfo == null) return 0;
            foreach (var stageItem in dictStageInfo)
            {
                
                foreach (var playerItem in stageItem.Value.dictPlayerInfo)
                    time += playerItem.Value.nTotalUnContolTime / LSDefine.LS_FRAME_RATE;

                
            }
            return time;
        }
        #endregion
        #region Log 战斗数据记录
        /// <summary>
        /// Fills battlelog.logInfo with a new CopyInfoLog in several passes. First come hero deaths
        /// in the order they were recorded, then one combo and team MP entry per non-camp-20 seed.
        /// Next comes the per-stage tree of players, heroes and monsters, and in PVP a win and
        /// buddy summary. Only the PVP pass changes records: before reading them, it runs
        /// CheckPVPHeroLiveTimeInGameOver and CheckPVPResult to finish them.
        /// </summary>
        public void SendCopyInfoLog(BattleLog battlelog)
        {
            CopyInfoLog copyinfo = new CopyInfoLog();
            battlelog.logInfo = copyinfo;

            copyinfo.copy_id = game.BattleSeedData.copyID;

            copyinfo.skill_map_ui_type = game.GameModel.skillLayout;

            copyinfo.copy_level = game.BattleSeedData.levelID;
            
            //战斗英雄死亡信息
            foreach (HeroDeadRecord One in playerHeroDeadList)
            {
                HeroDeadInfoLog heroDeadInfoLog = new HeroDeadInfoLog();
                heroDeadInfoLog.player_id = One.playerId;
                heroDeadInfoLog.template_id = One.tempId;
                heroDeadInfoLog.scene_id = One.sceneId;
                heroDeadInfoLog.attacker_template_id = One.attackerTempID;
                heroDeadInfoLog.attacker_skill_id = One.attackerSkillID;
                heroDeadInfoLog.attacker_buff_id = One.attackerBuffID;
                copyinfo.hero_dead_info.Add(heroDeadInfoLog);
            }

            //玩家combo信息
            for (int k = 0; k < game.BattleSeedData.listPlayerSeeds.Count; k++)
            {
                // Camp 20 seeds are skipped here as in the constructor, which created no score for
                // them.
                if (game.BattleSeedData.listPlayerSeeds[k].camp == 20)
                    continue;
                long playerId = game.BattleSeedData.listPlayerSeeds[k].playerGuid;

                // The indexer needs a score for this guid. The constructor built the scores from
                // lstPlayersFromServer, while this loop walks listPlayerSeeds, so both lists have
                // to name the same players.
                LSScoreParam score = dictPlayerScore[playerId];

                ComboInfoLog combolog = new ComboInfoLog();
                combolog.player_id = playerId;
                combolog.max_combo = score.MaxComboRecord.maxCombo;
                // The average combo uses integer division and is 0 when no combo was counted; 25
                // combo hits over 4 combos give 6.
                if (score.nTotalComboTimes > 0)
                {
                    combolog.avg_combo = score.nTotalComboCount / score.nTotalComboTimes;
                }
                else
                {
                    combolog.avg_combo = 0;
                }
                combolog.change_hero_times = score.MaxComboRecord.changeHeroTimes;
                
                for (int l = 0; l < score.MaxComboRecord.comboSkillList.Count; l++)
                {
                    ComboSkillInfoLog comboskilllog = new ComboSkillInfoLog();
                    comboskilllog.hero_id = score.MaxComboRecord.comboSkillList[l].templateId;
                    comboskilllog.skill_id = score.MaxComboRecord.comboSkillList[l].skillId;
                    comboskilllog.times = score.MaxComboRecord.comboSkillList[l].times;
                    combolog.combo_skill_info.Add(comboskilllog);
                }

                copyinfo.combo_info.Add(combolog);

                CopyPlayerInfoLog player_info_log = new CopyPlayerInfoLog();
                player_info_log.player_id = playerId;
                long remain_mp = 0;
                long all_mp =0;
                // Remaining MP is summed over every member of the player's team and compared with
                // the summed maximum MP.
                LSPlayerTeam player_team = game.Main_EntityWorld.PlayerTeamManager.GetPlayerTeam(playerId);
                if (player_team != null)
                {
                    foreach(LSEntity entity in player_team.GetTeamMembers())
                    {
                        remain_mp += entity.Attribute.GetMP();
                        all_mp += entity.Attribute.GetMaxMP();
                    }
                }
            
                // When the maximum sums to 0, the ratio field keeps its default. Example: members
                // at 30 of 100 and 50 of 100 give 8000 / 200 = 40.
                if(all_mp > 0)
                   player_info_log.remain_mp_ratio = (int)((remain_mp * 100) / all_mp);  
                copyinfo.player_list.Add(player_info_log);
            }
            
            //关卡信息
            foreach (KeyValuePair<int, StageBattleRecord> stageItem in dictStageInfo)
            {
                StageInfoLog stageLog = new StageInfoLog();
                stageLog.stage_id = stageItem.Value.stageId;
                stageLog.player_death_times = stageItem.Value.playerDeathTimes;
                stageLog.hero_death_times = stageItem.Value.heroDeathTimes;
                // The stage duration in whole seconds comes from the frames stored by
                // OnStageActive and OnStageDestroy; the division truncates.
                stageLog.end_time = (stageItem.Value.stageEndTime - stageItem.Value.stageStartTime) / LSDefine.LS_FRAME_RATE;
                stageLog.total_player_hurt = stageItem.Value.totalPlayerHurt;

                //玩家信息
                foreach (KeyValuePair<long, PlayerBattleRecord> playerItem in stageItem.Value.dictPlayerInfo)
                {
                    long playerGuid = playerItem.Key;
                    PlayerBattleRecord playerRecord = playerItem.Value;

                    PlayerInfoLog playerInfoLog = new PlayerInfoLog();
                    playerInfoLog.guid = playerGuid;
                    playerInfoLog.total_attack_damage = (int)playerRecord.totalAttackDamage;
                    // Uncontrolled frames come from AddBeAttackInComboTime and are reported here
                    // as whole seconds.
                    playerInfoLog.be_attacked_time = playerRecord.nTotalUnContolTime / LSDefine.LS_FRAME_RATE;

                    //英雄信息
                    foreach (KeyValuePair<int, HeroBattleRecord> heroItem in playerRecord.dictHero)
                    {
                        int tempId = heroItem.Key;
                        HeroBattleRecord heroRecord = heroItem.Value;

                        HeroInfoLog heroInfoLog = new HeroInfoLog();
                        heroInfoLog.hero_id = heroRecord.templateId;
                        // collectEnergyFrame counts OnEntityCollectEnergy calls and is divided by
                        // LS_FRAME_RATE here.
                        heroInfoLog.collect_enegy = heroRecord.collectEnergyFrame / LSDefine.LS_FRAME_RATE;
                        heroInfoLog.energy_add_num = heroRecord.energyAddNum;
                        heroInfoLog.energy_cost_num = heroRecord.energyCostNum;
                        heroInfoLog.blue_energy_add_num = heroRecord.blueEnergyAddNum;
                        heroInfoLog.blue_energy_cost_num = heroRecord.blueEnergyCostNum;
                        heroInfoLog.mp_less_20_time = heroRecord.mp_less_20_time;
                        heroInfoLog.parry_success_times = heroRecord.parrySuccessTimes;

                        //一套技能使用情况
                        foreach (var skillItem in heroRecord.dictSkill)
                        {
                            SkillInfoLog skillInfoLog = new SkillInfoLog();
                            skillInfoLog.skill_id = skillItem.Value.skillID;
                            skillInfoLog.skill_type = skillItem.Value.skillType;
                            skillInfoLog.merge_index = skillItem.Value.MergeIndex;
                            skillInfoLog.use_times = skillItem.Value.useTimes;
                            skillInfoLog.all_damage = skillItem.Value.allDamage;
                            heroInfoLog.skill_list.Add(skillInfoLog);
                        }

                        //英雄受击普通攻击信息
                        foreach (var beAttackItem in heroRecord.dictBeAttackNormal)
                        {
                            // Normal be-attack entries are keyed by attacker template id, player
                            // entries by attacker player id; both are written out in the same
                            // shape.
                            BeAttackInfoLog beAttackInfoLog = new BeAttackInfoLog();
                            beAttackInfoLog.player_id = beAttackItem.Value.playerId;
                            beAttackInfoLog.template_id = beAttackItem.Value.tempID;
                            beAttackInfoLog.type = beAttackItem.Value.type;
                            foreach (var beAttckSkill in beAttackItem.Value.dictBeAttackSkill)
                            {
                                var beAttackSkillInfoLog = new BeAttackSkillInfoLog();
                                beAttackSkillInfoLog.skill_id = beAttckSkill.Value.skillID;
                                beAttackSkillInfoLog.use_times = beAttckSkill.Value.beAttackTimes;
                                beAttackSkillInfoLog.damage = beAttckSkill.Value.allDamage;
                                beAttackInfoLog.be_attack_skill_list.Add(beAttackSkillInfoLog);
                            }
                            heroInfoLog.be_attack_info_list.Add(beAttackInfoLog);
                        }

                        //英雄受击玩家攻击信息
                        foreach (var beAttackItem in heroRecord.dictBeAttackPlayer)
                        {
                            BeAttackInfoLog beAttackInfoLog = new BeAttackInfoLog();
                            beAttackInfoLog.player_id = beAttackItem.Value.playerId;
                            beAttackInfoLog.template_id = beAttackItem.Value.tempID;
                            beAttackInfoLog.type = beAttackItem.Value.type;
                            foreach (var beAttckSkill in beAttackItem.Value.dictBeAttackSkill)
                            {
                                var beAttackSkillInfoLog = new BeAttackSkillInfoLog();
                                beAttackSkillInfoLog.skill_id = beAttckSkill.Value.skillID;
                                beAttackSkillInfoLog.use_times = beAttckSkill.Value.beAttackTimes;
                                beAttackSkillInfoLog.damage = beAttckSkill.Value.allDamage;
                                beAttackInfoLog.be_attack_skill_list.Add(beAttackSkillInfoLog);
                            }
                            heroInfoLog.be_attack_info_list.Add(beAttackInfoLog);
                        }

                        //英雄受击buff攻击信息
                        foreach (var beAttackItem in heroRecord.dictBeAttackBuff)
                        {
                            // Buff damage is kept apart from skill damage and listed per buff id.
                            BeAttackBuffInfoLog beBuffAttackInfoLog = new BeAttackBuffInfoLog();
                            beBuffAttackInfoLog.buff_id = beAttackItem.Value.buffID;
                            beBuffAttackInfoLog.damage_times = beAttackItem.Value.beAttackTimes;
                            beBuffAttackInfoLog.damage = beAttackItem.Value.allDamage;
                            heroInfoLog.be_attack_buff_list.Add(beBuffAttackInfoLog);
                        }

                        playerInfoLog.hero_list.Add(heroInfoLog);
                    }

                    stageLog.players.Add(playerInfoLog);

                }

                //怪物信息
                foreach (KeyValuePair<int, MonsterBattleRecord> monsterItem in stageItem.Value.dictMonsterInfo)
                {
                    long monsterId = monsterItem.Key;
                    MonsterBattleRecord monsterRecord = monsterItem.Value;
                    MonsterInfoLog monsterlog = new MonsterInfoLog();
                    monsterlog.template_id = monsterRecord.templateId;
                    monsterlog.type = monsterRecord.type;
                    monsterlog.count = monsterRecord.count;


                    //一套技能的击杀情况
                    foreach (var killedItem in monsterRecord.dictBeKilledSkillID)
                    {
                        // Keys here are the buff id, or the skill id when no buff was involved, as
                        // chosen in OnGetHitData.
                        MonsterInfoLog.KilledSkillInfoLog killlog = new MonsterInfoLog.KilledSkillInfoLog();
                        killlog.skill_id = killedItem.Key;
                        killlog.count = killedItem.Value;
                        monsterlog.be_killed_skill_list.Add(killlog);
                    }

                    //技能使用情况
                    foreach (var skillItem in monsterRecord.dictSkill)
                    {
                        SkillInfoLog skillInfoLog = new SkillInfoLog();
                        skillInfoLog.skill_id = skillItem.Value.skillID;
                        skillInfoLog.skill_type = skillItem.Value.skillType;
                        skillInfoLog.merge_index = skillItem.Value.MergeIndex;
                        skillInfoLog.use_times = skillItem.Value.useTimes;
                        skillInfoLog.all_damage = skillItem.Value.allDamage;
                        monsterlog.skill_list.Add(skillInfoLog);
                    }

                    //怪物受击普通攻击信息
                    foreach (var beAttackItem in monsterRecord.dictBeAttackNormal)
                    {
                        BeAttackInfoLog beAttackInfoLog = new BeAttackInfoLog();
                        beAttackInfoLog.player_id = beAttackItem.Value.playerId;
                        beAttackInfoLog.template_id = beAttackItem.Value.tempID;
                        beAttackInfoLog.type = beAttackItem.Value.type;
                        foreach (var beAttckSkill in beAttackItem.Value.dictBeAttackSkill)
                        {
                            var beAttackSkillInfoLog = new BeAttackSkillInfoLog();
                            beAttackSkillInfoLog.skill_id = beAttckSkill.Value.skillID;
                            beAttackSkillInfoLog.use_times = beAttckSkill.Value.beAttackTimes;
                            beAttackSkillInfoLog.damage = beAttckSkill.Value.allDamage;
                            beAttackInfoLog.be_attack_skill_list.Add(beAttackSkillInfoLog);
                        }
                        monsterlog.be_attack_info_list.Add(beAttackInfoLog);
                    }

                    //怪物受击玩家攻击信息
                    foreach (var beAttackItem in monsterRecord.dictBeAttackPlayer)
                    {
                        BeAttackInfoLog beAttackInfoLog = new BeAttackInfoLog();
                        beAttackInfoLog.player_id = beAttackItem.Value.playerId;
                        beAttackInfoLog.template_id = beAttackItem.Value.tempID;
                        beAttackInfoLog.type = beAttackItem.Value.type;
                        foreach (var beAttckSkill in beAttackItem.Value.dictBeAttackSkill)
                        {
                            var beAttackSkillInfoLog = new BeAttackSkillInfoLog();
                            beAttackSkillInfoLog.skill_id = beAttckSkill.Value.skillID;
                            beAttackSkillInfoLog.use_times = beAttckSkill.Value.beAttackTimes;
                            beAttackSkillInfoLog.damage = beAttckSkill.Value.allDamage;
                            beAttackInfoLog.be_attack_skill_list.Add(beAttackSkillInfoLog);
                        }
                        monsterlog.be_attack_info_list.Add(beAttackInfoLog);
                    }

                    //怪物受击buff攻击信息
                    foreach (var beAttackItem in monsterRecord.dictBeAttackBuff)
                    {
                        BeAttackBuffInfoLog beBuffAttackInfoLog = new BeAttackBuffInfoLog();
                        beBuffAttackInfoLog.buff_id = beAttackItem.Value.buffID;
                        beBuffAttackInfoLog.damage_times = beAttackItem.Value.beAttackTimes;
                        beBuffAttackInfoLog.damage = beAttackItem.Value.allDamage;
                        monsterlog.be_attack_buff_list.Add(beBuffAttackInfoLog);
                    }

                    stageLog.monsters.Add(monsterlog);
                }

                copyinfo.stage_list.Add(stageLog);
            }

            // GetPVPPlayerRecord creates pvpRecord lazily, so this pass is skipped until some PVP
            // record exists, for example after a hero death in PVP.
            if (game.m_bIsPVP && pvpRecord != null)
            {
                // The live-time fill has to come before the records are read, since heroes still
                // alive get their time and HP only there.
                CheckPVPHeroLiveTimeInGameOver();
                CheckPVPResult();
                copyinfo.pvp_info = new PVPInfoLog();
                foreach (KeyValuePair<long, PVPPlayerRecord> playerItem in pvpRecord.dictPlayer)
                {
                    // Records for guids that game.GetIsBattlePlayerByGuid rejects are left out of
                    // the log.
                    if (!game.GetIsBattlePlayerByGuid(playerItem.Key))
                    {
                        continue;
                    }

                    var pvpPlayerInfoLog = new PVPPlayerInfoLog();
                    pvpPlayerInfoLog.player_id = playerItem.Key;
                    pvpPlayerInfoLog.is_win = playerItem.Value.isWin ? 1 : 0;

                    var score = dictPlayerScore[playerItem.Key];
                    // The longest time spent under an enemy combo is converted with
                    // libLockstep.Config.FRAME_RATE, while the stage figures above use
                    // LSDefine.LS_FRAME_RATE.
                    pvpPlayerInfoLog.max_be_combo_time = score.nMaxBeComboTime / libLockstep.Config.FRAME_RATE;

                    foreach (KeyValuePair<int, PVPHeroRecord> heroItem in playerItem.Value.dictHero)
                    {
                        PVPBuddyInfoLog buddyInfoLog = new PVPBuddyInfoLog();
                        buddyInfoLog.buddy_id = heroItem.Key;
                        buddyInfoLog.live_time = heroItem.Value.liveTime;
                        buddyInfoLog.active_time = heroItem.Value.activeTime;
                        buddyInfoLog.end_hp = heroItem.Value.endHp;
                        pvpPlayerInfoLog.buddy_info.Add(buddyInfoLog);
                    }

                    copyinfo.pvp_info.pvp_player_info.Add(pvpPlayerInfoLog);
                }


            }
        }

        /// <summary>
        /// Writes a readable text dump of a CopyInfoLog under the Battle log tag. It covers the
        /// copy fields, combo info per player, and each stage with its players, heroes, skills and
        /// be-attack entries. Monsters follow, and in PVP a per-player buddy summary.
        /// </summary>
        private void DebugLogBattle(CopyInfoLog info)
        {
            System.Text.StringBuilder log = new StringBuilder();
            log.AppendLine("===== Copy Info =====");
            log.AppendLine("copyid : " +info.copy_id.ToString());
            log.AppendLine("moveUIType : " + info.move_ui_type.ToString());
            log.AppendLine("skillMapUIType : " + info.skill_map_ui_type.ToString());
            for (int j = 0; j < info.combo_info.Count; j++)
            {
                log.AppendLine();
                log.AppendLine("===== Player Max Combo Info =====");
                log.AppendLine();
                log.AppendLine("Index : " + j.ToString());
                log.AppendLine("playerId : " + info.combo_info[j].player_id.ToString());
                log.AppendLine("max_combo : " + info.combo_info[j].max_combo.ToString());
                log.AppendLine("change_hero_times : " + info.combo_info[j].change_hero_times.ToString());

                foreach (var combolog in info.combo_info[j].combo_skill_info)
                {
                    log.AppendLine("combo_skill_info : hero_id : " + combolog.hero_id.ToString() + " skill_id: " + combolog.skill_id.ToString() + " times: " + combolog.times.ToString());
                }

            }
            for(int i=0;i < info.stage_list.Count;i++)
            {
                log.AppendLine();
                log.AppendLine();
                log.AppendLine();
                log.AppendLine();
                log.AppendLine("===== Single Stage Info =====");
                log.AppendLine();
                StageInfoLog stageInfo = info.stage_list[i];
                log.AppendLine("stageId : " + stageInfo.stage_id.ToString());
                log.AppendLine("herodeathTimes : " + stageInfo.hero_death_times.ToString());
                log.AppendLine("playerdeathTimes : " + stageInfo.player_death_times.ToString());
                log.AppendLine("totalPlayerHurt : " + stageInfo.total_player_hurt.ToString());
                log.AppendLine("endTime : " + stageInfo.end_time.ToString());
                foreach(var player in stageInfo.players)
                {
                    log.AppendLine();
                    log.AppendLine("===== Stage - Player Info =====");
                    log.AppendLine("playerId : " + player.guid.ToString());
                    log.AppendLine("total_attack_damage : " + player.total_attack_damage.ToString());
                    foreach (var hero in player.hero_list)
                    {
                        log.AppendLine();
                        log.AppendLine("===== Hero Info =====");
                        log.AppendLine("hero_id : " + hero.hero_id.ToString());
                        log.AppendLine("collect_enegy : " + hero.collect_enegy.ToString());
                        log.AppendLine("energy_add_num : " + hero.energy_add_num.ToString());
                        log.AppendLine("energy_cost_num : " + hero.energy_cost_num.ToString());
                        log.AppendLine("blue_energy_add_num : " + hero.blue_energy_add_num.ToString());
                        log.AppendLine("blue_energy_cost_num : " + hero.blue_energy_cost_num.ToString());
                        foreach(var skill in hero.skill_list)
                        {
                            log.AppendLine();
                            log.AppendLine("===== Hero Use Skill Info =====");
                            log.AppendLine();
                            log.AppendLine("skill_id : " + skill.skill_id.ToString());
                            log.AppendLine("skill_type : " + skill.skill_type.ToString());
                            log.AppendLine("use_times : " + skill.use_times.ToString());
                            log.AppendLine("merge_index : " + skill.merge_index.ToString());
                            log.AppendLine("all_damage : " + skill.all_damage.ToString());
                        }

                        foreach(var beAttack in hero.be_attack_info_list)
                        {
                            log.AppendLine();
                            log.AppendLine("===== Hero BeAttack Skill Info =====");
                            log.AppendLine();
                            log.AppendLine("playerid : " + beAttack.player_id.ToString());
                            log.AppendLine("template_id : " + beAttack.template_id.ToString());
                            log.AppendLine("type : " + beAttack.type.ToString());
                            foreach(var beAttackSkill in beAttack.be_attack_skill_list)
                            {
                                log.AppendLine("skill_id : " + beAttackSkill.skill_id.ToString() + " beAttackTimes : " + beAttackSkill.use_times.ToString() + " damage : " + beAttackSkill.damage.ToString());
                            }
                        }

                        foreach(var beAttackBuff in hero.be_attack_buff_list)
                        {
                            log.AppendLine();
                            log.AppendLine("===== Hero BeAttack Buff Info =====");
                            log.AppendLine();
                            log.AppendLine("buff_id : " + beAttackBuff.buff_id.ToString());
                            log.AppendLine("damage_times : " + beAttackBuff.damage_times.ToString());
                            log.AppendLine("damage : " + beAttackBuff.damage.ToString());
                        }
                    }
                }

                foreach(var monster in stageInfo.monsters)
                {
                    log.AppendLine();
                    log.AppendLine("===== Monster Info =====");
                    log.AppendLine();
                    log.AppendLine("template_id : " + monster.template_id.ToString());
                    log.AppendLine("type : " + monster.type.ToString());
                    log.AppendLine("count : " + monster.count.ToString());
                    foreach(var killedItem in monster.be_killed_skill_list)
                    {
                        string d = string.Format("killedInfo : SkillId :{0}  Count : {1}", killedItem.skill_id, killedItem.count);
                        log.AppendLine(d);
                    }

                    foreach(var skill in monster.skill_list)
                    {
                        log.AppendLine();
                        log.AppendLine("===== Monster Use Skill Info =====");
                        log.AppendLine();
                        log.AppendLine("skill_id : " + skill.skill_id.ToString());
                        log.AppendLine("skill_type : " + skill.skill_type.ToString());
                        log.AppendLine("use_times : " + skill.use_times.ToString());
                        log.AppendLine("merge_index : " + skill.merge_index.ToString());
                        log.AppendLine("all_damage : " + skill.all_damage.ToString());
                    }

                    foreach (var beAttack in monster.be_attack_info_list)
                    {
                        log.AppendLine();
                        log.AppendLine("===== Monster BeAttack Info =====");
                        log.AppendLine();
                        log.AppendLine("playerid : " + beAttack.player_id.ToString());
                        log.AppendLine("template_id : " + beAttack.template_id.ToString());
                        log.AppendLine("type : " + beAttack.type.ToString());
                        foreach (var beAttackSkill in beAttack.be_attack_skill_list)
                        {
                            log.AppendLine("skill_id : " + beAttackSkill.skill_id.ToString() + " beAttackTimes : " + beAttackSkill.use_times.ToString() + " damage : " + beAttackSkill.damage.ToString());
                        }
                    }

                    foreach(var beAttackBuff in monster.be_attack_buff_list)
                    {
                        log.AppendLine();
                        log.AppendLine("===== Monster BeAttack Buff Info =====");
                        log.AppendLine();
                        log.AppendLine("buff_id : " + beAttackBuff.buff_id.ToString());
                        log.AppendLine("damage_times : " + beAttackBuff.damage_times.ToString());
                        log.AppendLine("damage : " + beAttackBuff.damage.ToString());
                    }
                }
            }
            
            // The PVP section is written only in PVP and only when the log carries pvp_info.
            if (game.m_bIsPVP && info.pvp_info!=null)
            {
                log.AppendLine();
                log.AppendLine("===== PVP Info =====");
                log.AppendLine();
                foreach(var pvp_player in info.pvp_info.pvp_player_info)
                {
                    log.AppendLine();
                    log.AppendLine("===== PVP Player Info =====");
                    log.AppendLine();
                    log.AppendLine("player_id : " + pvp_player.player_id.ToString());
                    log.AppendLine("is_win : " + pvp_player.is_win.ToString());
                    log.AppendLine("max_be_combo_time : " + pvp_player.max_be_combo_time.ToString());
                    foreach (var buddyInfo in pvp_player.buddy_info)
                    {
                        string d = string.Format("buddy_id :{0} live_time : {1}  active_time : {2}  endHp : {3}", 
                                                                        buddyInfo.buddy_id, 
                                                                        buddyInfo.live_time,
                                                                        buddyInfo.active_time,
                                                                        buddyInfo.end_hp);
                        
                        log.AppendLine(d);
                    }
                }
            }

            LSLog.Log(LSLogTag.Battle, log.ToString());
        }
        #endregion
        #region 战斗流程回调

        /// <summary>
        /// Stores the current frame index as the stage start; a repeated activation overwrites the
        /// earlier value.
        /// </summary>
        private void OnStageActive(int stageId)
        {
            StageBattleRecord curStage = GetStageInfo(stageId);
            curStage.stageStartTime = EntityWorld.GetFrameIndex();
        }

        /// <summary>
        /// Stores the end frame; SendCopyInfoLog subtracts the start from it to get the stage time.
        /// </summary>
        private void OnStageDestroy(int stageId)
        {
            StageBattleRecord curStage = GetStageInfo(stageId);
            curStage.stageEndTime = EntityWorld.GetFrameIndex();

        }
        
        #endregion
        #region 英雄数据
        /// <summary>
        /// Creates the hero record under the player's record in the current scene on first use, so
        /// the energy, skill and hit handlers can add to it without checks.
        /// </summary>
        private HeroBattleRecord GetHeroInfo(long playerUid, int templateId)
        {
            PlayerBattleRecord curPlayer = GetPlayerInfo(playerUid);
            HeroBattleRecord curHero = null;
            curPlayer.dictHero.TryGetValue(templateId, out curHero);

            if (curHero == null)
            {
                curHero = new HeroBattleRecord();
                curHero.templateId = templateId;
                curPlayer.dictHero.Add(templateId, curHero);
            }

            return curHero;
        }

        /// <summary>
        /// Skill records are keyed by skill id per hero template. Only skillID is set on creation,
        /// and callers fill the type, merge index and counters.
        /// </summary>
        private SkillBattleRecord GetHeroSkillBattleInfo(long playerUid, int templateId, int skillId)
        {
            HeroBattleRecord heroInfo = GetHeroInfo(playerUid, templateId);
            SkillBattleRecord curSkill = null;
            heroInfo.dictSkill.TryGetValue(skillId, out curSkill);
            if (curSkill == null)
            {
                curSkill = new SkillBattleRecord();
                curSkill.skillID = skillId;
                heroInfo.dictSkill.Add(skillId, curSkill);
            }

            return curSkill;
        }

        /// <summary>
        /// Hits from an attacker with a nonzero player id are grouped per attacking player, and all
        /// other hits per attacker template. playerId and tempID are rewritten on every call, so a
        /// player entry shows its latest attacker's template. Example: hits by templates 11 then 12
        /// from player 5 share one entry whose tempID ends as 12.
        /// </summary>
        private BeAttackRecord GetHeroBeAttackInfo(long playerUid, int templateId, long attackPlayerId, int attackTempId)
        {
            HeroBattleRecord heroInfo = GetHeroInfo(playerUid, templateId);
            BeAttackRecord curBeAttack = null;
            if (attackPlayerId != 0)
            {
                heroInfo.dictBeAttackPlayer.TryGetValue(attackPlayerId, out curBeAttack);
                if (curBeAttack == null)
                {
                    curBeAttack = new BeAttackRecord();
                    heroInfo.dictBeAttackPlayer.Add(attackPlayerId, curBeAttack);
                }
            }
            else
            {
                heroInfo.dictBeAttackNormal.TryGetValue(attackTempId, out curBeAttack);
                if (curBeAttack == null)
                {
                    curBeAttack = new BeAttackRecord();
                    heroInfo.dictBeAttackNormal.Add(attackTempId, curBeAttack);
                }
            }
            curBeAttack.playerId = attackPlayerId;
            curBeAttack.tempID = attackTempId;
            return curBeAttack;
        }

        /// <summary>
        /// Buff hits on a hero are keyed only by buff id, whoever applied the buff.
        /// </summary>
        private BeAttackBuffRecord GetHeroBeAttackBuffInfo(long playerUid, int templateId, int buffId)
        {
            HeroBattleRecord heroInfo = GetHeroInfo(playerUid, templateId);
            BeAttackBuffRecord curBeAttack = null;
            heroInfo.dictBeAttackBuff.TryGetValue(buffId, out curBeAttack);
            if (curBeAttack == null)
            {
                curBeAttack = new BeAttackBuffRecord();
                curBeAttack.buffID = buffId;
                heroInfo.dictBeAttackBuff.Add(buffId, curBeAttack);
            }
            return curBeAttack;
        }

        /// <summary>
        /// 最低血量百分比
        /// </summary>
        /// <returns></returns>
        public int GetMinLifePercent()
        {
            // Scans the local team for the lowest HP ratio, starting from a full 100/100 so that
            // only members below full health replace it. Example: members at 50/200 and 30/60 have
            // ratios 0.25 and 0.5, so 50/200 is kept and the result is 25. A full team returns
            // 100; without a team manager the result is 0.
            int result = 0;
            long minhp = 100;
            long maxhp=100;
            if (game != null && game.Main_EntityWorld.PlayerTeamManager != null)
            {
                //获取队伍信息
                List<LSEntity> lstTeamMemberGoHandle = game.Main_EntityWorld.PlayerTeamManager.GetMyTeamMembers();
                if (lstTeamMemberGoHandle != null)
                {
                    foreach (LSEntity oneEntity in lstTeamMemberGoHandle)
                    {
                        long hp = oneEntity.Attribute.GetHp();
                        long max = oneEntity.Attribute.GetMaxHP();

                        // Ratios are compared as floats so that members with different maximum HP
                        // can be ranked against each other.
                        float curve = (float)hp / (float)max;
                        float tarcurve = (float)minhp / (float)maxhp;

                        if (curve < tarcurve)
                        {
                            minhp = hp;
                            maxhp = max;
                        }
                    }
                }
                if (maxhp!=0)
                   result = (int)(((float)minhp / (float)maxhp) * 100);
            }
            return result;
        }

        /// <summary>
        /// Looks up the entity by buddy id and stores its shield as a whole percent of the shield
        /// maximum. The truncation is lifted for a small remaining shield: 0.5 of 100 becomes 0
        /// after the cast, but since 0.5 is above 0.1 the percent is set to 1.
        /// </summary>
        public void UpdateProtectHp(long buddyId, bool isAttack = false)
        {
            LSEntity entity = game.Main_EntityWorld.EntityManager.GetEntityByBuddyid(buddyId);

            float curProtectHp = entity.Attribute.GetAttr(GameData.AttrID.PROTECTPERCENT);
            float maxProtectHp = entity.Attribute.GetAttr(GameData.AttrID.PROTECTPERCENT_MAX);
            curProtectHpPercent = (int)((curProtectHp / maxProtectHp) * 100);
            if(curProtectHp>0.1f && curProtectHpPercent == 0)
            {
                curProtectHpPercent = 1;
            }
        }

        /// <summary>
        /// Each call counts one collect frame and adds the gained amount to the same total that
        /// OnEntityAddEnergy feeds.
        /// </summary>
        private void OnEntityCollectEnergy(LSEntity entity, int changeValue)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.collectEnergyFrame++;
            info.energyAddNum += changeValue;
        }

        private void OnEntityAddEnergy(LSEntity entity, int changeValue)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.energyAddNum += changeValue;
        }

        private void OnEntityCostEnergy(LSEntity entity, int costValue)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.energyCostNum += costValue;
        }

        private void OnEntityAddBlueEnergy(LSEntity entity, int changeValue)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.blueEnergyAddNum += changeValue;
        }

        /// <summary>
        /// After the cost is counted, OnEntityMpChange checks whether MP has just dropped to 20% or
        /// below.
        /// </summary>
        private void OnEntityCostBlueEnergy(LSEntity entity, int costValue)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.blueEnergyCostNum += costValue;
            OnEntityMpChange(entity);
        }

        /// <summary>
        /// Stores, once per hero record, the second at which MP first reaches 20% or below. The
        /// ratio is an integer percent, so 209 of 1000 gives 20 and already counts. Once a nonzero
        /// time is stored the method returns early. A time of 0, stored within the first second,
        /// does not stop a later overwrite.
        /// </summary>
        private void OnEntityMpChange(LSEntity entity)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            if (info.mp_less_20_time > 0)
            {
                return;
            }
            long curMp = entity.Attribute.GetMP();
            long maxMp = entity.Attribute.GetMaxMP();
            long ratio = curMp * 100 / maxMp;
            if (ratio > 20)
            {
                return;
            }
            // The frame index divided by libLockstep.Config.FRAME_RATE gives whole seconds since
            // frame 0.
            info.mp_less_20_time = EntityWorld.GetFrameIndex() / libLockstep.Config.FRAME_RATE;
        }

        private void OnEntityParrySuccess(LSEntity entity)
        {
            HeroBattleRecord info = GetHeroInfo(entity.PlayerGUID, entity.TemplateID);
            info.parrySuccessTimes = info.parrySuccessTimes + 1;
        }

        /// <summary>
        /// Only players with a score object receive the switch; others are ignored.
        /// </summary>
        private void OnEntitySwitchBrother(LSEntity entity)
        {
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(entity.PlayerGUID, out score))
            {
               score.OnEntitySwitchBrother(entity);
            }
            
        }        

        /// <summary>
        /// Counts every buddy-switch message, then passes the same two arguments on under the same
        /// message id.
        /// </summary>
        public void ChangeHeroHandler(bool bIsNeedUpdateUI, object obj)
        {
            m_nChangeBuddyCount++;
            this.Broadcast((DgMsgID)DgMsgID.DgMsgID_BUDDYSWITCH, bIsNeedUpdateUI, obj);
        }

        /// <summary>
        /// 记录伙伴技能使用情况
        /// </summary>
        /// <param name="useEntity"></param>
        /// <param name="skillId"></param>
        private void OnEntityUseSkill(LSEntity useEntity, int skillId)
        {
            // Characters are recorded under their player and template and also reported to their
            // player's score. Monsters and pits go to the monster records with MergeIndex -1 and
            // no score, and any other entity kind is ignored. For heroes, the merge index comes
            // from the common data table using the hero's base five-element value.
            if (useEntity.IsCharacter)
            {
                SkillBattleRecord curSkill = GetHeroSkillBattleInfo(useEntity.PlayerGUID, useEntity.TemplateID, skillId);
                curSkill.skillType = (int)useEntity.LsSkill.GetSkillKind(skillId);
                curSkill.MergeIndex = GameData.DataLayer.Instance.commonData.GetUniteSkillIndex((GameData.FiveElements)useEntity.Attribute.baseFiveElement, skillId);
                curSkill.useTimes++;

                LSScoreParam score;
                if (dictPlayerScore.TryGetValue(useEntity.PlayerGUID, out score))
                {
                    score.OnEntityUseSkill(useEntity, skillId);
                }
            }
            else if (useEntity.IsMonster || useEntity.IsPit)
            {
                SkillBattleRecord curSkill = GetMonsterSkillBattleInfo(useEntity.TemplateID, skillId);
                curSkill.skillType = (int)useEntity.LsSkill.GetSkillKind(skillId);
                curSkill.MergeIndex = -1;
                curSkill.useTimes++;
            }
        }

        /// <summary>
        /// 英雄死亡
        /// </summary>
        /// <param name="deadEntity"></param>
        /// <param name="attacker"></param>
        public void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            // Both entities are required; when either is null, nothing is counted.
            if (deadEntity == null || attacker == null) return;
            // The stage is taken from the current scene; GetStageInfo creates it when needed.
            StageBattleRecord curStage = GetStageInfo(game.CurScene.SceneID);
            if (curStage != null)
            {
                //全体英雄死亡次数
                curStage.heroDeathTimes++;

                //整队英雄死亡
                bool isAllDead = game.Main_EntityWorld.PlayerTeamManager.IsAllTeamMemberDead(deadEntity);
                // A player death is counted only when this hero's whole team is dead, so a team of
                // three dying one by one adds 3 hero deaths and 1 player death.
                if (isAllDead)
                {
                    curStage.playerDeathTimes++;
                }
            }

            // Losing one of the local player's current fighting heroes also clears the perfect-win
            // flag, which only ResetData sets back to true.
            if (deadEntity != null && deadEntity.IsCurMyFightHero())
            {
                m_nDeadBuddyCount++;
                m_bPvpPerfectWin = false;
            }

            // A kill counts only when the killer is the local player's current fighting hero and
            // the victim is a character, not a monster.
            if (attacker.IsCurMyFightHero() && deadEntity.IsCharacter)
            {
                m_nKillBuddyCount++;
            }

            if (game.m_bIsPVP)
            {
                // In PVP the death time in seconds becomes the hero's live time, which
                // CheckPVPHeroLiveTimeInGameOver then leaves alone because it is positive. A death
                // within the first second stores 0, which the end-of-game time later overwrites.
                int currentTime = EntityWorld.GetFrameIndex() /libLockstep.Config.FRAME_RATE;
                PVPHeroRecord pvpHeroRecord = GetPVPHeroRecord(deadEntity.PlayerGUID, deadEntity.TemplateID);
                pvpHeroRecord.liveTime = currentTime;
                pvpHeroRecord.endHp = 0;
                // The attribute's activeTime is in frames and is stored here in whole seconds.
                pvpHeroRecord.activeTime = deadEntity.Attribute.activeTime / libLockstep.Config.FRAME_RATE;
            }
        }

        /// <summary>
        /// Camps are appended in call order and repeats are kept; SendDeadCampInfo copies them as
        /// they are.
        /// </summary>
        public void AddDeadCamp(int camp)
        {
            deadCampList.Add(camp);
        }

        public void SendDeadCampInfo(BattleLog battlelog)
        {
            for (int i = 0; i < deadCampList.Count; i++)
            {
                battlelog.dead_camp_list.Add(deadCampList[i]);
            }
        }

        #endregion
        #region 怪物数据
        
        private SkillBattleRecord GetMonsterSkillBattleInfo(int templateId, int skillId)
        {
            MonsterBattleRecord monsterInfo = GetMonsterInfo(templateId);
            SkillBattleRecord curSkill = null;
            monsterInfo.dictSkill.TryGetValue(skillId, out curSkill);
            if (curSkill == null)
            {
                curSkill = new SkillBattleRecord();
                curSkill.skillID = skillId;
                monsterInfo.dictSkill.Add(skillId, curSkill);
            }

            return curSkill;
        }

        /// <summary>
        /// Uses the same grouping rule as the hero version. A nonzero attacker player id keys
        /// dictBeAttackPlayer, any other id keys dictBeAttackNormal by attacker template, and both
        /// identity fields are rewritten on every call.
        /// </summary>
        private BeAttackRecord GetMonsterBeAttackInfo(int templateId, long attackPlayerId, int attackTempId)
        {
            MonsterBattleRecord monsterInfo = GetMonsterInfo(templateId);
            BeAttackRecord curBeAttack = null;
            if (attackPlayerId != 0)
            {
                monsterInfo.dictBeAttackPlayer.TryGetValue(attackPlayerId, out curBeAttack);
                if (curBeAttack == null)
                {
                    curBeAttack = new BeAttackRecord();
                    monsterInfo.dictBeAttackPlayer.Add(attackPlayerId, curBeAttack);
                }
            }
            else
            {
                monsterInfo.dictBeAttackNormal.TryGetValue(attackTempId, out curBeAttack);
                if (curBeAttack == null)
                {
                    curBeAttack = new BeAttackRecord();
                    monsterInfo.dictBeAttackNormal.Add(attackTempId, curBeAttack);
                }
            }
            curBeAttack.playerId = attackPlayerId;
            curBeAttack.tempID = attackTempId;
            return curBeAttack;
        }

        private BeAttackBuffRecord GetMonsterBeAttackBuffInfo(int templateId, int buffid)
        {
            MonsterBattleRecord monsterInfo = GetMonsterInfo(templateId);
            BeAttackBuffRecord curBeAttack = null;
            monsterInfo.dictBeAttackBuff.TryGetValue(buffid, out curBeAttack);
            if (curBeAttack == null)
            {
                curBeAttack = new BeAttackBuffRecord();
                curBeAttack.buffID = buffid;
                monsterInfo.dictBeAttackBuff.Add(buffid, curBeAttack);
            }
            return curBeAttack;
        }
        
        #endregion
        #region 杀死怪物数据
        /// <summary>
        /// Counters for monsters and bosses born in the battle, raised by OnMonsterBorn and zeroed
        /// by ClearMonsterInfo and ResetData.
        /// </summary>
        public int CurBornedMonsterNum;
        public int CurBornedBossNum;
        public int CurMonsterNum = 0;
        public int CurBigBossNum = 0;
        public int CurLittleBossNum = 0;
        public long BossTotalHp = 0;
        /// <summary>
        /// Zeroes the monster and boss counters and puts the shield percent back to 100, without
        /// touching scores, stage records or other counters.
        /// </summary>
        public void ClearMonsterInfo()
        {
            CurMonsterNum = 0;
            CurLittleBossNum = 0;
            CurBigBossNum = 0;
            BossTotalHp = 0;
            CurBornedMonsterNum = 0;
            CurBornedBossNum = 0;
            curProtectHpPercent = 100;
        }
        #endregion
        #region Buddy dps (Table Boss)

        /// <summary>
        /// 魔法伤害
        /// </summary>
        public Dictionary<int, MagicItem> MagicDamageDic;

        /// <summary>
        /// 伙伴伤害
        /// </summary>
        public Dictionary<int, long> BuddyDamageDic;

        /// <summary>
        /// 增加BOSS伤害记录
        /// </summary>
        /// <param name="fightDamageRecord"></param>
        public void AddFightDamageRecord(FightDamageRecord fightDamageRecord)
        {
            // Keeps the first record for each Damage_Index; a later record with the same index is
            // dropped, not merged.
            if (!FightDamageRecordDic.ContainsKey(fightDamageRecord.Damage_Index))
            {
                FightDamageRecordDic.Add(fightDamageRecord.Damage_Index, fightDamageRecord);
            }
        }

        /// <summary>
        /// 记录自己魔法伤害
        /// </summary>
        /// <param name="templateID"></param>
        /// <param name="itemId"></param>
        /// <param name="damage"></param>
        public void AddSelfMagicDamageRecord(int templateID, int itemId, long damage)
        {
            // For each template, the first record fixes the item id, and later calls only add
            // damage: (7, 100, 50) then (7, 101, 20) leave item 100 with 70 damage.
            MagicItem magicItem;
            if (MagicDamageDic.TryGetValue(templateID, out magicItem))
            {
                MagicDamageDic[templateID].damage += damage;
            }
            else
            {
                MagicItem newMagicItem = new MagicItem();
                newMagicItem.id = itemId;
                newMagicItem.damage = damage;
                MagicDamageDic.Add(templateID, newMagicItem);
            }
        }

        /// <summary>
        /// 记录自己伙伴伤害
        /// </summary>
        /// <param name="templateID"></param>
        /// <param name="damage"></param>
        public void AddSelfBuddyDamageRecord(int templateID, long damage)
        {
            // Adds to the running total per template, starting from the first damage seen.
            long buddyDamage = 0;
            if (BuddyDamageDic.TryGetValue(templateID, out buddyDamage))
            {
                BuddyDamageDic[templateID] = buddyDamage + damage;
            }
            else
            {
                BuddyDamageDic.Add(templateID, damage);
            }
        }

        #endregion

        /// <summary>
        /// 记录伙伴伤害值
        /// </summary>
        /// <param name="playerGuid"></param>
        /// <param name="buddyGuid"></param>
        /// <param name="damage"></param>
        public void AddEntityDamageRecord(long playerGuid, long buddyGuid, long damage)
        {
            // Damage for players without a score object is dropped.
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                score.AddEntityDamageRecord(buddyGuid, damage);
            }
        }

        /// <summary>
        /// Returns 0 when the player has no score object.
        /// </summary>
        public long GetEntityDamage(long playerGuid, long buddyGuid)
        {
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                return score.GetEntityTotalDamage(buddyGuid); ;
            }

            return 0;
        }

        /// <summary>
        /// Sums GetTotalDamage over every player's score, including players outside the local team.
        /// </summary>
        public long GetAllEntityDamge()
        {
            long total = 0;
            if(dictPlayerScore ==null)
                return 0;
            foreach (LSScoreParam score in dictPlayerScore.Values)
               total += score.GetTotalDamage();
            return total;
        }
       
        /// <summary>
        /// Only boss records count: boss hits of 300 and 200 plus a non-boss hit of 500 give 500.
        /// </summary>
        public long GetTotalDamageNum()
        {
            long TotalHurt = 0;
            foreach (FightDamageRecord one in FightDamageRecordDic.Values)
            {
                if (one.is_boss)
                {
                    TotalHurt += one.hurt_hp;
                }
            }
            return TotalHurt;
        }
        #region 战斗数据统计

        /// <summary>
        /// 命中数据
        /// </summary>
        /// <param name="context"></param>
        private void OnGetHitData(LSHitContext context)
        {
            // Splits one hit into attacker-side and defender-side statistics. Skill damage is
            // credited to the attacker only when the hit has a positive skill id. The defender
            // side always runs: it files the damage under the buff id when that is positive,
            // otherwise under the attacker and skill id. If the target is dead after the hit, a
            // hero death record or a monster kill count is added.
            LSEntity attack = context.attackOwner;
            LSEntity defend = context.target;
            
            // Hits without a positive skill id add nothing to the attacker's totals.
            if (context.damageData.nSkillID > 0)
            {
                if (attack.IsCharacter)
                {
                    PlayerBattleRecord playerInfo = GetPlayerInfo(attack.PlayerGUID);
                    playerInfo.totalAttackDamage += context.damage.nFinalDamage;

                    SkillBattleRecord skill = GetHeroSkillBattleInfo(attack.PlayerGUID, attack.TemplateID, context.damageData.nSkillID);
                    skill.allDamage += context.damage.nFinalDamage;
                }
                else if (attack.IsMonster || attack.IsPit)
                {
                    SkillBattleRecord skill = GetMonsterSkillBattleInfo(attack.TemplateID, context.damageData.nSkillID);
                    skill.allDamage += context.damage.nFinalDamage;
                }
            }


            if (defend.IsCharacter)
            {
                StageBattleRecord curStage = GetStageInfo(game.CurScene.SceneID);
                if (curStage != null)
                {
                    // The stage hurt total is an int, so each hit's final damage is cast before it
                    // is added.
                    curStage.totalPlayerHurt += (int)context.damage.nFinalDamage;
                }

                if(context.damageData.nBuffID>0)
                {
                    BeAttackBuffRecord beAttackInfo = GetHeroBeAttackBuffInfo(defend.PlayerGUID, defend.TemplateID, context.damageData.nBuffID);
                    beAttackInfo.beAttackTimes++;
                    beAttackInfo.allDamage += context.damage.nFinalDamage;
                }
                else
                {
                    // The attacker's Kind is stored on every hit, so a shared entry shows the kind
                    // of its latest attacker.
                    BeAttackRecord beAttackInfo = GetHeroBeAttackInfo(defend.PlayerGUID, defend.TemplateID, attack.PlayerGUID, attack.TemplateID);
                    beAttackInfo.type = attack.Kind;
                    BeAttackSkillRecord beAttackSkillInfo = beAttackInfo.GetBeAttackSkillById(context.damageData.nSkillID);
                    beAttackSkillInfo.allDamage += context.damage.nFinalDamage;
                    beAttackSkillInfo.beAttackTimes++;
                }

                // Death is read from the target after the damage, so this hit is taken as the
                // fatal one and logged with its attacker, skill and buff ids.
                if (context.target.Attribute.IsDead)
                {
                    HeroDeadRecord deadInfo = new HeroDeadRecord();
                    deadInfo.playerId = context.target.PlayerGUID;
                    deadInfo.tempId = context.target.TemplateID;
                    deadInfo.sceneId = game.CurScene.SceneID;
                    deadInfo.attackerTempID = context.attackOwner.TemplateID;
                    deadInfo.attackerSkillID = context.damageData.nSkillID;
                    deadInfo.attackerBuffID = context.damageData.nBuffID;
                    playerHeroDeadList.Add(deadInfo);
                }
            }
            else if (defend.IsMonster || defend.IsPit)
            {
                if (context.damageData.nBuffID > 0)
                {
                    BeAttackBuffRecord beAttackInfo = GetMonsterBeAttackBuffInfo(defend.TemplateID, context.damageData.nBuffID);
                    beAttackInfo.beAttackTimes++;
                    beAttackInfo.allDamage += context.damage.nFinalDamage;
                }
                else
                {
                    BeAttackRecord beAttackInfo = GetMonsterBeAttackInfo(defend.TemplateID, attack.PlayerGUID, attack.TemplateID);
                    beAttackInfo.type = attack.Kind;
                    BeAttackSkillRecord beAttackSkillInfo = beAttackInfo.GetBeAttackSkillById(context.damageData.nSkillID);
                    beAttackSkillInfo.allDamage += context.damage.nFinalDamage;
                    beAttackSkillInfo.beAttackTimes++;
                }

                //统计击杀skill
                if (context.target.Attribute.IsDead)
                {
                    MonsterBattleRecord killdInfo = GetMonsterInfo(defend.TemplateID);
                    // The kill goes to the buff when one was involved, otherwise to the skill:
                    // buff 0 with skill 3001 counts under 3001, while buff 42 counts under 42.
                    // Buff and skill ids share this one key space.
                    int killedId = context.damageData.nBuffID > 0 ? context.damageData.nBuffID : context.damageData.nSkillID;
                    if (!killdInfo.dictBeKilledSkillID.ContainsKey(killedId))
                    {
                        killdInfo.dictBeKilledSkillID.Add(killedId, 1);
                    }
                    else
                    {
                        killdInfo.dictBeKilledSkillID[killedId] = killdInfo.dictBeKilledSkillID[killedId] + 1;
                    }
                }
            }
        }
        #endregion
        #region PVP数据统计

        /// <summary>
        /// Creates pvpRecord on first use and then one player record per user id, so callers never
        /// get null.
        /// </summary>
        private PVPPlayerRecord GetPVPPlayerRecord(long userID)
        {
            if (pvpRecord == null)
            {
                pvpRecord = new PVPCopyRecord();
            }

            PVPPlayerRecord playerRecord = null;
            pvpRecord.dictPlayer.TryGetValue(userID, out playerRecord);
            if (playerRecord == null)
            {
                playerRecord = new PVPPlayerRecord();
                pvpRecord.dictPlayer.Add(userID, playerRecord);
            }

            return playerRecord;
        }

        /// <summary>
        /// Hero records are keyed by template id under the player. CheckPVPHeroLiveTimeInGameOver
        /// fills a record whose liveTime is still 0 or less.
        /// </summary>
        private PVPHeroRecord GetPVPHeroRecord(long userID, int temId)
        {
            PVPPlayerRecord playerRecord = GetPVPPlayerRecord(userID);

            PVPHeroRecord heroRecord = null;
            playerRecord.dictHero.TryGetValue(temId, out heroRecord);
            if (heroRecord == null)
            {
                heroRecord = new PVPHeroRecord();
                heroRecord.tempId = temId;
                playerRecord.dictHero.Add(temId, heroRecord);
            }

            return heroRecord;
        }

        /// <summary>
        /// Stays null until first needed; SendCopyInfoLog checks it for null before reading.
        /// </summary>
        private PVPCopyRecord pvpRecord;
        #endregion
        #region Moba3v3

        /// <summary>
        /// No method in this class creates it except Overwrite; both Moba3v3 methods do nothing
        /// while it is null.
        /// </summary>
        public List<LocalMoba3v3Log> Moba3v3Logs;

        /// <summary>
        /// Copies every local entry into a new protocol entry in the same order, casting the score
        /// to int for fight_score.
        /// </summary>
        public void SendMoba3v3Log(BattleLog battlelog)
        {
            if(Moba3v3Logs !=null)
            {
                for(int i=0;i < Moba3v3Logs.Count;i++)
                {
                    Moba3v3Log newlog = new Moba3v3Log();
                    newlog.break_towers = Moba3v3Logs[i].break_towers;
                    newlog.dead_count = Moba3v3Logs[i].dead_count;
                    newlog.is_mvp = Moba3v3Logs[i].is_mvp;
                    newlog.kill_count = Moba3v3Logs[i].kill_count;
                    newlog.player_id = Moba3v3Logs[i].player_id;
                    newlog.super_kill_times = Moba3v3Logs[i].super_kill_times;
                    newlog.fight_score = (int)Moba3v3Logs[i].score;
                    battlelog.moba3v3_log.Add(newlog);
                }
            }
        }

        /// <summary>
        /// Matches entries by player id and copies only friend_status. A local entry with no server
        /// match keeps its old status, and a server entry with no local match is ignored. Every
        /// pair is compared, so repeated ids are all updated.
        /// </summary>
        public void UpdateMoba3v3LogFromServer(List<Moba3v3Log> moba3v3_logs)
        {
            if (moba3v3_logs == null)
                return;
            if(Moba3v3Logs !=null)
            {
                for(int i=0;i < Moba3v3Logs.Count;i++)
                {
                    for(int j =0;j < moba3v3_logs.Count;j++)
                    {
                        if(Moba3v3Logs[i].player_id == moba3v3_logs[j].player_id)
                        {
                            Moba3v3Logs[i].friend_status = moba3v3_logs[j].friend_status;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 重置战斗数据
        /// </summary>
        private void ResetData()
        {
            // Called from Initialized and relies on the memento taker, dead camp list and both
            // damage dictionaries already existing. Scores, hit records and counters go back to
            // their start values. Stage records, PVP records, drop items, hero death records and
            // boss damage records are not cleared here.
            _shieldBreakCounts = 0;
            KofRound = 0;
            m_mementoTaker.Clear();
            deadCampList.Clear();
            BuddyDamageDic.Clear();
            MagicDamageDic.Clear();

            ServerPushScoreMessage = false;
            ServerBattleWin = false;


            m_nDeadBuddyCount = 0;
            foreach (LSScoreParam one in dictPlayerScore.Values)
            {
                one.ClearData();
            }
            m_nChangeBuddyCount = 0;
            nCurKillMonsBatch = 0;
            m_nKillBuddyCount = 0;
            // Perfect win starts true, and only OnPlayerEntityDead clears it.
            m_bPvpPerfectWin = true;

            CurBigBossNum = 0;
            CurLittleBossNum = 0;
            CurMonsterNum = 0;
            BossTotalHp = 0;

            CurBornedMonsterNum = 0;
            CurBornedBossNum = 0;
            // The shield percent starts at full, the same value ClearMonsterInfo restores.
            curProtectHpPercent = 100;
            hitSuccessRecord.Clear();
        }
        #region messages

        /// <summary>
        ///  击杀怪物批次
        /// </summary>
        private void OnKillMonsBatch(int nBatch)
        {
            // Keeps the highest batch seen, so a batch reported out of order cannot lower it: 3
            // then 2 leaves 3.
            if (nBatch > nCurKillMonsBatch)
            {
                nCurKillMonsBatch = nBatch;
            }
        }

        public void AddToMementoTaker(Memento memento)
        {
            m_mementoTaker.Add(memento);
        }

        public void MementoTakerAddRankingMatchSettlement(RankingMatchSettlementData data)
        {
            m_mementoTaker.AddRankingMatchSettlement(data);
        }

        public RankingMatchSettlementData GetRankingMatchSettlementData()
        {
            return m_mementoTaker.GetRankingMatchSettlementData();
        }

        /// <summary>
        /// With no memento it logs an error and returns sFightResult.Clear instead of a result from
        /// the taker.
        /// </summary>
        public sFightResult GetLatestFightResult()
        {
            Memento lastMemento = m_mementoTaker.GetLatestMemento();
            if (lastMemento == null)
            {
                LSLog.LogError("战斗Memento里没有记录");
                return sFightResult.Clear;
            }

            return lastMemento.getFightResult();
        }

        #endregion

        #region Combo信息
        /// <summary>
        /// 命中记录回调
        /// </summary>
        /// <param name="context"></param>
        public void OnHitCombo(long playerGuid, LSHitContext context)
        {
            // The attacking player's combo grows. If the target is a player-kind entity, that
            // target's player also gets a be-combo count. Each step is skipped when its guid has
            // no score object.
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                score.IncresCombo(context);
            }
            // 记录被 Combo 次数
            if (context.target != null && context.target.Kind == LSEntity.LSEntityKind_PLAYER)
            {
                LSScoreParam score2;
                if (dictPlayerScore.TryGetValue(context.target.PlayerGUID, out score2))
                {
                    score2.IncresBeCombo();
                }
            }
        }

        /// <summary>
        /// The same frames feed the score's combo-time tracking and the uncontrolled-frame total of
        /// the player's record in the current scene. GetControlledTime and SendCopyInfoLog convert
        /// that total to seconds. The player record is created even when there is no score object.
        /// </summary>
        public void AddBeAttackInComboTime(long playerGuid, int frame)
        {
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                score.IncresBeComboTime(frame);
            }
            PlayerBattleRecord curPlayer = GetPlayerInfo(playerGuid);
            curPlayer.nTotalUnContolTime += frame;
        }
        #endregion

        #region 命中数据记录

        /// <summary>
        /// 被攻击帧
        /// </summary>
        /// <param name="player"></param>
        /// <param name="attacker"></param>
        public void OnEntityBeAttack(LSEntity player, LSEntity attacker)
        {
            // While recording is on, each hit by the local player appends the current frame index.
            // The list therefore holds one frame per hit in time order and may repeat a frame.
            if (recordHit)
            {
                if (attacker.IsLocalPlayer)
                {
                    hitSuccessRecord.Add(EntityWorld.GetFrameIndex());
                }
            }
        }

        /// <summary>
        /// 设置是否开始命中记录
        /// </summary>
        /// <param name="dis"></param>
        public void SetRecordHitFlag(bool dis)
        {
            // Turning recording on clears old entries; turning it off keeps them for
            // GetHitSuccessRecord.
            recordHit = dis;
            if (recordHit)
            {
                ResetHitRecord();
            }
        }

        /// <summary>
        /// 重置命中数据记录
        /// </summary>
        public void ResetHitRecord()
        {
            hitSuccessRecord.Clear();
        }

        /// <summary>
        /// 获取命中记录
        /// </summary>
        /// <returns></returns>
        public List<int> GetHitSuccessRecord()
        {
            // Returns the list object itself, so later hits and resets show up through the
            // caller's reference.
            return hitSuccessRecord;
        }

        #endregion

        #region 战斗标志
        /// <summary>
        /// Handles the fight-start message; BattleStart clears the scores only once per start even
        /// if the message repeats.
        /// </summary>
        public void OnFightStart()
        {
            BattleStart();
            SetDoEventReturnFlag(false);            
        }

        /// <summary>
        /// BattleEnd always runs, so a repeated message calls each score's BattleEnd again.
        /// </summary>
        private void OnFightOver()
        {
            BattleEnd();
            SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// 游戏结束时记录pvp英雄
        /// </summary>
        private void CheckPVPHeroLiveTimeInGameOver()
        {
            // At game over, every battle player's team member whose liveTime is still 0 or less
            // gets the elapsed match time, current HP and active seconds. Heroes that already died
            // keep the values that OnPlayerEntityDead wrote.
            if (game.m_bIsPVP)
            {
                // The end time comes from the match timer, while OnPlayerEntityDead takes death
                // times from the frame index.
                int currentTime = game.MatchFightTimer.GetPassingTimeToSecond();
                foreach (KeyValuePair<long, LSPlayerTeam> curKv in game.Main_EntityWorld.PlayerTeamManager.AllPLayerTeamList)
                {
                    long playerId = curKv.Key;
                    if(game.GetIsBattlePlayerByGuid(playerId))
                    {
                        foreach (LSEntity curBrother in curKv.Value.GetTeamMembers())
                        {
                            PVPHeroRecord pvpHeroRecord = GetPVPHeroRecord(playerId, curBrother.TemplateID);
                            if (pvpHeroRecord.liveTime <= 0)
                            {
                                pvpHeroRecord.liveTime = currentTime;
                                pvpHeroRecord.endHp = curBrother.Attribute.GetHp();
                                pvpHeroRecord.activeTime = curBrother.Attribute.activeTime / libLockstep.Config.FRAME_RATE;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Marks the winner's and loser's PVP records from the latest memento. If both name the
        /// same player, the loser write comes last and leaves isWin false.
        /// </summary>
        public void CheckPVPResult()
        {
            if (game.m_bIsPVP)
            {
                sFightResult result = GetLatestFightResult();
                LSEntity winner = result.winner;
                if (winner != null)
                {
                    PVPPlayerRecord playerRecord = GetPVPPlayerRecord(winner.PlayerGUID);
                    playerRecord.isWin = true;
                }

                LSEntity loser = result.loser;
                if (loser != null)
                {
                    PVPPlayerRecord playerRecord = GetPVPPlayerRecord(loser.PlayerGUID);
                    playerRecord.isWin = false;
                }
            }
        }

        /// <summary>
        /// 开启战斗
        /// </summary>
        public void BattleStart()
        {
            // Guarded by m_bFightStart, so repeated start messages clear the scores only once
            // until BattleEnd resets the flag.
            if (!m_bFightStart)
            {               
                foreach (LSScoreParam one in dictPlayerScore.Values)
                {
                    one.ClearData();
                }
                m_bFightStart = true;
            }
        }

        /// <summary>
        /// 战斗结束
        /// </summary>
        public void BattleEnd()
        {
            m_bFightStart = false;
            foreach (LSScoreParam one in dictPlayerScore.Values)
            {
                one.BattleEnd();
            }
        }
        #endregion

        #region 事件响应

        /// <summary>
        /// 收到怪物创建事件
        /// </summary>
        /// <param name="entity"></param>
        public void OnMonsterBorn(LSEntity entity)
        {
            // Monster-kind entities add to their template's record and to the monster counters,
            // but the boss checks apply to any entity kind. A big boss is not also counted as a
            // little boss. Both kinds add their maximum HP to BossTotalHp at birth: bosses with
            // 5000 and 3000 max HP make it 8000.
            if (entity == null)
            {
                return;
            }

            if (entity.Kind == LSEntity.LSEntityKind_MONSTER)
            {
                //战斗记录，怪物生成信息
                MonsterBattleRecord curMonster = GetMonsterInfo(entity.TemplateID);
                curMonster.type = (int)entity.Attribute.GetAttr(AttrID.OCCUPATION);
                curMonster.count++;

                CurMonsterNum++;
                CurBornedMonsterNum++;
            }

            if (entity.Attribute.IsBigBoss)
            {
                CurBigBossNum++;
                CurBornedBossNum++;
                BossTotalHp += entity.Attribute.GetMaxHP();
            }
            else if (entity.Attribute.IsLittltBoss)
            {
                CurLittleBossNum++;
                CurBornedBossNum++;
                BossTotalHp += entity.Attribute.GetMaxHP();
            }
        }

        /// <summary>
        /// 收到怪物死亡事件
        /// </summary>
        /// <param name="entity"></param>
        public void OnMonsterKilled(LSEntity entity, LSEntity attacker, DeadType type = DeadType.Common)
        {
            // A kill with an attacker goes only to that attacker's player score. Without an
            // attacker, only the MonsterAddHp death type is passed on, to every score with a null
            // attacker; other deaths without an attacker are ignored.
            if (attacker != null)
            {
                LSScoreParam score;
                if (dictPlayerScore.TryGetValue(attacker.PlayerGUID, out score))
                {
                    score.OnMonsterKilled(entity, attacker, type);
                }
            }
            else if(type== DeadType.MonsterAddHp)
            {
                foreach(LSScoreParam score in dictPlayerScore.Values)
                {
                    score.OnMonsterKilled(entity, attacker, type);
                }
            }
        }

        #endregion

        #region 控制脚本接口
        /// <summary>
        /// 获取玩家当前的combo数
        /// </summary>
        public int GetComboCountByGuid(long playerGuid)
        {
            // Returns the live combo count, or 0 for a player without a score object.
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                return score.nCurNowComboCount;
            }

            return 0;
        }

        /// <summary>
        /// 获取玩家当前的combo数
        /// </summary>
        public int GetCurComboCount()
        {
            // Same lookup as GetComboCountByGuid, using the local entity's player guid.
            long playerGuid = game.Main_EntityWorld.EntitySelf.PlayerGUID;
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                return score.nCurNowComboCount;
            }
            return 0;
        }

        /// <summary>
        /// Returns null when there is no local entity yet or when the local player has no score
        /// object.
        /// </summary>
        public LSScoreParam GetScoreParam()
        {
            if (game.Main_EntityWorld.EntitySelf == null)
            {
                return null;
            }

            long playerGuid = game.Main_EntityWorld.EntitySelf.PlayerGUID;
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                return score;
            }

            return null;
        }

        public LSScoreParam GetScoreParamByGuid(long playerGuid)
        {
            LSScoreParam score;
            if (dictPlayerScore.TryGetValue(playerGuid, out score))
            {
                return score;
            }

            return null;
        }
        #endregion
        #region 预测战力  暂时屏蔽 
        public PredictDataRecord predictDataRecord;

        /// <summary>
        /// 发送预测数据记录
        /// </summary>
        /// <param name="battlelog"></param>
        public void SendPredictDataInfo(BattleLog battlelog)
        {
        }

        private GameData.EntityTempData entityData
        {
            get { return GameData.DataLayer.Instance.entityTempData; }
        }
        #endregion

        /// <summary>
        /// Copies every recorded field from another LSMatchFightRecord into this one. A null
        /// collection on the source makes the field null here. Otherwise the local collection is
        /// created if needed and filled through its own Overwrite. cacheNtf and _shieldBreakCounts
        /// are not copied. base.Overwrite and Overwrite_Custom run after the typed fields, and for
        /// a source of another type only those two run.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            // Returns at once when LSBase.HasOverwrite(this) is true, which also skips
            // base.Overwrite and Overwrite_Custom.
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSMatchFightRecord)
            {
                LSMatchFightRecord typed = other as LSMatchFightRecord;
                if (typed.dictPlayerScore == null) dictPlayerScore = null;
                else
                {
                    if (dictPlayerScore == null) dictPlayerScore = new Dictionary<Int64, LSScoreParam>();
                    dictPlayerScore.Overwrite(typed.dictPlayerScore);
                }
                recordHit = typed.recordHit;
                if (typed.hitSuccessRecord == null) hitSuccessRecord = null;
                else
                {
                    if (hitSuccessRecord == null) hitSuccessRecord = new List<System.Int32>();
                    hitSuccessRecord.Overwrite(typed.hitSuccessRecord);
                }
                m_bFightStart = typed.m_bFightStart;
                m_nDeadBuddyCount = typed.m_nDeadBuddyCount;
                m_nChangeBuddyCount = typed.m_nChangeBuddyCount;
                m_nKillBuddyCount = typed.m_nKillBuddyCount;
                nCurKillMonsBatch = typed.nCurKillMonsBatch;
                if (typed.MagicDamageDic == null) MagicDamageDic = null;
                else
                {
                    if (MagicDamageDic == null) MagicDamageDic = new Dictionary<System.Int32, MagicItem>();
                    MagicDamageDic.Overwrite(typed.MagicDamageDic);
                }
                if (typed.BuddyDamageDic == null) BuddyDamageDic = null;
                else
                {
                    if (BuddyDamageDic == null) BuddyDamageDic = new Dictionary<System.Int32, System.Int64>();
                    BuddyDamageDic.Overwrite(typed.BuddyDamageDic);
                }
                if (typed.FightDamageRecordDic == null) FightDamageRecordDic = null;
                else
                {
                    if (FightDamageRecordDic == null) FightDamageRecordDic = new Dictionary<System.Int32, FightDamageRecord>();
                    FightDamageRecordDic.Overwrite(typed.FightDamageRecordDic);
                }
                if (typed.playerHeroDeadList == null) playerHeroDeadList = null;
                else
                {
                    if (playerHeroDeadList == null) playerHeroDeadList = new List<HeroDeadRecord>();
                    playerHeroDeadList.Overwrite(typed.playerHeroDeadList);
                }
                if (typed.deadCampList == null) deadCampList = null;
                else
                {
                    if (deadCampList == null) deadCampList = new List<System.Int32>();
                    deadCampList.Overwrite(typed.deadCampList);
                }
                CurBornedMonsterNum = typed.CurBornedMonsterNum;
                CurBornedBossNum = typed.CurBornedBossNum;
                CurMonsterNum = typed.CurMonsterNum;
                CurBigBossNum = typed.CurBigBossNum;
                CurLittleBossNum = typed.CurLittleBossNum;
                BossTotalHp = typed.BossTotalHp;
                curProtectHpPercent = typed.curProtectHpPercent;
                m_bPvpPerfectWin = typed.m_bPvpPerfectWin;
                // Casting to object makes these null checks plain reference comparisons, so any
                // overloaded == on these types is bypassed.
                if ((object)typed.pvpRecord == null) pvpRecord = null;
                else
                {
                    if ((object)pvpRecord == null) pvpRecord = new PVPCopyRecord();
                    pvpRecord.Overwrite(typed.pvpRecord);
                }
                if (typed.Moba3v3Logs == null) Moba3v3Logs = null;
                else
                {
                    if (Moba3v3Logs == null) Moba3v3Logs = new List<LocalMoba3v3Log>();
                    Moba3v3Logs.Overwrite(typed.Moba3v3Logs);
                }
                if (typed.dictStageInfo == null) dictStageInfo = null;
                else
                {
                    if (dictStageInfo == null) dictStageInfo = new Dictionary<Int32, StageBattleRecord>();
                    dictStageInfo.Overwrite(typed.dictStageInfo);
                }
                if (typed.CopyDropItemDic == null) CopyDropItemDic = null;
                else
                {
                    if (CopyDropItemDic == null) CopyDropItemDic = new Dictionary<System.Int32, System.Int64>();
                    CopyDropItemDic.Overwrite(typed.CopyDropItemDic);
                }
                if ((object)typed.predictDataRecord == null) predictDataRecord = null;
                else
                {
                    if ((object)predictDataRecord == null) predictDataRecord = new PredictDataRecord();
                    predictDataRecord.Overwrite(typed.predictDataRecord);
                }
                if ((object)typed.m_mementoTaker == null) m_mementoTaker = null;
                else
                {
                    if ((object)m_mementoTaker == null) m_mementoTaker = new MementoTaker();
                    m_mementoTaker.Overwrite(typed.m_mementoTaker);
                }
                allOver = typed.allOver;
                ServerPushScoreMessage = typed.ServerPushScoreMessage;
                ServerBattleWin = typed.ServerBattleWin;
                KofRound = typed.KofRound;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
     }
 }
