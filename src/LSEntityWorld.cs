/*
 * Holds one battle simulation world: the managers for entities, collision, pathing, player teams,
 * commands, fight records and camp unite skills, plus the seeded random source. A world is built
 * by Init, then StartGame with seed data, then ResetRandom and CreateAllPlayerHero, which turn
 * each player seed entry into a team and its hero entities. After that, UpdateLockstep advances
 * the managers once per logic frame in a fixed order, and ProcessMsg fans messages out to four of
 * them. Overwrite copies another world's tracked state into this one, VerifyOverwrite reports
 * where two worlds differ, and CaptureSnapshot and RestoreSnapshot move the world through a byte
 * buffer.
 */
using System;
using System.Collections.Generic;
using AbstractVisual;
using GameData;
using protocol;
using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// 一个LSGame包含一个MainEntityWorld和0个到多个predictionEntityWorld
    /// MainEntityWorld的数据只在主逻辑帧更新，主逻辑帧濒临Tick时的数据是预测逻辑最重要的一个副本
    /// predictionEntityWorld每帧更新，在每帧之间插值MainEntityWorld的值作为最终预测
    /// </summary>
    public class LSEntityWorld : LSBase, GFramework.ISnapshotable
    {
        /// <summary>
        /// Init fills this with an LSMainLogicEntityManager. Overwrite and VerifyOverwrite handle
        /// it by runtime type, so a subclass instance is compared and rebuilt as that subclass.
        /// </summary>
        public LSEntityManager EntityManager;               //场景里的实体对象(大容器)
        /// <summary>
        /// StartGame resets it before any team or entity is created, so ids restart for every game.
        /// </summary>
        public GuidMaker m_GuidMaker;                       //guid生成器
        public LSCollisionManager CollisionManager;

        /// <summary>
        /// Fields with IgnoreSnapshotAttribute are also left out of Overwrite. Overwrite copies
        /// every unmarked field of this class, and VerifyOverwrite checks all of them except
        /// MatchFightRecord.
        /// </summary>
        [IgnoreSnapshotAttribute]
        public LSEntityPool EntityPoolManager;
            
        public LSPlayerTeamManager PlayerTeamManager;       //管理所有的玩家

        public LSEntityPathManager EntityPathManager;       //管理实体寻路
        public LSMatchFightRecord MatchFightRecord;  //战报记录器		
        [IgnoreSnapshotAttribute]
        public LSEntityCollection EntityCollection;     //场景中所有的实体
        [IgnoreSnapshotAttribute]
        public LSEntitySeekHelper EntitySeekHelper;     //查找辅助器
        [IgnoreSnapshotAttribute]
        public LSTransfigurationManager ManagerTransfiguration;
        
        /// <summary>
        /// Keyed by camp kind. Init creates one manager for each value 0 to 11, and
        /// Overwrite_Custom matches each entry to the other world's entry with the same key.
        /// </summary>
        [IgnoreSnapshotAttribute]
        public Dictionary<eCampKind, LSUniteSkillManager> CampUniteSkillManager;
                                                    //管理阵营联合技能
        [IgnoreSnapshotAttribute]
        public TwinkleManager twinkleManager;       //管理特效
        [IgnoreSnapshotAttribute]
        public LSCommandManager CommandManager;     //管理玩家命令
        
        /// <summary>
        /// Set only through SetTag; nothing else in this class reads it.
        /// </summary>
        [IgnoreSnapshotAttribute]
        public string Tag = null;
        
        [IgnoreSnapshotAttribute]
        public LSSkillTimeLineManager SkillTimeLineManager;

        /// <summary>
        /// Stored by StartGame. ResetRandom, the CreatePlayer methods and OnPickMagicWeapon all
        /// read it, so they need StartGame first. Overwrite does not copy it, so an overwritten
        /// world keeps its own seed.
        /// </summary>
        [IgnoreSnapshotAttribute]
        protected LSBattleSeedData seed;

        /// <summary>
        /// Null until ResetRandom runs. GetRandom reports false while it is null.
        /// </summary>
        private LSRandom random;
        /// <summary>
        /// Compared against the playerGuid values in the seed to find the local player's team and
        /// camp.
        /// </summary>
        protected long m_nSelfUserID = 0;               //自己的userID
        /// <summary>
        /// Frames left before the time scale clears itself. UpdateLockstep counts it down only
        /// while it is positive. ClearTimeScale sets it to -1, and the default 0 also means no
        /// countdown.
        /// </summary>
        public int ChangeTimeScaleTime = 0;             //avg时间缩放时间

        /// <summary>
        /// Created lazily by GetClassFactory and cached from then on.
        /// </summary>
        [IgnoreSnapshotAttribute]
        private LSClassFactory m_ClassFactory;

        /// <summary>
        /// For each checked field, a null/non-null mismatch or a runtime type mismatch pushes an
        /// error under "{path}-FieldName". When the types match, the check recurses into that field
        /// with the same path prefix, so nested differences carry the full path. The two numeric
        /// fields are compared by value.
        /// </summary>
        public virtual void VerifyOverwrite(string path, LSEntityWorld other)
        {
            if (EntityManager == null)
            {
                if (other.EntityManager != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-EntityManager", path), "null", "not null");
            }
            else
            {
                if (EntityManager.GetType() != other.EntityManager.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-EntityManager", path), "type:" + EntityManager.GetType(), "type:" + other.EntityManager.GetType());
                }
                else
                {
                    EntityManager.VerifyOverwrite(string.Format("{0}-EntityManager", path), other.EntityManager);
                }
            }
            if (m_GuidMaker == null)
            {
                if (other.m_GuidMaker != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_GuidMaker", path), "null", "not null");
            }
            else
            {
                if (m_GuidMaker.GetType() != other.m_GuidMaker.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_GuidMaker", path), "type:" + m_GuidMaker.GetType(), "type:" + other.m_GuidMaker.GetType());
                }
                else
                {
                    m_GuidMaker.VerifyOverwrite(string.Format("{0}-m_GuidMaker", path), other.m_GuidMaker);
                }
            }
            if (CollisionManager == null)
            {
                if (other.CollisionManager != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-CollisionManager", path), "null", "not null");
            }
            else
            {
                if (CollisionManager.GetType() != other.CollisionManager.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-CollisionManager", path), "type:" + CollisionManager.GetType(), "type:" + other.CollisionManager.GetType());
                }
                else
                {
                    CollisionManager.VerifyOverwrite(string.Format("{0}-CollisionManager", path), other.CollisionManager);
                }
            }
            if (PlayerTeamManager == null)
            {
                if (other.PlayerTeamManager != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-PlayerTeamManager", path), "null", "not null");
            }
            else
            {
                if (PlayerTeamManager.GetType() != other.PlayerTeamManager.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-PlayerTeamManager", path), "type:" + PlayerTeamManager.GetType(), "type:" + other.PlayerTeamManager.GetType());
                }
                else
                {
                    PlayerTeamManager.VerifyOverwrite(string.Format("{0}-PlayerTeamManager", path), other.PlayerTeamManager);
                }
            }

            if (EntityPathManager == null)
            {
                if (other.EntityPathManager != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-EntityPathManager", path), "null", "not null");
            }
            else
            {
                if (EntityPathManager.GetType() != other.EntityPathManager.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-EntityPathManager", path), "type:" + EntityPathManager.GetType(), "type:" + other.EntityPathManager.GetType());
                }
                else
                {
                    EntityPathManager.VerifyOverwrite(string.Format("{0}-EntityPathManager", path), other.EntityPathManager);
                }
            }
            // Scalars are reported with their ToString text, this world's value first and the
            // other world's value second.
            if (m_nSelfUserID != other.m_nSelfUserID)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-m_nSelfUserID", path), m_nSelfUserID.ToString(), other.m_nSelfUserID.ToString());
            }
            if (ChangeTimeScaleTime != other.ChangeTimeScaleTime)
            {
                OverwriteManager.PushErrorOverwrite(string.Format("{0}-ChangeTimeScaleTime", path), ChangeTimeScaleTime.ToString(), other.ChangeTimeScaleTime.ToString());
            }
            if (random == null)
            {
                if (other.random != null)
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-random", path), "null", "not null");
            }
            else
            {
                if (random.GetType() != other.random.GetType())
                {
                    OverwriteManager.PushErrorOverwrite(string.Format("{0}-random", path), "type:" + random.GetType(), "type:" + other.random.GetType());
                }
                else
                {
                    random.VerifyOverwrite(string.Format("{0}-random", path), other.random);
                }
            }
        }
        /// <summary>
        /// Null until StartGame creates PlayerTeamManager.
        /// </summary>
        public LSEntity EntitySelf
        {
            get
            {
                if (PlayerTeamManager != null)
                {
                    return PlayerTeamManager.EntitySelf;
                }
                return null;
            }
        }
        
        public LSRandom GameRandom
        {
            get { return random; }
        }
        
        /// <summary>
        /// This constructor does not set game itself. GetFrameIndex, the Is*World checks,
        /// GetClassFactory, SetCameraTarget and CreatePlayerEntityBySeed all dereference game.
        /// </summary>
        public LSEntityWorld()
        {

        }

        public LSEntityWorld(LSGame game)
        {
            this.game = game;
        }
        /// <summary>
        /// Delegates only to EntityManager, so it needs Init to have run.
        /// </summary>
        public void Clone()
        {
            EntityManager.Clone();
        }

        /// <summary>
        /// Writes this world into buffer starting at offset and advances offset past the data.
        /// RestoreSnapshot must read the same layout from the same offset.
        /// </summary>
        public void CaptureSnapshot(byte[] buffer, ref int offset)
        {
            GFramework.SnapshotUtils.CaptureToBuffer(this, buffer, ref offset);
        }

        public void RestoreSnapshot(byte[] buffer, ref int offset)
        {
            GFramework.SnapshotUtils.RestoreFromBuffer(this, buffer, ref offset);
        }
        
        /// <summary>
        /// Hook for subclasses. Overwrite calls it last, after every base field has been copied.
        /// The camp unite managers stay this world's (IgnoreSnapshot), but their pairs are carried
        /// over, as a player team carries its brother unite's pair.
        /// </summary>
        public virtual void Overwrite_Custom(LSEntityWorld other)
        {
            foreach (var kv in CampUniteSkillManager)
                kv.Value.Overwrite(other.CampUniteSkillManager[kv.Key]);
        }
        
        /// <summary>
        /// Must run before StartGame, which uses m_GuidMaker and MatchFightRecord. It must also run
        /// before UpdateLockstep, whose loop over CampUniteSkillManager has no null check. Each
        /// manager receives this world in its constructor.
        /// </summary>
        public void Init()
        {
            // guid生成器初始化
            m_GuidMaker = new GuidMaker();

            // 创建对象池管理器
            EntityPoolManager = new LSEntityPool(this);

            // 碰撞管理器
            CollisionManager = new LSCollisionManager(this);
            
            // 寻路管理器
            EntityPathManager = new LSEntityPathManager(this);

            // 实体集合
            EntityCollection = new LSEntityCollection(this);

            // 实体查找器
            EntitySeekHelper = new LSEntitySeekHelper(this);

            // 实体管理器
            EntityManager = new LSMainLogicEntityManager(this);
            
            // 打怪战报记录器
            MatchFightRecord = new LSMatchFightRecord(this);
            
            // 变身管理器
            ManagerTransfiguration = new LSTransfigurationManager(this);

            //命令管理器
            CommandManager = new LSCommandManager(this);

            // 纹理特效管理
            twinkleManager = LSClassFactory.Instance.CreateManager<TwinkleManager>();
            // twinkleManager comes from the shared LSClassFactory.Instance, not from
            // GetClassFactory, so every world uses the shared factory for it.
            twinkleManager.Initialize();

            CampUniteSkillManager = new Dictionary<eCampKind, LSUniteSkillManager>();
            // Twelve managers, one for each eCampKind value 0 to 11. Camp stores the same index as
            // an int.
            for (int i = 0; i < 12; i++)
            {
                LSUniteSkillManager manager = new LSUniteSkillManager(this);
                manager.Camp = i;
                CampUniteSkillManager.Add((eCampKind)i, manager);
            }

            SkillTimeLineManager = LSClassFactory.Instance.CreateClass<LSSkillTimeLineManager>(this);
        }

        /// <summary>
        /// The guid is reset first, and PlayerTeamManager is replaced with a new one built from
        /// seed.playerGuid. The seed and the local user id are stored last, so ResetRandom and
        /// CreateAllPlayerHero must be called after this.
        /// </summary>
        public void StartGame(LSBattleSeedData seed, long selfUserID)
        {
            // 重置guid
            m_GuidMaker.ResetGuid();

            PlayerTeamManager = new LSPlayerTeamManager(this, seed.playerGuid);
            PlayerTeamManager.Initialize();


            MatchFightRecord.Initialized();

            this.seed = seed;
            m_nSelfUserID = selfUserID;
        }

        /// <summary>
        /// Keeps every player entity and its Preview entity, removes all other entities, then
        /// reinitializes path finding. For example, two players who each have a preview leave four
        /// entities in the except list.
        /// </summary>
        public void SwitchScene()
        {
            EntityCollection.HideAllMagicHud();
         
          
            List<LSEntity> withOut = EntityCollection.Player;

            // Previews are appended to a copy, so the collection's own Player list and the loop
            // bound over withOut stay unchanged.
            List<LSEntity> ExceptList = new List<LSEntity>(withOut);
            for (int i = 0; i < withOut.Count; i++)
            {
                if (withOut[i].Preview != null)
                    ExceptList.Add(withOut[i].Preview);
            }
            EntityManager.ClearAllEntityExcept(ExceptList);
            EntityPathManager.Initialized();
        }

        /// <summary>
        /// Each call replaces the generator with a new one built from seed.random_seed, so the
        /// sequence starts again from that seed.
        /// </summary>
        public void ResetRandom()
        {
            random = new LSRandom(this, seed.random_seed);
        }
        
        /// <summary>
        /// 获得随机数
        /// </summary>
        /// <param name="random"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public bool GetRandom(out long random, int min = 0, int max = 100, int pid = -1)
        {
            // The value is drawn from Range(min, max, pid).
            // Returns false with a value of 0 when ResetRandom has not run yet.
            if (GameRandom != null)
            {
                random = GameRandom.Range(min, max, pid);
                return true;
            }
            else
            {
                random = 0;
                return false;
            }
        }
        
        /// <summary>
        /// 创建所有玩家实体
        /// </summary>
        public void CreateAllPlayerHero()
        { 
            CreatePlayerBySeed();
        }
        
        /// <summary>
        /// Teams are created before entities because CreatePlayerEntityBySeed looks up each team by
        /// its player guid.
        /// </summary>
        public void CreatePlayerBySeed()
        {
            int MyTeamCamp = 0;
            CreatePlayerTeamBySeed(out MyTeamCamp);
            CreatePlayerEntityBySeed(MyTeamCamp);
        }
        
        /// <summary>
        /// For every player seed, builds a team and copies its level, name and revive state. The
        /// local player's team is passed to SetMyPlayerTeam before AddPlayerTeam. myTeamCamp stays
        /// 0 if no hero carries the local user id.
        /// </summary>
        public void CreatePlayerTeamBySeed(out int myTeamCamp)
        {
            myTeamCamp = 0;
            for (int i = 0; i < seed.listPlayerSeeds.Count; i++)
            {
                LSPlayerSeedData playerSeed = seed.listPlayerSeeds[i];
                List<LSHeroSeedData> playerHeroSeeds = playerSeed.lstHeros;

                LSPlayerTeam playerTeam = new LSPlayerTeam(this, playerSeed.playerGuid, playerSeed.seatIndex);
                playerTeam.nPlayerLevel = playerSeed.nPlayerLevel;      // 玩家等级
                playerTeam.PlayerName = playerSeed.sNickName;           // 玩家名字
                playerTeam.Can_revive_times = playerSeed.MaxReviveTimes;  // 玩家可复活次数
                playerTeam.Cur_revive_times = playerSeed.CurReviveTimes;// 玩家当前复活次数
                playerTeam.Cur_help_revive_times = playerSeed.CurTeamMateReviveTimes;// 玩家当前队友帮忙复活次数
                playerTeam.BGiveUpRevive = playerSeed.GiveUpRevive;    // 玩家是否已放弃复活
                playerTeam.Revive_itemID = playerSeed.ReviveItemId;     // 玩家复活消耗的长钻Id
                playerTeam.SetReviveNeedDiamonds(playerSeed.reviveNeedItemList);// 玩家复活需要的道具数量

                if (playerSeed.playerGuid == m_nSelfUserID)
                {
                    PlayerTeamManager.SetMyPlayerTeam(playerTeam);
                }
                // Checks each hero's own playerGuid, and the break ends only this inner loop. A
                // match in a later player's list therefore overwrites an earlier one. For example,
                // local heroes in camps 1 and then 2 give 2.
                for (int j = 0; j < playerHeroSeeds.Count; j++)
                {
                    if (playerHeroSeeds[j].playerGuid == m_nSelfUserID)
                    {
                        myTeamCamp = playerHeroSeeds[j].camp;
                        break;
                    }
                }

                PlayerTeamManager.AddPlayerTeam(playerTeam);
            }
        }

        /// <summary>
        /// For each player seed, creates hero entities on the existing team and links them as
        /// brothers. It then adds either all of them or only the first to the world. On reconnect
        /// it restores live state from the seed and broadcasts a team reset.
        /// </summary>
        public virtual void CreatePlayerEntityBySeed(int myTeamCamp)
        {
            List<LSEntity> listUsedEntity = new List<LSEntity>();
            for (int i = 0; i < seed.listPlayerSeeds.Count; i++)
            {
                List<LSEntity> playerHeroEntities = new List<LSEntity>();
                LSPlayerSeedData playerSeedData = seed.listPlayerSeeds[i];
                List<LSHeroSeedData> heroSeedDatas = playerSeedData.lstHeros;
                LSPlayerTeam playerTeam = PlayerTeamManager.GetPlayerTeam(playerSeedData.playerGuid);

                //设置出战集气消耗
                playerTeam.TeamAttr.TeamCurCollectEnergy = DataLayer.Instance.miscData.BattleStartingCollectEnergy;
                for (int j = 0; j < heroSeedDatas.Count; j++)
                {
                    // In PVP, a hero with cur_hp_percent <= 0 gets no entity, no brother links and
                    // no team membership.
                    if (seed.type == (int)sCopyType.PVP && heroSeedDatas[j].cur_hp_percent <= 0)
                        continue;
                    bool isSelfPlayer = playerSeedData.playerGuid == m_nSelfUserID;
                    // The last argument is true when the hero's camp equals the local camp found
                    // by CreatePlayerTeamBySeed.
                    LSEntity heroEntity = LSEntityFactory.CreatePlayerEntity(this, heroSeedDatas[j], isSelfPlayer, myTeamCamp == heroSeedDatas[j].camp);
                    // True when prediction is off, or when this world is the predict world. With
                    // prediction on, the main world's heroes are not visual.
                    heroEntity.bVisual = !game.IsOpenPredict() || this == game.Predict_EntityWorld;
                    bool IsPreview = DataLayer.Instance.miscData.EnablePreview;
                    if (heroSeedDatas[j].fashionAvatarID > 0)
                    {
                        heroEntity.Avatar.ChangeFashionAvatar(heroSeedDatas[j].fashionAvatarID);
                    }

                    // 设置关卡词缀Buff
                    if (seed.words != null)
                    {
                        List<int> currCopyWords = seed.words;
                        for (int currIndex = 0; currIndex < currCopyWords.Count; currIndex++)
                        {
                            CopyWordInfo currWordInfo = DataLayer.Instance.copyWordData.GetWordInfo(currCopyWords[currIndex]);
                            // Only words with buffId > 0 add anything. Local and Monster affix
                            // types both put the buff on the hero, and other types add nothing.
                            if (currWordInfo.buffId > 0)
                            {
                                // 本地词缀buff
                                if (currWordInfo.affixType == EnAffixType.Local)
                                {
                                    heroEntity.BuffSystem.AddBuffSelf(currWordInfo.buffId);
                                }


                                // 怪物词缀
                                if (currWordInfo.affixType == EnAffixType.Monster)
                                {
                                    heroEntity.BuffSystem.AddBuffSelf(currWordInfo.buffId);
                                }
                            }
                        }
                    }

                    heroEntity.Attribute.teamAttr = playerTeam.TeamAttr;
                    heroEntity.Attribute.fightScore = playerSeedData.fight_score;
                    heroEntity.Attribute.heroFightScore = heroSeedDatas[j].heroFight;

                    sCopyInfo copyInfo = null;
                    // Looked up again for every hero. Ratio parameters are set only when a copy
                    // info is found for the seed's group and copy.
                    DataLayer.Instance.sceneDirInfo.GetPvmCopyInfo(seed.groupID, seed.copyID, out copyInfo);
                    if (copyInfo != null)
                    {
                        heroEntity.Attribute.InitRatioParam(copyInfo.copyTbl);
                    }

                    // Reconnect data overrides the freshly built hero: hp, rage, energy, swap
                    // cooldown, auto-fight, lost flag, revive state and buffs. The hero is marked
                    // Dead when hp is 0 or below after SetCurHp.
                    if (seed.isReconnect)  //如果是重连数据，覆盖当前血量怒气
                    {
                        heroEntity.Attribute.SetCurHp(heroSeedDatas[j].buddy_cur_life);
                        if (heroEntity.Attribute.GetHp() <= 0)
                            heroEntity.Attribute.DeathORAliveFlag = eDeathORAlive.Dead;
                        heroEntity.Attribute.OverwriteCurRage(heroSeedDatas[j].buddy_cur_rage);
                        heroEntity.Attribute.OverwriteTeamCurEnergy(heroSeedDatas[j].buddy_cur_energy);
                        heroEntity.SwitchBrother.StartSwopCD(heroSeedDatas[j].swop_cd, heroSeedDatas[j].swop_round);
                        heroEntity.PlayerAutoFightComp.AutoFight = heroSeedDatas[j].isAutoFight;
                        heroEntity.CommandLostComp.isLost = heroSeedDatas[j].isLost;

                        heroEntity.Attribute.TeamCurCollectEnergy = heroSeedDatas[j].buddy_collect_energy;
                        heroEntity.Attribute.TeamCurCollectEnergyStage = heroSeedDatas[j].buddy_collect_energy_step;

                        heroEntity.TeamReviveComp.compState = (LSTeamReviveComp.State)playerSeedData.ReviveCompState; 
                        heroEntity.TeamReviveComp.reviveElapseTime = playerSeedData.ReviveRemainTime;
                        for (int iBufIndex = 0; iBufIndex < heroSeedDatas[j].BuddyBuffList.Count; iBufIndex++)
                        {
                            heroEntity.BuffSystem.DoAddBuffOnReconnect(heroSeedDatas[j].BuddyBuffList[iBufIndex]);//添加buff
                        }
                    }
                    
                    playerHeroEntities.Add(heroEntity);
                    playerTeam.AddEntity(heroEntity);
                }

                // Links every ordered pair of distinct heroes. With three heroes this makes six
                // AddBrother calls, and each hero holds the other two keyed by TemplateID.
                for (int j = 0; j < playerHeroEntities.Count; j++)
                {
                    for (int k = 0; k < playerHeroEntities.Count; k++)
                    {
                        if (j != k)
                        {
                            playerHeroEntities[j].SwitchBrother.AddBrother(playerHeroEntities[k].TemplateID, playerHeroEntities[k]);
                        }
                    }
                }

                // 巫女战  一方中的所有队员到场。
                if (seed.type == (int)sCopyType.SoulSpace || seed.type == (int)sCopyType.PVE_TEAM_OFF)
                {
                    // In these two copy types every hero of the player enters the world. In other
                    // types only the first hero enters, as the active one.
                    for (int j = 0; j < playerHeroEntities.Count; j++)
                    {
                        AddEntity(playerHeroEntities[j]);
                    }
                }
                else if (playerHeroEntities.Count > 0)
                {
                    // This branch runs only when at least one hero entity was created. If every hero
                    // was skipped in PVP, no hero is added for that player.
                    AddEntity(playerHeroEntities[0]);
                    // The first hero is marked in use, its preview is added when present, and its
                    // Visual is set inactive right after it is added.
                    playerHeroEntities[0].IsCurEntityInUse = true;
                    if (playerHeroEntities[0].Preview != null)
                    {
                        AddEntity(playerHeroEntities[0].Preview);
                    }
                    playerHeroEntities[0].Visual.SetActive(false);
                    
                    // 检查是否放弃了复活
                    if (playerTeam.BGiveUpRevive)
                    {
                        // Collected only for the reconnect step below.
                        listUsedEntity.Add(playerHeroEntities[0]);
                    }
                }
            }

            // Runs once, after every team has received its entities.
            PlayerTeamManager.SortOutTeamList();

            // Each collected hero whose player gave up reviving runs CheckResetRemoveEntity. Then
            // Cmd_Reset_PlayerTeam goes through ProcessMsg to the collision, command, team and
            // record managers.
            if (seed.isReconnect)
            {
                foreach (var hero in listUsedEntity)
                {
                    hero.TeamReviveComp.CheckResetRemoveEntity();
                }
                ProcessMsg((int)CommandID.Cmd_Reset_PlayerTeam);
            }
        }
        
        public void AddEntity(LSEntity entity)
        {
            // The entity points at this world before the manager registers it.
            entity.SetEntityWorld(this);
            EntityManager.AddEntity(entity);
        }
        
        public LSEntity GetEntity(int templateId)
        {
            return EntityManager.GetEntity(templateId);
        }

        /// <summary>
        /// Cached after the first call. The visual world always uses the shared Instance. Another
        /// world gets a private factory only when game.bShowMainVisual is false at that first call,
        /// and later changes to that flag are not seen.
        /// </summary>
        public LSClassFactory GetClassFactory()
        {
            if (m_ClassFactory == null)
            {
                if (this == game.Visual_EntityWorld)
                {
                    m_ClassFactory = LSClassFactory.Instance;
                }
                else
                {
                    if (game.bShowMainVisual == false)
                        m_ClassFactory = new LSClassFactory();
                    else
                        m_ClassFactory = LSClassFactory.Instance;
                }
            }
            return m_ClassFactory;
        }

        /// <summary>
        /// 伙伴死亡复活后， 将英雄属性重置好
        /// </summary>
        public void Reset()
        {
            // Resets each player entity and then every brother in its SwitchBrother table.
            List<LSEntity> playerEntities = EntityCollection.Player;
            for (int i = 0; i < playerEntities.Count; i++)
            {
                playerEntities[i].Reset();
                Dictionary<int, LSEntity> brothers = playerEntities[i].SwitchBrother.GetBrothers();
                foreach (var pair in brothers)
                {
                    pair.Value.Reset();
                }
            }
        }
        
        /// <summary>
        /// 拾取到法宝
        /// </summary>
        /// <param name="mwItem"></param>
        public void OnPickMagicWeapon(ref BattleCopyItem mwItem)
        {
            // 处理法宝属性
            bool bOnLocalPlayer = false;
            // The item id is matched against the local player's gate item list, and the first
            // match sets the level and every listed attribute. mwItem is passed by ref, so these
            // changes land in the caller's variable.
            List<GateItemInfo> listGateItemInfo = seed.lsLocalPlayerSeedData.listGateItemInfo;
            foreach (var itemInfo in listGateItemInfo)
            {
                if (mwItem.m_nItemID == itemInfo.item_id)
                {
                    bOnLocalPlayer = true;
                    mwItem.level = itemInfo.level;
                    foreach (var attrProp in itemInfo.prop_list)
                    {
                        mwItem.SetAttrDouble((AttrID)attrProp.id, attrProp.value);
                    }
                    break;
                }
            }
            

            // 如果不在本地玩家要十三件中，随机
            if (bOnLocalPlayer == false)
            {
                // When no gate item matches, the level is fixed at 1 and the CD ratio and CD come
                // from the level 1 entry of the item's dev info.
                CopyItemDevInfo copyItemDevInfo = DataLayer.Instance.copyItemDevData.GetDevInfo(mwItem.m_nItemID);
                mwItem.level = 1;
                // 设置比例
                mwItem.SetAttrDouble(AttrID.ATTR_RATIO_CD_RATIO, copyItemDevInfo.lvUpInfoDic[mwItem.level].m_nSpercent);
                // 设置冷却
                mwItem.SetAttrDouble(AttrID.ATTR_CD, copyItemDevInfo.lvUpInfoDic[mwItem.level].m_nSvalue);
            }
        }

        /// <summary>
        /// 开始缩放
        /// </summary>
        /// <param name="speed">缩放倍数 50为1倍可以为非整数比如 75为1.5倍，一个buyff应该只放一个实体buff, 
        /// 减速时间最长为某个敌人buff持续时间后过度到当前角色加速时间(过度不是定值, 包括拉伸效果, 待创新)</param>
        /// <param name="time">持续时间,小于0则持续到下次调用之前</param>
        public void StartTimeScale(SlowDownType slowDownType, int speed, int time = -1, long playerId = 0)
        {
            // Recorded whatever the type. A type other than world or player changes only this
            // countdown and applies no scaling.
            ChangeTimeScaleTime = time;

            if (slowDownType == SlowDownType.TYPE_WORLD)
            {
                // 世界缩放
                EntityManager.StartTimeScale(speed);
            }
            else if (slowDownType == SlowDownType.TYPE_PLAYER)
            {
                // 角色缩放
                EntityManager.StartTimeScale(speed, playerId);
            }
        }
        
        /// <summary>
        /// 重置为1倍速
        /// </summary>
        public void ClearTimeScale()
        {
            // -1 stops the countdown in UpdateLockstep.
            ChangeTimeScaleTime = -1;
            EntityManager.ClearTimeScale();
        }

        /// <summary>
        /// Does nothing while twinkleManager is null, such as before Init.
        /// </summary>
        public void OnVisualUpdate()
        {
            // 更新材质属性
            twinkleManager?.Update();
        }
        
        /// <summary>
        /// Order each frame: commands, entities, teams, transfiguration, camp unite skills, the
        /// time scale countdown, then the fight record. Every step except the camp loop is
        /// null-checked, so Init must have run.
        /// </summary>
        public void UpdateLockstep()
        {
            if (CommandManager != null)
            {
                CommandManager.UpdateLockstep();
            }
            if (EntityManager != null)
            {
                EntityManager.UpdateLockstep();
            }
            if(PlayerTeamManager != null)
            {
                PlayerTeamManager.UpdateLockstep();
            }
            if(ManagerTransfiguration != null)
            {
                ManagerTransfiguration.Update();
            }
           
            foreach (var kv in CampUniteSkillManager)
            {                      
                kv.Value.UpdateLockstep();
            }

            // With time 3: the first two frames count 3 to 2 and 2 to 1, and the third reaches 0
            // and calls ClearTimeScale, which sets -1.
            if (ChangeTimeScaleTime > 0)
            {
                ChangeTimeScaleTime--;
                if (ChangeTimeScaleTime == 0)
                {
                    ClearTimeScale();
                }
            }
            
            // 更新战报信息			
            if (MatchFightRecord != null)
            {
                MatchFightRecord.UpdateLockstep();
            }
        }

        public void SetCameraTarget(object obj, float speed = 0.0f, string desc = "")
        {
            // Speed within ±0.00001 is treated as zero and uses the overload that takes no speed.
            if (game.Visual_EntityWorld == this) //只有visualworld能设置mainvisual，其余的只作预测用
            {
                if (speed >= -0.00001f && speed <= 0.00001f)
                {
                    CameraManager.Instance.SetCameraTarget(obj);
                }
                else
                {
                    CameraManager.Instance.SetCameraTarget(obj, speed);
                }
            }
        }

        #region 命令转发

        /// <summary>
        /// Sends the message to collision, commands, player teams and the fight record, in that
        /// order. None of them is null-checked, so this needs both Init and StartGame.
        /// </summary>
        public void ProcessMsg(int msgId)
        {
            CollisionManager.ProcessMsg(msgId);
            CommandManager.ProcessMsg(msgId);
            PlayerTeamManager.ProcessMsg(msgId);
            MatchFightRecord.ProcessMsg(msgId);
        }

        public void ProcessMsg<T>(int msgId, T arg)
        {
            CollisionManager.ProcessMsg<T>(msgId, arg);
            CommandManager.ProcessMsg<T>(msgId, arg);
            PlayerTeamManager.ProcessMsg<T>(msgId, arg);
            MatchFightRecord.ProcessMsg<T>(msgId, arg);
        }

        public void ProcessMsg<T, U>(int msgId, T arg1, U arg2)
        {
            CollisionManager.ProcessMsg<T, U>(msgId, arg1, arg2);
            CommandManager.ProcessMsg<T, U>(msgId, arg1, arg2);
            PlayerTeamManager.ProcessMsg<T, U>(msgId, arg1, arg2);
            MatchFightRecord.ProcessMsg<T, U>(msgId, arg1, arg2);
        }

        public void ProcessMsg<T, U, V>(int msgId, T arg1, U arg2, V arg3)
        {
            CollisionManager.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3);
            CommandManager.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3);
            PlayerTeamManager.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3);
            MatchFightRecord.ProcessMsg<T, U, V>(msgId, arg1, arg2, arg3);
        }

        public void ProcessMsg<T, U, V, X>(int msgId, T arg1, U arg2, V arg3, X arg4)
        {
            CollisionManager.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4);
            CommandManager.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4);
            PlayerTeamManager.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4);
            MatchFightRecord.ProcessMsg<T, U, V, X>(msgId, arg1, arg2, arg3, arg4);
        }
        #endregion

        public void Finalized()
        {

        }

        public override void Destroy()
        {
            // Entities are cleared before the entity manager itself is destroyed.
            if (EntityManager != null)
            {
                EntityManager.ClearAllEntity();
                EntityManager.Destroy();
                EntityManager = null;
            }

            if (EntityPoolManager != null)
            {
                EntityPoolManager.Destroy();
                EntityPoolManager = null;
            }

            if (EntityPathManager != null)
            {
                EntityPathManager.Destroy();
            }

            if (EntityCollection != null)
            {
                EntityCollection.Destroy();
            }
            
            if (PlayerTeamManager != null)
            {
                // The team manager is Finalized rather than Destroyed.
                PlayerTeamManager.Finalized();
                PlayerTeamManager = null;
            }

            if (ManagerTransfiguration != null)
            {
                ManagerTransfiguration.Destroy();
                ManagerTransfiguration = null;
            }

            if (CollisionManager != null)
            {
                CollisionManager.Destroy();

            }

            if (EntitySeekHelper != null)
            {
                EntitySeekHelper.Destroy();
                EntitySeekHelper = null;
            }
            
            if (CampUniteSkillManager != null)
            {
                // The camp unite managers are only removed from the dictionary; Destroy is not
                // called on them.
                CampUniteSkillManager.Clear();
                CampUniteSkillManager = null;
            }
            
            if (random != null)
            {
                random.Destroy();
                random = null;
            }

            if (MatchFightRecord != null)
            {
                MatchFightRecord.Destroy();
                MatchFightRecord = null;
            }
        }

        public void SetTag(string tag)
        {
            Tag = tag;
        }

        /// <summary>
        /// The predict world reads PredictFrameIndex, and every other world reads CurFrameIndex.
        /// </summary>
        public int GetFrameIndex()
        {
            if (!IsPredictWorld())
            {
                return game.GameModel.CurFrameIndex;
            }
            else
            {
                return game.GameModel.PredictFrameIndex;
            }
        }

        /// <summary>
        /// Reference comparisons: each is true only for the exact instance stored on game.
        /// </summary>
        public bool IsMainWorld() => this == game.Main_EntityWorld;
        public bool IsVisualWorld() => this == game.Visual_EntityWorld;
        public bool IsPredictWorld() => this == game.Predict_EntityWorld;
        
        /// <summary>
        /// For each tracked field: a null in other sets null here. Otherwise the existing instance
        /// is reused, or created when missing, and then overwritten field by field. The scalars are
        /// copied directly, and Overwrite_Custom runs last. Nothing is copied when HasOverwrite
        /// reports this world.
        /// </summary>
        public virtual void Overwrite(LSEntityWorld other)
        {
            if (HasOverwrite(this))
                return;
            if (other.EntityManager == null)
            {
                EntityManager = null;
            }
            else
            {
                if (EntityManager == null)
                    EntityManager = System.Activator.CreateInstance(other.EntityManager.GetType()) as LSEntityManager;
                EntityManager.Overwrite(other.EntityManager);
            }
            if (other.m_GuidMaker == null)
            {
                m_GuidMaker = null;
            }
            else
            {
                if (m_GuidMaker == null)
                    m_GuidMaker = new GuidMaker();
                m_GuidMaker.Overwrite(other.m_GuidMaker);
            }
            if (other.CollisionManager == null)
            {
                CollisionManager = null;
            }
            else
            {
                if (CollisionManager == null)
                    CollisionManager = new LSCollisionManager();
                CollisionManager.Overwrite(other.CollisionManager);
            }
            if (other.PlayerTeamManager == null)
            {
                PlayerTeamManager = null;
            }
            else
            {
                if (PlayerTeamManager == null)
                    PlayerTeamManager = new LSPlayerTeamManager();
                PlayerTeamManager.Overwrite(other.PlayerTeamManager);
            }
            if (other.EntityPathManager == null)
            {
                EntityPathManager = null;
            }
            else
            {
                if (EntityPathManager == null)
                    EntityPathManager = new LSEntityPathManager();
                EntityPathManager.Overwrite(other.EntityPathManager);
            }
            if (other.MatchFightRecord == null)
            {
                MatchFightRecord = null;
            }
            else
            {
                if (MatchFightRecord == null)
                    MatchFightRecord = new LSMatchFightRecord();
                MatchFightRecord.Overwrite(other.MatchFightRecord);
            }
            m_nSelfUserID = other.m_nSelfUserID;
            ChangeTimeScaleTime = other.ChangeTimeScaleTime;
            if (other.random == null)
            {
                random = null;
            }
            else
            {
                if (random == null)
                    random = new LSRandom();
                random.Overwrite(other.random);
            }
            Overwrite_Custom(other);
        }
    }
}
