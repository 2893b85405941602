/*
 * Runs one battle. It creates the managers and a main entity world, and optionally a predicted
 * world. Each frame it runs the main world's lockstep update with its managers, and it routes game
 * messages to the worlds and managers. With prediction on, CheckCommandAndRollback compares this
 * frame's commands and assist states in the two worlds. On a mismatch it overwrites the predicted
 * world from the main world, relinks entity views in AfterOverwrite and replays predicted frames.
 * It also drives scene switches through LSSwitchSceneSynchronizer callbacks, the spectator and
 * self camera, game over, and teardown with its lag record.
 */
using AbstractVisual;
using GameData;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

namespace BattleLogic
{
    public class LSGame : IMsgPipe
    {
        // 初始化静态log
        public static LSLogger GameLogger;

        /// <summary>
        /// 表示这场战斗是否显示主视图
        /// </summary>
        public bool bShowMainVisual = false;

        /// <summary>
        /// Set from the seed's type in StartGame and read by the m_bIs... properties. It stays
        /// unknown_region until then.
        /// </summary>
        public CopyAndSceneType seedType = CopyAndSceneType.unknown_region;

        /// <summary>
        /// The world that UpdateLockstep advances each frame. On rollback, the predicted world is
        /// overwritten from it.
        /// </summary>
        public LSEntityWorld Main_EntityWorld;

        /// <summary>
        /// Null until StartPredict runs, and IsOpenPredict tests exactly this. Visual_EntityWorld
        /// starts as the main world in Init and switches to the predicted world in StartPredict;
        /// StopPredict does not switch it back.
        /// </summary>
        public LSEntityWorld Predict_EntityWorld;
        /// <summary>
        /// 表现要显示的世界
        /// </summary>
        public LSEntityWorld Visual_EntityWorld;
        public LSGameModel GameModel;
        public BattleDataLayer battleDataLayer;
        /// <summary>
        /// Static, so it is shared by every LSGame. StartGame sets it to 0, and Damage_Guid
        /// increments it before returning, so the first id after a start is 1.
        /// </summary>
        static int acc_damage_guid = 0;
        protected GameData.LSBattleSeedData seed;
        public LSNetworkStatus networkStatus;
        private LSGameStatus gameStatus;
        public LSFps fps;
        protected LSLogger debugLogger;
        /// <summary>
        /// Created only for framework type 1 and only when the server allows logging. Every use
        /// checks it for null, and ShutDown closes it and drops it.
        /// </summary>
        FrameSyncLogger lagRecord;
        /// <summary>
        /// Empty until lagRecord is created; UploadLagRecord sends whatever path it holds.
        /// </summary>
        string lagRecordFilePath = "";
        LSCopy copy;
        public LSGameLogicMgr gameLogicMgr;
        public ScenarioManager scenarioManager;
        public DataRecordManager dataRecordManager;
        public LSDataCollection  DataCollection;
        // 战场物品管理
        public LSGroundPickManager GroundPickManager;
        public LSMatchFightJudger MatchFightJudger;
        public LSMatchFightTimer MatchFightTimer;
        public LSGuideManager GuideManager;
        public LSGameScoreManager  ScoreManager;
        public LSWatcherActingManager  WatcherActingManager;
        public LSWatchDataManager WatchDataManager;

        /// <summary>
        /// Created in StartGame. SwitchScene calls Active on it without a null check, so StartGame
        /// must create it before the first switch.
        /// </summary>
        LSSwitchSceneSynchronizer switchSceneSync;
        bool bEnableInputCommand;
        /// <summary>
        /// Set by every SwitchScene call. The countdown callbacks, the sync-finish callback and
        /// CreateAllPlayerHero each act differently for the first switch.
        /// </summary>
        bool m_bFirstSwitch = false;

        /// <summary>
        /// Private guard: once it is not none, SetGameResult, GameOver and SwitchScene all return
        /// at once. gameResult is the public copy and is set only by SetGameResult.
        /// </summary>
        private GameOverResult thisGameResult = GameOverResult.none;
        public GameOverResult gameResult = GameOverResult.none;
        public bool bStartBattle = false;
        public bool isReportLagRecord = false;

        /// <summary>
        /// Three separate input gates; IsCanInputCommand needs all three to be true.
        /// </summary>
        bool m_bEntranceInputState;
        bool m_bScenarioInputState;
        public LSGameDelegate  GameDelegate;

        LSRandom random;

        /// <summary>
        /// True for four seed types, including tsports and both free-fight kinds, so m_bIsTsports
        /// or m_bIsFreeFight being true implies this is true as well.
        /// </summary>
        public bool m_bIsPVP
        {
            get
            {
                return seedType == CopyAndSceneType.pvp
                    || seedType == CopyAndSceneType.tsports
                    || seedType == CopyAndSceneType.free_fight
                    || seedType == CopyAndSceneType.free_fight_2v2;
            }
        }

        public bool m_bIsTsports
        {
            get
            {
                return seedType == CopyAndSceneType.tsports;
            }
        }

        public bool m_bIsFreeFight
        {
            get
            {
                return seedType == CopyAndSceneType.free_fight
                    || seedType == CopyAndSceneType.free_fight_2v2;
            }
        }

        /// <summary>
        /// heroes_war counts as offline PK here and gets the offline-PK delegate in
        /// InitGameDelegate too.
        /// </summary>
        public bool m_bIsOfflinePk
        {
            get
            {
                return seedType == CopyAndSceneType.offlinepk
                    || seedType == CopyAndSceneType.heroes_war;
            }
        }

        public virtual GameWorldType GameWorldType { get { return GameWorldType.Unknown; } }

        public LSLogger DebugLogger { get { return debugLogger; } }

        public LSCopy CurCopy { get { return copy; } }

        /// <summary>
        /// Null before StartGame creates the copy and after Destroy clears it.
        /// </summary>
        public LSScene CurScene { get { if (copy == null) return null; return copy.CurScene; } }

        public bool bFirstSwitch { get { return m_bFirstSwitch; } }

        // 标明是否可以接收玩家的操作指令 
        // 如果玩家在做点击引起的操作交互的时候，设置成false
        public bool IsCanInputCommand
        {
            get
            {
                return EnableInputCommand && EntranceInputState && ScenearioInputState;
            }
        }
        
        // 游戏模式
        public bool EnableInputCommand
        {
            get { return bEnableInputCommand; }
            set
            {
                bEnableInputCommand = value;
            }
        }

        public bool EntranceInputState
        {
            get { return m_bEntranceInputState; }
            set
            {
                m_bEntranceInputState = value;
            }
        }

        public bool ScenearioInputState
        {
            get { return m_bScenarioInputState; }
            set
            {
                m_bScenarioInputState = value;
            }
        }

        public LSRandom GlobalRandom { get { return random; } }
        public GameData.LSBattleSeedData BattleSeedData { get { return seed; } set { seed = value; } }

        /// <summary>
        /// Each read changes state: after a reset, successive reads return 1, 2, 3 and so on.
        /// </summary>
        public static int Damage_Guid
        {
            get
            {
                acc_damage_guid++;
                return acc_damage_guid;
            }
        }

        /// <summary>
        /// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds of the local clock.
        /// </summary>
        public static long CurSysTime
        {
            get
            {
                return System.DateTime.Now.Ticks / 10000;
            }
        }

        public static long savedSkillSysTime = 0;
        public LSDelegateStatic delegateStatic;
        public LSGameInputHelper lsGameInputHelper;
        public LSFramework lsFramework;
        public LSDelegateContainer delegateContainer;

        // 战场预警管理
        public LSWarningEffectManager WarningEffectManager;
        public LSGameEventManager GameEventManager;

        /// <summary>
        /// Created in the constructor, so broadcasts work before Init.
        /// </summary>
        public Messenger GameMessenger;
        public GameLogManager gameLogManager;

        // 保存快照
        private SnapshotExample snapshot_main;
        private SnapshotExample snapshot_predict;

        public PredictUpdateType curUpdateType;

        public LSGame()
        {
            GameModel = new LSGameModel();
            GameMessenger = new Messenger();
            gameResult = GameOverResult.none;


            // PlayerPrefs.GetInt returns 0 for a missing key, so without RollbackMode
            // rollback_type is 0. CheckCommandAndRollback treats 1 as its patch-commands mode and
            // any other value as overwrite-then-replay. Any non-zero PredictVisual turns
            // bShowMainVisual on.
            rollback_type = PlayerPrefs.GetInt("RollbackMode");

            int predictVisual = PlayerPrefs.GetInt("PredictVisual");
            if (predictVisual == 0)
                bShowMainVisual = false;
            else
                bShowMainVisual = true;
        }

        /// <summary>
        /// Creates the managers first and then the main world, which also becomes
        /// Visual_EntityWorld; the predicted world is not made here. Leaves bStartBattle false and
        /// opens all three input gates.
        /// </summary>
        public virtual void Init()
        {
            networkStatus = new LSNetworkStatus(this);
            battleDataLayer = new BattleDataLayer(this);
            delegateStatic = new LSDelegateStatic(this);
            scenarioManager = new ScenarioManager(this);
            scenarioManager.Initialized();
            dataRecordManager = new DataRecordManager(this);
            DataCollection = new LSDataCollection(this);
            // 战场物品管理
            GroundPickManager = new LSGroundPickManager(this);
            MatchFightJudger = new LSMatchFightJudger(this);
            MatchFightTimer = new LSMatchFightTimer(this);
            WatchDataManager = new LSWatchDataManager(this);
            ScoreManager = new LSGameScoreManager(this);
            WatcherActingManager = new LSWatcherActingManager(this);

            Main_EntityWorld = new LSEntityWorld(this);

            Main_EntityWorld.Init();
            Main_EntityWorld.SetTag("[Main]");
            Visual_EntityWorld = Main_EntityWorld;

            WarningEffectManager = LSClassFactory.Instance.CreateClass<LSWarningEffectManager>(this);
            GameEventManager = new LSGameEventManager(this);

            EnableInputCommand = true;
            ScenearioInputState = true;
            EntranceInputState = true;
            
            bStartBattle = false;
        }

        public void StartPredict()
        {
            // The copies an earlier predict world's rollbacks left in the caches are not this
            // world's entities (CreatePredictEntity would take them by BuddyID).
            SnapshotHelper.Clear();
            Predict_EntityWorld = new LSEntityWorld(this);

            Predict_EntityWorld.Init();
            // From here on, Visual_EntityWorld points at the predicted world.
            Visual_EntityWorld = Predict_EntityWorld;
            Predict_EntityWorld.SetTag("[Predict]");
        }

        /// <summary>
        /// Only drops the reference; the world is not finalized and Visual_EntityWorld is left as
        /// it was.
        /// </summary>
        public void StopPredict()
        {
            Predict_EntityWorld = null;
        }

        public bool IsOpenPredict()
        {
            return Predict_EntityWorld != null;
        }

        private Dictionary<int, byte[]> _snapshots = new Dictionary<int, byte[]>();

        /// <summary>
        /// 0-不存在;1-回滚获取结果;2-重预测获取结果
        /// </summary>
        public int rollback_type = 0;

        public void PredictCatch()
        {
        }

        private LSEntityWorld entityWorld = new LSEntityWorld();
        private LSEntity entity_temp = new LSEntity();

        /// <summary>
        /// Incremented by DoRollback_CurFrame, so it counts replays of the current frame;
        /// GetRollBackID returns it.
        /// </summary>
        public int nRollbackIndex = 0;
        private int m_nTestRollbackIdx = 0;

        List <LSEntity> before_entity = new List<LSEntity>();

        int rollback_temp_idx = 0;

        /// <summary>
        /// 回滚检测
        /// </summary>
        public void PredictCheckAndRollback()
        {
        }

        /// <summary>
        /// Overwrites the predicted world from the main world after clearing the overwrite and
        /// entity caches. It logs the elapsed milliseconds and the predicted self entity's BuddyID
        /// and position. Unlike DoRollback_Overwrite, it neither relinks views nor moves
        /// PredictFrameIndex.
        /// </summary>
        public void PredictSnapshot()
        {
            OverwriteManager.OverwriteCaches.Clear();
            OverwriteManager.dictOverwriteCache.Clear();
            SnapshotHelper.entityCaches.Clear();

            System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

            Predict_EntityWorld.Overwrite(Main_EntityWorld);

            stopWatch.Stop();
            System.TimeSpan ts2 = stopWatch.Elapsed;
            LSLog.LogFormat(LSLogTag.Default, "回滚耗时:{0}ms",
                ts2.TotalMilliseconds);

            LSLog.LogFormat(LSLogTag.Default, "BuddyId:{0} Pos:{1}", Predict_EntityWorld.EntitySelf.BuddyID, Predict_EntityWorld.EntitySelf.Transform.Pos);
        }

        public int GetRollBackID()
        {
            return nRollbackIndex;
        }

        /// <summary>
        /// 对比权威指令集合跟预测指令集合
        /// </summary>
        public void CheckCommandAndRollback()
        {
            // 表示没有开启预测指令
            if (!IsOpenPredict())
                return;

            // 表示比赛已经结束了
            if (Main_EntityWorld.MatchFightRecord.allOver)
                return;  

            // 表示权威没有进入预测(所有权威的指令都会下达给预测，所以这个if里是不会进去的)
            if (Main_EntityWorld.GetFrameIndex() > Predict_EntityWorld.GetFrameIndex())
            {
                // With main ahead of prediction, this frame is not checked at all: nothing is
                // compared and no predicted command cache is removed.
                PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("不检测回滚 [Main] frameNo:{0} [predict] frameNo:{1}", Main_EntityWorld.GetFrameIndex(), Predict_EntityWorld.GetFrameIndex()));
                return;
            }

            // 比较客户端的输入指令
            // 先比较指令
            bool result = CompareInputCommand();
                    
            rollback_temp_idx++;

            // 指令不同、存在逻辑指令或战斗信息不同时需要回滚
            if (!(result && !Main_EntityWorld.CommandManager.ExistLogicCommand())
                || CompareAssistState())
            {
                // A rollback is needed when the commands differ, when the main world holds a logic
                // command for the frame even though they match, or when CompareAssistState finds a
                // position mismatch. For example, with matching commands, no logic command and
                // equal positions, the else branch only drops the predicted cache for this frame.
                rollback_temp_idx = 0;

                // 还没有回滚过，重新检测
                if (!lsFramework.bMarkRollback)
                {
                    if (DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
                    {
                        gameLogManager.LogDebug(GameLogModule.lockstep_temp, 
                            string.Format("[{0}] 需要回滚 权威帧:{1} 预测帧:{2}", lsFramework.game_update_idx, Main_EntityWorld.GetFrameIndex(), Predict_EntityWorld.GetFrameIndex()));
                    }

                    // bMarkRollback limits this to one overwrite until the flag is cleared.
                    // RePredictIndex keeps how far prediction had run, because
                    // DoRollback_Overwrite(true) moves PredictFrameIndex back to CurFrameIndex −
                    // 1.
                    lsFramework.RePredictIndex = GameModel.PredictFrameIndex;
                    DoRollback_Overwrite(true);

                    lsFramework.bMarkRollback = true;
                }

                // Mode 1 does not replay here. When the commands differed, it makes the predicted
                // cache for this frame match the main world's: set when main has commands, removed
                // when it has none. The flag stays set. Any other mode clears the flag, replays
                // the current frame and then every frame up to the saved RePredictIndex.
                if (rollback_type == 1)
                {
                    if (!result)
                    {
                        Dictionary<int, List<GameData.Command>> dictCommandCaches = null;
                        if (Main_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
                        {
                            dictCommandCaches = Main_EntityWorld.CommandManager.dictCommandCaches[GameModel.CurFrameIndex];
                        }

                        // 如果当前帧有操作
                        if(dictCommandCaches != null)
                        {
                            if (Predict_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
                            {
                                // Stores the main world's dictionary instance itself, so the two
                                // worlds then hold the same object for this frame.
                                Predict_EntityWorld.CommandManager.dictCommandCaches[GameModel.CurFrameIndex] = dictCommandCaches;
                            }
                            else
                            {
                                Predict_EntityWorld.CommandManager.dictCommandCaches.Add(GameModel.CurFrameIndex, dictCommandCaches);
                            }
                        }
                        else// 当前帧没操作
                        {
                            Predict_EntityWorld.CommandManager.dictCommandCaches.Remove(GameModel.CurFrameIndex);
                        }
                    }
                }
                else
                {
                    lsFramework.bMarkRollback = false;

                    DoRollback_CurFrame();
                    DoRollback_RePredict(lsFramework.RePredictIndex);
                }
            }
            // 指令一致，不需要回滚
            else
            {
                // 清除当前帧指令
                if (Predict_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
                {
                    // The frame matched, so the predicted world's copy of this frame's commands is
                    // no longer needed.
                    Predict_EntityWorld.CommandManager.dictCommandCaches.Remove(GameModel.CurFrameIndex);
                }
            }
        }

        // 执行回滚与重预测
        public void DoRollback(bool immediately)
        {
            if (DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
            {
                gameLogManager.LogDebug(GameLogModule.lockstep_temp,
                    string.Format("[{0}] 执行回滚 权威帧:{1} 预测帧:{2}", lsFramework.game_update_idx, Main_EntityWorld.GetFrameIndex(), Predict_EntityWorld.GetFrameIndex()));
            }

            // Saved before the overwrite resets PredictFrameIndex, so the replay runs back up to
            // where prediction had reached. Example with CurFrameIndex 100, PredictFrameIndex 104
            // and immediately set: the overwrite sets 99, DoRollback_CurFrame replays 100, and
            // DoRollback_RePredict replays 101 to 104. Without immediately, the overwrite sets 100
            // and the replay covers 101 to 104.
            int predictIndex = GameModel.PredictFrameIndex;
            DoRollback_Overwrite(immediately);

            if(immediately)
                DoRollback_CurFrame();

            DoRollback_RePredict(predictIndex);

        }

        /// <summary>
        /// Rebuilds the predicted world from the main one. It clears the caches, records the
        /// predicted entities, overwrites, relinks views and sets PredictFrameIndex back, then
        /// broadcasts PredictCreateEnd. It replays nothing itself; its callers follow it with
        /// DoRollback_CurFrame and DoRollback_RePredict.
        /// </summary>
        public void DoRollback_Overwrite(bool immediately)
        {
            if (Main_EntityWorld != null)
            {
                PredictLogManager.GetInstance().AddData(Main_EntityWorld, "-------执行回滚------");
            }

            // Every overwrite and snapshot cache is cleared first, so entity mapping during this
            // Overwrite starts empty.
            OverwriteManager.dictVerifyCache.Clear();
            OverwriteManager.OverwriteCaches.Clear();
            OverwriteManager.dictOverwriteCache.Clear();
            SnapshotHelper.Clear();

            if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                gameLogManager.LogDebug(GameLogModule.lockstep_rollback,
                    string.Format("*******执行回滚******* 权威帧:{0} 预测帧:{1}", this.GameModel.CurFrameIndex, GameModel.PredictFrameIndex));


            // before_entity keeps every predicted entity object from before the overwrite.
            // AfterOverwrite compares against it to attach views for new objects and detach
            // vanished ones.
            before_entity.Clear();
            foreach (LSEntity entity in Predict_EntityWorld.EntityManager.GetEntityList())
            {
                entity.PredictHandler.Record_Rollback_Before();

                if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                    gameLogManager.LogDebug(GameLogModule.lockstep_rollback,
                        string.Format("Frame:{0} before_entity SeatID:{1} name:{2} BuddyID:{3} obj:{4}",
                        GameModel.CurFrameIndex, entity.SeatIndex, entity.Model.modelName, entity.BuddyID, PrintMainObj(entity.Visual.MainObj as GameObject)));

                before_entity.Add(entity);
            }

            // After this the predicted world's entities may be the same objects as before or new
            // ones, which AfterOverwrite sorts out next.
            Predict_EntityWorld.Overwrite(Main_EntityWorld);
            
            // 关联新克隆体
            AfterOverwrite();

            if (DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
            {
                gameLogManager.LogDebug(GameLogModule.lockstep_rollback,
                    OverwriteManager.GetVerifyResult(GameModel.CurFrameIndex));
            }

            // With immediately, it steps one frame further back, to CurFrameIndex − 1, so
            // DoRollback_CurFrame can replay the current main frame. Otherwise the predicted world
            // counts as already being at CurFrameIndex.
            if (immediately)
                GameModel.PredictFrameIndex = GameModel.CurFrameIndex - 1;
            else
                GameModel.PredictFrameIndex = GameModel.CurFrameIndex;

            if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                gameLogManager.LogDebug(GameLogModule.lockstep_rollback,
                    string.Format("*******回滚完成******* 权威帧:{0} 预测帧:{1}\r\n", this.GameModel.CurFrameIndex, GameModel.PredictFrameIndex));

            // Listeners learn of the rebuilt predicted world. The self camera is retargeted only
            // once bStartBattle is set.
            GameMessenger.Broadcast(DgMsgID.PredictCreateEnd, Predict_EntityWorld);

            if (bStartBattle)
                CheckSelfCamera(Visual_EntityWorld);
        }


        /// <summary>
        /// Takes the main world's commands for CurFrameIndex, or null when there are none. Any
        /// predicted cache for frame PredictFrameIndex + 1 is removed, and the commands are
        /// replayed as that frame with the PUT_Rollback type.
        /// </summary>
        public void DoRollback_CurFrame()
        {
            // 获取当前帧指令
            Dictionary<int, List<GameData.Command>> dictCommands = null;
            if (Main_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
            {
                dictCommands = Main_EntityWorld.CommandManager.dictCommandCaches[GameModel.CurFrameIndex];
            }

            // 重输入当前帧指令，表现保存指令
            nRollbackIndex++;

            int predictIndex = GameModel.PredictFrameIndex + 1;
            if (Predict_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(predictIndex))
            {
                Predict_EntityWorld.CommandManager.dictCommandCaches.Remove(predictIndex);
            }

            PredictReInputCommand(dictCommands, PredictUpdateType.PUT_Rollback);
        }

        /// <summary>
        /// When the replay is done, PredictFrameIndex equals predictIndex.
        /// </summary>
        public void DoRollback_RePredict(int predictIndex)
        {
            // 重预测
            int last_frame_index = GameModel.PredictFrameIndex + 1;

            // 表示预测帧>验证过的帧索引
            // 说明重预测的时候没有修改
            if (predictIndex > GameModel.PredictFrameIndex)
            {
                if (DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
                {
                    gameLogManager.LogDebug(GameLogModule.lockstep_temp,
                        string.Format("[{0}] 回滚重预测帧数:{1} 从{2}帧-{3}帧", lsFramework.game_update_idx, (predictIndex - last_frame_index + 1), last_frame_index, predictIndex));
                }
                
                // Replays each frame from PredictFrameIndex + 1 up to predictIndex, using the
                // commands the predicted world had cached for it, and removes each from the cache
                // first. A frame with no cache still advances with null commands. When
                // predictIndex is not ahead of PredictFrameIndex, nothing is replayed.
                for (int frame = last_frame_index; frame <= predictIndex; frame++)
                {
                    Dictionary<int, List<GameData.Command>> dictCommands;
                    if (Predict_EntityWorld.CommandManager.dictCommandCaches.TryGetValue(frame, out dictCommands))
                    {
                        Predict_EntityWorld.CommandManager.dictCommandCaches.Remove(frame);
                    }

                    // 重输入帧指令，表现丢弃指令
                    PredictReInputCommand(dictCommands, PredictUpdateType.PUT_Rollback_Predict);
                }
            }
        }

        /// <summary>
        /// Always reports a match.
        /// </summary>
        public bool CompareLogicCommand()
        {
            return true;
        }

        /// <summary>
        /// 比较权威玩家跟预测玩家的输入指令
        /// </summary>
        /// <returns></returns>
        public bool CompareInputCommand()
        {
            // Compares the current main frame's commands with the predicted world's, seat by seat,
            // for every player team in the main world. Any mismatch logs both sets and returns
            // false. Seats that appear only in the predicted dictionary are not examined.
            Dictionary<int, List<GameData.Command>> dictMainCommand = null;
            if (Main_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
            {
                dictMainCommand = Main_EntityWorld.CommandManager.dictCommandCaches[GameModel.CurFrameIndex];
            }

            Dictionary<int, List<GameData.Command>> dictPredictCommand = null;
            if (Predict_EntityWorld.CommandManager.dictCommandCaches.ContainsKey(GameModel.CurFrameIndex))
            {
                dictPredictCommand = Predict_EntityWorld.CommandManager.dictCommandCaches[GameModel.CurFrameIndex];
            }

            if(PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(Main_EntityWorld, "******指令检测********");
                if (dictMainCommand != null)
                {
                    foreach (var @group in dictMainCommand)
                    {
                        var seatIndex = @group.Key;
                        var list = @group.Value;
                    
                        foreach (var entity in list)
                        {
                            PredictLogManager.GetInstance().AddData(Main_EntityWorld, 
                                string.Format("[main] seatIndex:{0} type:{1} input:{2} moveAngle:{3} ExecuteFrameIndex:{4}", 
                                    seatIndex, entity.type, entity.input, entity.moveAngle, entity.ExecuteFrameIndex));
                        }
                    }
                }

                if (dictPredictCommand != null)
                {
                    foreach (var @group in dictPredictCommand)
                    {
                        var seatIndex = @group.Key;
                        var list = @group.Value;
                    
                        foreach (var entity in list)
                        {
                            PredictLogManager.GetInstance().AddData(Main_EntityWorld, 
                                string.Format("[predict] seatIndex:{0} type:{1} input:{2} moveAngle:{3} ExecuteFrameIndex:{4}", 
                                    seatIndex, entity.type, entity.input, entity.moveAngle, entity.ExecuteFrameIndex));
                        }
                    }
                }
                PredictLogManager.GetInstance().AddData(Main_EntityWorld, "**********************");
            }

            // 说明没有任何人操作
            if (dictMainCommand == null && dictPredictCommand == null)
            {
                return true;
            }

            // Predicted commands with none in main count as a mismatch. The opposite case goes on
            // to the per-seat check, where a seat with main commands and no predicted ones fails.
            if (dictMainCommand == null)
            {
                PrintInputCommand(dictMainCommand, dictPredictCommand, "权威无操作, 预测有操作");
                return false;
            }
            
            // 以下：权威有指令
            List<LSPlayerTeam> lstPlayerTeam = Main_EntityWorld.PlayerTeamManager.AllPLayerTeamList.Values.ToList();
            for (int i = 0; i < lstPlayerTeam.Count; i++)
            {
                int seatIndex = lstPlayerTeam[i].SeatIndex;
                List<GameData.Command> mainCommand = null;
                dictMainCommand.TryGetValue(seatIndex, out mainCommand);

                List<GameData.Command> predictCommand = null;
                if (dictPredictCommand != null)
                    dictPredictCommand.TryGetValue(seatIndex, out predictCommand);

                // Reference equality: the seat is skipped when both lists are null or are the very
                // same list object, as after mode 1 has shared main's dictionary.
                if (mainCommand == predictCommand)          // 一样的操作就跳过, 包括都为空的情况
                    continue;
                
                // 不一样的操作
                if (mainCommand == null || predictCommand == null)
                {
                    PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("一个为空一个不为空"));
                    PrintInputCommand(dictMainCommand, dictPredictCommand, "一个为空一个不为空");
                    return false;
                }

                // 数量不一样
                if (mainCommand.Count != predictCommand.Count)
                {
                    PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("操作指令数量不一样"));
                    PrintInputCommand(dictMainCommand, dictPredictCommand, "操作指令数量不一样");
                    return false;
                }

                // 以下命令数量相同
                for (int j = 0; j < mainCommand.Count; j++)
                {
                    // Each main command only needs some predicted command it IsSame with. With
                    // equal counts, [A, A] against [A, B] passes, because B is never searched for.
                    GameData.Command a = mainCommand[j];
                    bool bFind = false;
                    for (int k = 0; k < predictCommand.Count; k++)
                    {
                        if (a.IsSame(predictCommand[k]))
                        {
                            PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("操作一样"));
                            bFind = true;
                        }
                    }

                    if (!bFind)
                    {
                        PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("操作不一样"));
                        PrintInputCommand(dictMainCommand, dictPredictCommand, "操作不一样");
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes only when a debug logger exists and the temp debug log flag is on.
        /// </summary>
        public void PrintInputCommand(Dictionary<int, List<GameData.Command>> dictMainCommand, Dictionary<int, List<GameData.Command>> dictPredictCommand, string desc)
        {
            if (DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
            {
                gameLogManager.LogDebug(GameLogModule.lockstep_temp,
                    string.Format("[{0}]******指令检测({3})******** 权威帧:{1} 预测帧:{2}", lsFramework.game_update_idx, Main_EntityWorld.GetFrameIndex(), Predict_EntityWorld.GetFrameIndex(), desc));
                if (dictMainCommand != null)
                {
                    foreach (var @group in dictMainCommand)
                    {
                        var seatIndex = @group.Key;
                        var list = @group.Value;

                        foreach (var entity in list)
                        {
                            gameLogManager.LogDebug(GameLogModule.lockstep_temp, 
                                string.Format("[main] seatIndex:{0} type:{1} input:{2} moveAngle:{3} ExecuteFrameIndex:{4}",
                                    seatIndex, entity.type, entity.input, entity.moveAngle, entity.ExecuteFrameIndex));
                        }
                    }
                }

                if (dictPredictCommand != null)
                {
                    foreach (var @group in dictPredictCommand)
                    {
                        var seatIndex = @group.Key;
                        var list = @group.Value;

                        foreach (var entity in list)
                        {
                            gameLogManager.LogDebug(GameLogModule.lockstep_temp, 
                                string.Format("[predict] seatIndex:{0} type:{1} input:{2} moveAngle:{3} ExecuteFrameIndex:{4}", 
                                    seatIndex, entity.type, entity.input, entity.moveAngle, entity.ExecuteFrameIndex));
                        }
                    }
                }
                gameLogManager.LogDebug(GameLogModule.lockstep_temp, 
                    string.Format("[{0}] **********************", lsFramework.game_update_idx, Main_EntityWorld.GetFrameIndex(), Predict_EntityWorld.GetFrameIndex()));
            }
        }


        public void PredictReInputCommand(Dictionary<int, List<GameData.Command>> dictCommands, PredictUpdateType updateType)
        {
            // Advances PredictFrameIndex first, feeds each seat's commands into the predicted
            // world and runs one predicted lockstep update with the given type. It then bumps the
            // framework counter that matches the type. The replay loops rely on this increment to
            // step from frame to frame.
            GameModel.PredictFrameIndex++;
    
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(Predict_EntityWorld, string.Format("==========[Main:{0}][{1}]=========", GameModel.CurFrameIndex, updateType.ToString()));
            }
            if (dictCommands != null)
            {
                foreach (var @group in dictCommands)
                {
                    var seatIndex = @group.Key;
                    var list = @group.Value;
    
                    foreach (var cmd in list)
                    {
                        if(Predict_EntityWorld != null)
                        {
                            PredictLogManager.GetInstance().AddData(Predict_EntityWorld, 
                                string.Format("[PredictReInputCommand] SeatIndex:{0} type:{1} input:{2}  moveAngle: {3} ExecuteFrameIndex:{4}", 
                                seatIndex, cmd.type, cmd.input, cmd.moveAngle, cmd.ExecuteFrameIndex));
                        }
    
                        Predict_EntityWorld.CommandManager.InputCommand(cmd, seatIndex);
                    }
                }
            }
            UpdateLockstep_Predict(updateType);
    
            if (updateType == PredictUpdateType.PUT_Rollback)
                lsFramework.predict_rollback_update++;
            else if (updateType == PredictUpdateType.PUT_Rollback_Predict)
                lsFramework.predict_rollpredict++;
        }

        /// <summary>
        /// 解绑旧的克隆体，关联新克隆体
        /// </summary>
        public void AfterOverwrite()
        {
            if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
            {
                foreach (LSEntity entity in before_entity)
                {
                    gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} 2 - before_entity SeatID:{1} name:{2} BuddyID:{3} obj:{4} ID:{5}",
                        GameModel.CurFrameIndex, entity.SeatIndex, entity.Model.modelName, entity.BuddyID, PrintMainObj(entity.Visual.MainObj as GameObject),
                        entity.Visual.MainObj != null ? (entity.Visual.MainObj as GameObject).GetInstanceID() : 0));
                }

                foreach (LSEntity entity in Main_EntityWorld.EntityManager.GetEntityList())
                {
                    gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} 2 - main_entity SeatID:{1} name:{2} BuddyID:{3} ID:{4}",
                        GameModel.CurFrameIndex, entity.SeatIndex, entity.Model.modelName, entity.BuddyID,
                        entity.Visual.MainObj != null ? (entity.Visual.MainObj as GameObject).GetInstanceID() : 0));
                }
            }

            // For each predicted entity after the overwrite: if the same object is in
            // before_entity, it is removed from there and keeps its view; if not, it is new and
            // AttachToWorld gives it one. Whatever is left in before_entity afterwards is no
            // longer in the world, and it is detached below.
            List<LSEntity> trgset = Predict_EntityWorld.EntityManager.GetEntityList();
            for (int i = 0; i < trgset.Count; i++)
            {
                if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                    gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} after_entity SeatID:{1} name:{2} BuddyID:{3} obj:{4} ID:{5}",
                        GameModel.CurFrameIndex, trgset[i].SeatIndex, trgset[i].Model.modelName, trgset[i].BuddyID, PrintMainObj(trgset[i].Visual.MainObj as GameObject),
                        trgset[i].Visual.MainObj != null ? (trgset[i].Visual.MainObj as GameObject).GetInstanceID() : 0));

                bool find = false;
                // The first test below only logs when an entity with the same positive BuddyID, or
                // the same TemplateID for a negative BuddyID, is a different object. The match
                // itself is by object identity alone.
                for (int j = 0; j < before_entity.Count; j++)
                {
                    // 比较克隆体和原始体是不是一样
                    if ((before_entity[j] == null
                         || (trgset[i].BuddyID > 0 && trgset[i].BuddyID == before_entity[j].BuddyID)
                         || (trgset[i].BuddyID < 0 && trgset[i].TemplateID == before_entity[j].TemplateID))
                        && trgset[i] != before_entity[j])
                    {
                        if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                            gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} 对象不一致", GameModel.CurFrameIndex));
                    }

                    if (trgset[i] == before_entity[j])
                    {
                        if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                            gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} before_entity.Remove SeatID:{1} name:{2} BuddyID:{3} obj:{4} ID:{5}",
                                GameModel.CurFrameIndex, before_entity[j].SeatIndex, before_entity[j].Model.modelName, before_entity[j].BuddyID, PrintMainObj(before_entity[j].Visual.MainObj as GameObject),
                                before_entity[j].Visual.MainObj != null ? (before_entity[j].Visual.MainObj as GameObject).GetInstanceID() : 0));

                        before_entity.Remove(before_entity[j]);

                        find = true;
                        break;
                    }
                }

                if (!find)
                {
                    if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                        gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} AttachToWorld SeatID:{1} name:{2}  BuddyID:{3} obj:{4} ID:{5}",
                            GameModel.CurFrameIndex, trgset[i].SeatIndex, trgset[i].Model.modelName, trgset[i].BuddyID, PrintMainObj(trgset[i].Visual.MainObj as GameObject),
                            trgset[i].Visual.MainObj != null ? (trgset[i].Visual.MainObj as GameObject).GetInstanceID() : 0));
                    // before_entity中没有,需要创建视图 
                    trgset[i].AttachToWorld();
                }

            }

            // before_entity中还有，说明trgset中已经不存在了,移除
            foreach (LSEntity entity in before_entity)
            {
                if (DebugLogger != null && LSLogger.ENABLE_ROLLBACK_LOG)
                    gameLogManager.LogDebug(GameLogModule.lockstep_rollback, string.Format("Frame:{0} DetachFromWorld SeatID:{1} name:{2} BuddyID:{3} ID:{4}",
                        GameModel.CurFrameIndex, entity.SeatIndex, entity.Model.modelName, entity.BuddyID,
                        entity.Visual.MainObj != null ? (entity.Visual.MainObj as GameObject).GetInstanceID() : 0));

                entity.DetachFromWorld();
            }

            // Every predicted entity, new or kept, then refreshes its scale and its final
            // animation speed.
            foreach (LSEntity entity in Predict_EntityWorld.EntityManager.GetEntityList())
            {
                if (entity.Transform != null)
                {
                    entity.Transform.RefreshEntityScale();
                }
                if (entity.Model != null)
                {
                    entity.Model.RefreshFinalAnimSpeed();
                }
            }
        }

        /// <summary>
        /// 比较权威跟预测玩家的辅助战斗状态
        /// </summary>
        /// <returns></returns>
        public bool CompareAssistState()
        {
            // Returns true, which means roll back, at the first seed player whose recorded
            // predicted position for this frame differs from the position of that seat's current
            // entity in the main world. With nothing recorded for the frame it returns false, and
            // seats without a record are skipped.
            Dictionary<int, AssistState> dictAssistStates = null;
            if (Predict_EntityWorld.CommandManager.dictAssistCaches.ContainsKey(GameModel.CurFrameIndex))
            {
                dictAssistStates = Predict_EntityWorld.CommandManager.dictAssistCaches[GameModel.CurFrameIndex];
            }

            // 表示预测没有收集过这一帧的数据
            if (dictAssistStates == null || dictAssistStates.Count == 0)
            {
                return false;
            }

            List<GameData.LSPlayerSeedData> players = BattleSeedData.listPlayerSeeds;
            for (int i = 0; i < players.Count; i++)
            {
                GameData.LSPlayerSeedData player = players[i];
                int seatIndex = player.seatIndex;
                AssistState assistState;
                // 登录战斗的玩家中是否存在
                if (dictAssistStates.TryGetValue(seatIndex, out assistState))
                {
                    LSEntity entity = Main_EntityWorld.PlayerTeamManager.GetTeamBySeatIndex(seatIndex).CurEntity;

                    if (assistState.Pos != entity.Transform.Pos)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public string PrintMainObj(GameObject obj)
        {
            if (obj == null)
                return "NULL";

            return obj.name;
        }

        public void RollbackToFrame(int targetFrame)
        {
            int curFrameIndex = GameModel.PredictFrameIndex;

            // Clears the same caches as PredictSnapshot before overwriting the predicted world
            // from the main one; views and PredictFrameIndex are left alone.
            OverwriteManager.OverwriteCaches.Clear();
            OverwriteManager.dictOverwriteCache.Clear();
            SnapshotHelper.entityCaches.Clear();
            Predict_EntityWorld.Overwrite(Main_EntityWorld);
        }

        public void PredictChange()
        {
        }

        /// <summary>
        /// True during the updates that a rollback replays. curUpdateType keeps the last type
        /// passed to UpdateLockstep_Predict, so the value holds until the next predicted update.
        /// </summary>
        public bool IsInRollbackRange()
        {
            return curUpdateType == PredictUpdateType.PUT_Rollback || curUpdateType == PredictUpdateType.PUT_Rollback_Predict;
        }

        /// <summary>
        /// Called first in StartGame, before the copy exists; it needs the managers that Init
        /// created.
        /// </summary>
        public virtual void Initialized()
        {
            MatchFightJudger.Initialized();
            MatchFightTimer.Initialized();
            ScoreManager.Initialized();

            WarningEffectManager.Initialized();
        }


        #region 新增
        public void initData()
        {
            // Reads the seed field set through BattleSeedData, not StartGame's parameter of the
            // same name. InitBattleList, SwitchScene and the scene callbacks read that field too,
            // so it must be set before StartGame.
            GameModel.matchType = (MatchType)GameData.DataLayer.Instance.matchModuleData.GetTypeByMatchId(seed.matchmaking_id);
            GameModel.nPvmChallengeType = seed.challenge_type;

            // 是否完成过副本
            if (seed.lsLocalPlayerSeedData != null)
            {
                // is_pass_copy above 0 counts as finished; without local player data, bCopyFinish
                // keeps its earlier value.
                GameModel.bCopyFinish = seed.lsLocalPlayerSeedData.is_pass_copy > 0;
            }
        }
        #endregion

        /// <summary>
        /// Finalizes the worlds and destroys each manager that exists, skipping nulls. It sets no
        /// field to null; Destroy does that for the worlds afterwards.
        /// </summary>
        public virtual void Finalized()
        {
            if(Main_EntityWorld != null)
            Main_EntityWorld.Finalized();
            if (Predict_EntityWorld != null)
            {
                Predict_EntityWorld.Finalized();
            }

            if (WarningEffectManager != null)
            {
                WarningEffectManager.Destroy();
            }
            if (MatchFightJudger != null)
            {
                MatchFightJudger.Destroy();
            }
            if (MatchFightTimer != null)
            {
                MatchFightTimer.Destroy();
            }
            if (ScoreManager != null)
            {
                ScoreManager.Destroy();
            }
            if (WatcherActingManager != null)
            {
                WatcherActingManager.Destroy();
            }
        }

        public LSGameDelegate InitGameDelegate(CopyAndSceneType type)
        {
            // Picks the delegate by scene type. The listed challenge kinds share one, the team
            // kinds share one, offlinepk shares with heroes_war, and kof shares with prelim.
            // unknown_region keeps whatever GameDelegate held before, which is null on a new game.
            // Any type not listed gets the PvM delegate.
            switch (type)
            {
                case CopyAndSceneType.pvm:
                    GameDelegate = new LSDelegate_Pvm();
                    break;
                case CopyAndSceneType.practice:
                    GameDelegate = new LSDelegate_Practice();
                    break;
                case CopyAndSceneType.stand_alone:
                    GameDelegate = new LSDelegate_StandAlone();
                    break;
                case CopyAndSceneType.challenge_gold:
                case CopyAndSceneType.challenge_exp:
                case CopyAndSceneType.challenge_runninghero:
                case CopyAndSceneType.challenge_stone:
                case CopyAndSceneType.challenge_contest:
                case CopyAndSceneType.challenge_wudou:
                case CopyAndSceneType.challenge_tower:
                case CopyAndSceneType.fiveTrial:
                case CopyAndSceneType.guildChallenge:
                case CopyAndSceneType.challenge_gold_protectMonk:
                case CopyAndSceneType.abyss:
                    GameDelegate = new LSDelegate_Challenge();
                    break;
                case CopyAndSceneType.boss_war:
                    GameDelegate = new LSDelegate_BossWar();
                    break;
                case CopyAndSceneType.newbie:
                    GameDelegate = new LSDelegate_NewBie();
                    break;
                case CopyAndSceneType.pvr:
                    GameDelegate = new LSDelegate_Pvr();
                    break;
                case CopyAndSceneType.tsports:
                    GameDelegate = new LSDelegate_TSports();
                    break;
                case CopyAndSceneType.free_fight:
                    GameDelegate = new LSDelegate_FreeFight();
                    break;
				case CopyAndSceneType.free_fight_2v2:
                    GameDelegate = new LSDelegate_FreeFight_2v2();
                    break;
                case CopyAndSceneType.pvp:
                    GameDelegate = new LSDelegate_Pvp();
                    break;
                case CopyAndSceneType.moba:
                    GameDelegate = new LSDelegate_Moba();
                    break;
                case CopyAndSceneType.team_normal:
                case CopyAndSceneType.team_elimit:
                case CopyAndSceneType.team_nightmare:
                case CopyAndSceneType.team_guild:
                case CopyAndSceneType.team_mythic:
                case CopyAndSceneType.team_mythic_elimit:
                    {
                        // 组队副本玩法兼容
                        GameDelegate = new LSDelegate_Team();
                    }
                    break;
                case CopyAndSceneType.offlinepk:
                case CopyAndSceneType.heroes_war:
                    GameDelegate = new LSDelegate_OfflinePk();
                    break;
                case CopyAndSceneType.kof:
                case CopyAndSceneType.prelim:
                    GameDelegate = new LSDelegate_Kof();
                    break;
                case CopyAndSceneType.promotion:
                    GameDelegate = new LSDelegate_Promotion();
                    break;
                case CopyAndSceneType.unknown_region:
                    break;
                default:
                    GameDelegate = new LSDelegate_Pvm();
                    break;
            }
            return GameDelegate;
        }

        public virtual void StartGame(GameData.LSBattleSeedData seed, long selfUserID)
        {
            // The order of steps matters. Managers initialise, seed data and the watch list are
            // read, the frame index comes from the seed, and then the copy and the worlds start.
            // After that the scene synchronizer and logic manager are built, logging is set up by
            // framework type, and the first scene switch runs last. SwitchScene uses
            // switchSceneSync and GameDelegate, so both must exist by then.
            Initialized();
            initData();
            InitBattleList();

            thisGameResult = GameOverResult.none;

            EnableInputCommand = true;

            EntranceInputState = true;
            ScenearioInputState = true;

            // frameNo is cast to int. Framework type 1 also starts prediction at this same frame.
            GameModel.CurFrameIndex = (int)seed.frameNo;

            if (GameModel.CurFrameworkType == 1)
                GameModel.PredictFrameIndex = GameModel.CurFrameIndex;

            acc_damage_guid = 0;

            // 重置网络标志
            RpcNet.Instance.PingTimeOut = false;

            // seedType is set after Initialized and initData, so the m_bIs... properties reflect
            // this seed only from here on.
            seedType = (CopyAndSceneType)seed.type;

            GameModel.GrounpID = seed.groupID;
            GameModel.CopyID = seed.copyID;


            LoadCopyConfig(GameModel.CopyID);
            GameMessenger.Broadcast(DgMsgID.Game_Copy_Opend, GameModel.GrounpID, GameModel.CopyID);

            copy = new LSCopy(this, seed.groupID, seed.copyID, seed.levelID, seed.type);

            battleDataLayer.mCopyItemDynaData.InitCopyItemData(seed.listPlayerSeeds);

            MatchFightJudger.CreateJudger((CopyAndSceneType)seed.type);
            MatchFightTimer.Init(seed);

            if (Main_EntityWorld != null)
            {
                Main_EntityWorld.StartGame(seed, selfUserID);
            }
            if (Predict_EntityWorld != null)
            {
                Predict_EntityWorld.StartGame(seed, selfUserID);
            }

            // The synchronizer calls back here: countdown, countdown finished and finish go to the
            // three private handlers below.
            switchSceneSync = new LSSwitchSceneSynchronizer(this, seed.listPlayerSeeds, seed.selfSeatid);
            switchSceneSync.OnCountdown = OnSceneSwitchCountdown;
            switchSceneSync.OnCountdownFinished = OnSceneSwitchCountdownFinished;
            switchSceneSync.OnFinish = OnSceneSwithSyncFinish;

            gameLogicMgr = new LSGameLogicMgr(this);
            gameLogicMgr.Init(seed);


            // The logger is made only after the worlds have started, and GameLogger is a static
            // alias that points at it.
            debugLogger = new LSLogger(this);
            GameLogger = debugLogger;


            PredictLogManager.GetInstance().game = this;
    

            // Type 1 sets up network status, game status, fps and the full set of log files, plus
            // the predict comparison logs when prediction is on. Types 2 and 4 create a smaller
            // set whose names carry _video, and other types create none.
            if (GameModel.CurFrameworkType == 1)
            {
                networkStatus.SetSeatID(seed.selfSeatid);
                gameStatus = new LSGameStatus(this);
                gameStatus.Active(seed.selfSeatid);

                fps = new LSFps(this);
                    
                // 开启debug模式
                int lsdebuglog = GameHotMiscManager.Instance().GetHotMiscIntValue(GameHotMiscType.HMT_PRINT_DEBUG_LOG);
                // Debug is turned on only when the hot setting is exactly 1.
                Config.ENABLE_DEBUG = lsdebuglog == 1;

                // 是否开启ping日志
                int pinglog = GameHotMiscManager.Instance().GetHotMiscIntValue(GameHotMiscType.HMT_Log_ping);

                gameLogManager.CreateLogFile(GameLogModule.lockstep, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_main, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_main_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_predict, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_predict_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_rollback, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_rollback_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_predict_visual, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_predict_visual_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_temp, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_temp_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_key_data, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logkeydata_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_md5, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logframe_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.csframe, string.Format("{0}/lockstep_outsetplog/{1}/{2}/csframe_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lagRecord, string.Format("{0}/lockstep_gamestatus_log/{1}/{2}/loglagrecord_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));

                if (lsFramework.game.IsOpenPredict())
                {
                    // 数据对比
                    gameLogManager.CreateLogFile(GameLogModule.main_state, string.Format("{0}/predict_log/{1}/{2}/main_state_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                    gameLogManager.CreateLogFile(GameLogModule.predict_state, string.Format("{0}/predict_log/{1}/{2}/predict_state_{2}_{1}_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                }

                // The lag record (start, lags, game over, leave) is written where the server allows
                // logging, beside the game-status log above.
                if (GameLogManager.canLogBySever)
                    lagRecord = new FrameSyncLogger(string.Format("{0}/lockstep_gamestatus_log/{1}/{2}/", LoggerConfig.FileBasePath, selfUserID, seed.roomID),
                        string.Format("lagrecord_{0}_{1}_{2}.log", seed.roomID, selfUserID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")), true);

                if (lagRecord != null)
                {
                    lagRecordFilePath = lagRecord.FilePath;
                    lagRecord.LogFormat("[start game] roomid=" + seed.roomID + ", userid=" + seed.playerGuid + ", copyid=" +
                                  seed.copyID + ", sceneid=" + seed.firstSceneID + ", deviceModel=" + Config.deviceModel +
                                  ", deviceName=" + Config.deviceName + ", deviceType=" + Config.deviceType + ", processorFrequency=" + Config.processorFrequency);
                }
            }
            else if (GameModel.CurFrameworkType == 2)
            {
                gameLogManager.CreateLogFile(GameLogModule.lockstep, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_main, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_main_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_key_data, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logkeydata_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_md5, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logframe_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.csframe, string.Format("{0}/lockstep_outsetplog/{1}/{2}/csframe_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lagRecord, string.Format("{0}/lockstep_gamestatus_log/{1}/{2}/loglagrecord_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
            }
            
            else if (GameModel.CurFrameworkType == 4)
            {
                gameLogManager.CreateLogFile(GameLogModule.lockstep, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lockstep_main, string.Format("{0}/lockstep_outsetplog/{1}/{2}/loglockstep_main_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_key_data, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logkeydata_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.frame_md5, string.Format("{0}/lockstep_outsetplog/{1}/{2}/logframe_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.csframe, string.Format("{0}/lockstep_outsetplog/{1}/{2}/csframe_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
                gameLogManager.CreateLogFile(GameLogModule.lagRecord, string.Format("{0}/lockstep_gamestatus_log/{1}/{2}/loglagrecord_{2}_{1}_video_{3}.log", LoggerConfig.FileBasePath, selfUserID, seed.roomID, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")));
            }



            // Being the first switch, this also rebuilds the random generator from the seed and
            // resets each world's random.
            SwitchScene(seed.firstSceneID, true);

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                if (Main_EntityWorld != null)
                    PredictLogManager.GetInstance().AddData(Main_EntityWorld, string.Format("-----------StartGame-------", this.GameModel.CurFrameIndex));
                if (Predict_EntityWorld != null)
                    PredictLogManager.GetInstance().AddData(Predict_EntityWorld, string.Format("-----------StartGame-------", GameModel.PredictFrameIndex));
            }


            // A reconnect starts the time clock here; HandleGameOver stops it.
            if (seed.isReconnect)
            {
                delegateStatic.BeginTimeClock();
            }
            LSLog.LogFormat(LSLogTag.Default, "LSLogger.ENABLE_DEBUGLOG:{0}\n GameData.Config.ENABLE_DEBUG:{1}",
                LSLogger.ENABLE_DEBUGLOG, GameData.Config.ENABLE_DEBUG);
        }


        public static void WatchLog(string str)
        {
        }


        #region 副本
        /// <summary>
        /// Loads the scene data for the copy; StartGame calls it before building the LSCopy.
        /// </summary>
        public void LoadCopyConfig(int CopyID)//加载副本配置
        {
            //加载地图数据
            GameData.SceneConfigData configData = GameData.DataLayer.Instance.sceneConfigData;
            configData.LoadCopyData(CopyID);
        }
        #endregion

        /// <summary>
        /// 获取副本结束条件
        /// </summary>
        /// <returns></returns>
        public LSCopyOverCondition getCopyOverCondition()
        {
            // Needs StartGame to have created gameLogicMgr.
            return gameLogicMgr.getCopyOverCondition();
        }

        #region 生成场景和角色
        private void OnSceneSwitchCountdown()
        {
            // Only switches after the first refresh watcher heads and raise the loading curtain,
            // and only when the delegate has a curtain handler.
            if (!m_bFirstSwitch)
            {
                if (GameDelegate.OnReqStartLoadingCurtain != null)
                {
                    GameMessenger.Broadcast(DgMsgID.DM_WATCHER_REFRESHHEAD, false);
                    GameDelegate.OnReqStartLoadingCurtain();
                }
            }
        }

        private void OnSceneSwitchCountdownFinished()
        {
            if (GameDelegate.OnRequestLoadScene != null)
            {
                GameDelegate.OnRequestLoadScene(GameModel.m_nNextSceneID);
            }

            // For later switches, the random generator is rebuilt from the same random_seed and
            // both worlds reset, then the delegate reports game status. The first switch did its
            // reseeding in SwitchScene.
            if (!m_bFirstSwitch)    // 不是第一次启动
            {
                random = new LSRandom(this, seed.random_seed);
                Main_EntityWorld.ResetRandom();
                if (IsOpenPredict())
                    Predict_EntityWorld.ResetRandom();

                if(Main_EntityWorld != null)
                Main_EntityWorld.Reset();
                if (Predict_EntityWorld != null)
                    Predict_EntityWorld.Reset();

                if (GameDelegate.OnSwitchSceneReportGameStatus != null)
                {
                    GameDelegate.OnSwitchSceneReportGameStatus();
                }

                if (LSLogger.ENABLE_DEBUGLOG && debugLogger != null)
                {
                    debugLogger.LogDebug(string.Format("SwitchScene roomid:{0} seed:{1}", seed.roomID, seed.random_seed), null, GameLogModule.lockstep);
                }
            }
        }

        /// <summary>
        /// Network status and fps start only after the first scene has loaded. The loaded scene id
        /// becomes m_nLastSceneID at the end, and SendPassStageToServer later reports it.
        /// </summary>
        private void OnSceneSwithSyncFinish()
        {
            if (GameDelegate.OnEverybodySceneLoadFinish != null)
            {
                GameDelegate.OnEverybodySceneLoadFinish();
            }

            if (m_bFirstSwitch)
            {
                if (networkStatus != null)
                {
                    networkStatus.Active();
                }
                if (fps != null)
                {
                    fps.Active();
                }
            }

            if (GameEventManager != null)
            {
                GameEventManager.OnSceneSwithSyncFinish();
            }
            if (GameDelegate.OnSceneActived != null)
            {
                GameDelegate.OnSceneActived(GameModel.m_nNextSceneID, copy.CurScene);
            }

            GameModel.m_nLastSceneID = GameModel.m_nNextSceneID;
        }

        public void CreateAllPlayerHero()
        {
            // Heroes are created from the seed only for the first switch, in each world that
            // exists. On reconnect, each seed player's shown score is restored.
            if (m_bFirstSwitch)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.CreatePlayerBySeed();
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.CreatePlayerBySeed();
                }

                if(seed.isReconnect)
                {
                    // 设置英雄的积分
                    for (int i = 0; i < seed.listPlayerSeeds.Count; i++)
                    {
                        var player = seed.listPlayerSeeds[i];
                        if (ScoreManager != null)
                            ScoreManager.SetPlayerGameScore(player.playerGuid, player.curr_score_show);
                    }
                }
            }
        }
        #endregion



        #region 结束  共通
        /// <summary>
        /// Closes and drops both loggers. A second call does nothing, since both are null by then;
        /// GameOver and Destroy both call it.
        /// </summary>
        public void ShutDown()
        {
            if(debugLogger != null)
            {
                debugLogger.ShutDown();
                debugLogger = null;
            }
            if(lagRecord != null)
            {
                lagRecord.Shutdown();
                lagRecord = null;
            }
        }
        #endregion

        /// <summary>
        /// Uploads only when the ping-log hot setting is not zero. An exception is logged, not
        /// rethrown.
        /// </summary>
        public void UploadLagRecord()
        {
            int reportLog = GameHotMiscManager.Instance().GetHotMiscIntValue(GameHotMiscType.HMT_Log_ping);
            if (reportLog == 0)
                return;

            // 上传卡顿文件
            try
            {
                LogUploader.Instance.UploadLagRecord(lagRecordFilePath);
            }
            catch (System.Exception e)
            {
                LSLog.LogError(e.ToString());
            }
        }

        #region 转场并创建出主角
        /// <summary>
        /// 销毁
        /// </summary>
        public override void Destroy()
        {
            // LEAVE_GAME is broadcast and the leave line written before ShutDown closes the lag
            // record, and the upload comes after it is closed. Teardown follows: managers, copy,
            // logic, scenario, sync, status, data layer and worlds, most of them set to null.
            GameMessenger.Broadcast(DgMsgID.LEAVE_GAME);

            LagRecord("[leave game]");

            ShutDown();
            UploadLagRecord();

            if (GameEventManager != null)
            {
                GameEventManager.Destory();
            }

            Finalized();

            if (copy != null)
            {
                copy.Destroy();
                copy = null;
            }

            if (gameLogicMgr != null)
            {
                gameLogicMgr.Finalized();
            }

            if (dataRecordManager != null)
            {
                dataRecordManager.Destroy();
                dataRecordManager = null;
            }

            if (DataCollection != null)
            {
                DataCollection.Destroy();
            }

            if (scenarioManager != null)
            {
                scenarioManager.Destroy();
                scenarioManager = null;
            }

            if (switchSceneSync != null)
            {
                switchSceneSync.Deactive();
                switchSceneSync = null;
            }

            delegateContainer = null;

            if (networkStatus != null)
            {
                networkStatus.Deactive();
                networkStatus = null;
            }
            if (gameStatus != null)
            {
                gameStatus.Deactive();
                gameStatus = null;
            }
            if (fps != null)
            {
                fps.Deactive();
                fps = null;
            }

            if (battleDataLayer != null)
            {
                battleDataLayer.Destroy();
                battleDataLayer = null;
            }

            if (delegateStatic != null)
            {
                delegateStatic.Destroy();
                delegateStatic = null;
            }

            if (Main_EntityWorld != null)
            {
                Main_EntityWorld.Destroy();
                Main_EntityWorld = null;
            }

            if (Predict_EntityWorld != null)
            {
                Predict_EntityWorld.Destroy();
                Predict_EntityWorld = null;
            }

            // 战场物品管理
            if (GroundPickManager != null)
            {
                GroundPickManager.Destroy();
            }

            // The behaviac workspace instance, which UpdateBehaviorTreeWorkspace updates each main
            // frame, is cleaned up last.
            behaviac.Workspace.Instance.Cleanup();
        }
        #endregion
        #region Update
        #region 更新帧数
        /// <summary>
        /// Advances only the main frame counter; the predicted counter moves in
        /// PredictReInputCommand.
        /// </summary>
        public void UpdateFrameIndex()
        {
            GameModel.CurFrameIndex++;

            if (DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
                gameLogManager.LogDebug(GameLogModule.lockstep_temp, string.Format("------UpdateLockstepMain--frame:{0}", GameModel.CurFrameIndex));
        }
        #endregion

        public void OnUpdate()
        {
            // Per-render update: data recording plus the visual update of each world that exists.
            // Lockstep logic runs in UpdateLockstep instead.
            if (dataRecordManager != null)
            {
                dataRecordManager.Update();
            }

            if (Main_EntityWorld != null)
            {
                Main_EntityWorld.OnVisualUpdate();
            }

            if (Predict_EntityWorld != null)
            {
                Predict_EntityWorld.OnVisualUpdate();
            }
        }

        #region 逻辑更新


        public virtual void UpdateLockstep()
        {
            // One main frame. The delegate sees the current frame index, then the command
            // comparison and any rollback run before the main world advances. After that, behavior
            // trees, copy, logic, timer, scenario, watcher acting, scene sync, the delegate
            // container, warning effects and game events update in that order.
            if (GameDelegate.OnUpdateLockstep != null)
            {
                GameDelegate.OnUpdateLockstep(GameModel.CurFrameIndex);
            }

            // 指令对比及回滚
            CheckCommandAndRollback();

            if(Main_EntityWorld != null)
            {
                if (DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
                {
                    DebugLogger.LogDebug(string.Format("[----------------{0}--------------", Main_EntityWorld.GetFrameIndex()), Main_EntityWorld, GameLogModule.lockstep);
                }

                Main_EntityWorld.UpdateLockstep();
            }

            // update all entities with status machines
            UpdateBehaviorTreeWorkspace();

            if (copy != null)
            {
                copy.UpdateLockstep();
            }

            if (gameLogicMgr != null)
            {
                gameLogicMgr.UpdateLockstep();
            }

            if(MatchFightTimer != null)
            MatchFightTimer.UpdateLockstep();

            if (scenarioManager != null)
            {
                scenarioManager.UpdateLockstep();
            }

            if (WatcherActingManager != null)
            {
                WatcherActingManager.UpdateLockstep();
            }

            if (switchSceneSync != null)
            {
                switchSceneSync.UpdateLockstep();
            }

            if (delegateContainer != null)
            {
                delegateContainer.OnUpdate();
            }

            if (WarningEffectManager != null)
            {
                WarningEffectManager.UpdateLockstep();
            }

            if (GameEventManager != null)
            {
                GameEventManager.UpdateLockstep();
            }
        }

        public void UpdateLockstep_Predict(PredictUpdateType updateType)
        {
            // Recorded so that IsInRollbackRange can tell replayed updates from ordinary
            // prediction.
            curUpdateType = updateType;

            if (DebugLogger != null
                && gameLogManager != null
                && LSLogger.ENABLE_ROLLBACK_LOG)
            {

                gameLogManager.LogDebug(GameLogModule.lockstep_rollback,
                    string.Format("------UpdateLockstep_Predict--frame:{0}[{1}]", GameModel.PredictFrameIndex, updateType.ToString()));
            }

            if (DebugLogger != null
                && gameLogManager != null
                && LSLogger.ENABLE_DEBUGLOG)
            {
                DebugLogger.LogDebug(string.Format("----------------{0}--------------", updateType.ToString()), Predict_EntityWorld, GameLogModule.lockstep);

                DebugLogger.LogFrameWithEntityWorld(Predict_EntityWorld, GameLogModule.lockstep_predict);
            }

            if (DebugLogger != null
                && gameLogManager != null
                && LSLogger.ENABLE_TEMP_DEBUGLOG)
            {
                gameLogManager.LogDebug(GameLogModule.lockstep_temp,
                    string.Format("------UpdateLockstep_Predict--frame:{0}[{1}]", GameModel.PredictFrameIndex, updateType.ToString()));
            }

            if (Predict_EntityWorld != null)
            {
                if (Predict_EntityWorld.CommandManager != null)
                {
                    // Assist data is recorded before the predicted world advances this frame.
                    Predict_EntityWorld.CommandManager.RecordAssistData();
                }

                Predict_EntityWorld.UpdateLockstep();
            }
            if (delegateContainer != null)
            {
                delegateContainer.OnUpdate_Predict();
            }
        }

        void UpdateBehaviorTreeWorkspace()
        {
            // The frame count is bumped before the update. Only UpdateLockstep calls this, so
            // predicted updates do not advance the workspace.
            behaviac.Workspace.Instance.FrameSinceStartup ++;
            behaviac.Workspace.Instance.Update();
        }
        #endregion
        #endregion

        /// <summary>
        /// Records the target scene and whether it is the first switch, switches each world,
        /// activates the synchronizer, tells the delegate, and broadcasts switch success and fight
        /// start. Once the game result is set, it returns without doing anything.
        /// </summary>
        public void SwitchScene(int sceneID, bool isFirstSwitch = false)
        {
            // 比赛已经结束
            if (thisGameResult != GameOverResult.none)
                return;

            // 首次切换场景
            if (isFirstSwitch)
            {
                // Only the first switch reseeds here; later switches reseed in
                // OnSceneSwitchCountdownFinished.
                random = new LSRandom(this, seed.random_seed);
                Main_EntityWorld.ResetRandom();
                if (IsOpenPredict())
                    Predict_EntityWorld.ResetRandom();
            }

            if (LSLogger.ENABLE_DEBUGLOG && debugLogger != null)
            {
                if (isFirstSwitch)
                    debugLogger.LogDebug(string.Format("SwitchScene roomid:{0} seed:{1} groupid:{2} copyid:{3} firstsceneid:{4} numbers:{5}", seed.roomID, seed.random_seed,
                        seed.groupID, seed.copyID, seed.firstSceneID, seed.lstPlayerGuid.Count), null, GameLogModule.lockstep);
            }

            if (isFirstSwitch)
            {
                // The first switch clears the last scene id, so SendPassStageToServer sends
                // nothing until a scene finishes loading.
                GameModel.m_nLastSceneID = 0;
            }

            GameModel.m_nNextSceneID = sceneID;
            m_bFirstSwitch = isFirstSwitch;

            if (Main_EntityWorld != null)
            {
                Main_EntityWorld.SwitchScene();
            }
            if (Predict_EntityWorld != null)
            {
                Predict_EntityWorld.SwitchScene();
            }

            switchSceneSync.Active(isFirstSwitch);

            if (GameDelegate.OnSwitchScene != null)
            {
                GameDelegate.OnSwitchScene(isFirstSwitch);
            }

            GameMessenger.Broadcast(DgMsgID.SwitchSceneSuccess);
            GameMessenger.Broadcast(DgMsgID.DM_FIGHT_START);
        }

        /// <summary>
        /// Activates the scene that the latest SwitchScene chose.
        /// </summary>
        public void ActiveScene()
        {
            copy.ActiveScene(GameModel.m_nNextSceneID);
        }

        #region 添加Entity操作
        /// <summary>
        /// 添加Entity
        /// </summary>
        public void AddEntity(LSEntity entity)
        {
            // Adds the entity to the main world and, when the entity has a mirror and prediction
            // is on, adds the mirror to the predicted world.
            if (Main_EntityWorld != null)
            {
                Main_EntityWorld.AddEntity(entity);
            }

            if (entity.MirrorEntity != null)
            {
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.AddEntity(entity.MirrorEntity);
                }
            }
        }

        #endregion

        /// <summary>
        /// Sends only when connected to the gateway and the battle, the battle stub exists and a
        /// scene has finished loading (m_nLastSceneID &gt; 0). The callback is null, so the reply
        /// is not handled.
        /// </summary>
        public void SendPassStageToServer()
        {
            if (RpcNet.Instance.IsConnect(net.ServerType.GW)
                && RpcNet.Instance.bConnectBattle
                && RpcNet.stubBS != null
                && GameModel.m_nLastSceneID > 0)
            {
                protocol.C2GPassStageRequest request = new protocol.C2GPassStageRequest();
                request.stage_id = GameModel.m_nLastSceneID;
                RpcNet.stubBS.PassStage(RpcNet.Instance.SetCallBack(null, net.ServerType.GW), request
                    , (System.Action<protocol.Void>)null);
            }
        }

        public bool GetIsBattlePlayerByGuid(long guid)
        {
            // True for a server-listed player with this guid whose camp is not Watcher; an
            // unlisted guid or a watcher gives false.
            foreach (protocol.PlayerSeedData p in BattleSeedData.lstPlayersFromServer)
            {
                if (guid == p.player_guid)
                {
                    if (p.camp != (int)CampType.Watcher)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 根据GUID查询位置(战斗者)
        /// </summary>
        /// <returns>The seat index player by GUID.</returns>
        /// <param name="guid">GUID.</param>
		public int GetSeatIndexPlayerByGuid(long guid)
        {
            // Returns the first matching player's seat, watchers included, or −1 when no player
            // matches.
            foreach (protocol.PlayerSeedData p in BattleSeedData.lstPlayersFromServer)
            {
                if (guid == p.player_guid)
                {
                    return p.seat_index;
                }
            }

            return -1;
        }

		/// <summary>
		/// GetBattleGuidBySeatIndex
		/// </summary>
		/// <returns>The battle Guid by seat index.</returns>
		/// <param name="seatIndex">Seat index.</param>
		public long GetBattleGuidBySeatIndex(int seatIndex)
		{
			// Returns 0 when no player has the seat.
			foreach (protocol.PlayerSeedData p in BattleSeedData.lstPlayersFromServer)
			{
				if (seatIndex == p.seat_index)
				{
					return p.player_guid;
				}
			}

			return 0;
		}

        /// <summary>
        /// 获取当前已成功过的关卡索引
        /// </summary>
        /// <returns>The stage index.</returns>
        public int GetLastSceneID()
        {
            return GameModel.m_nLastSceneID;
        }

        public enum GameOverResult
        {
            /// <summary>
            /// none is the unset value that every result guard in this class compares against.
            /// </summary>
            none = 0,
            win = 1,
            lose = 2,
            // Other names callers use for the same results.
            Win = win,
            Lose = lose,
            PlayerWin = win,
            EnemyWin = lose,
        }

        /// <summary>
        /// Sets the result only once. Unlike GameOver it does no game-over handling, and because it
        /// sets the same guard, a later GameOver call returns at once.
        /// </summary>
        public void SetGameResult(GameOverResult result)
        {
            if (thisGameResult != GameOverResult.none)
                return;

            thisGameResult = result;

            gameResult = result;
        }

        public void GameOver(GameOverResult result)
        {
            if (thisGameResult != GameOverResult.none)
                return;
            // The guard is set before any handling, so a call made during the steps below also
            // returns. Input is disabled and the clock stopped, the pass-stage request sent, the
            // game-over line logged, FIGHT_END sent with the current scene id, the delegate told,
            // analysis broadcast and the loggers shut.
            thisGameResult = result;


            //对战局数据的处理
            HandleGameOver();

            SendPassStageToServer();

            LagRecord("[game over]");

            if (LSLogger.ENABLE_DEBUGLOG && debugLogger != null)
            {
                debugLogger.LogDebug("=======GameOver=======", null, GameLogModule.lockstep);
            }

            // A null world sends it to both worlds, and through the no-argument overload the copy
            // and every manager hear it too.
            ProcessGameMsg(null, (int)DgMsgID.FIGHT_END, CurScene.SceneID);

            if (GameDelegate.OnGameOver != null)
                GameDelegate.OnGameOver(result);

            GameMessenger.Broadcast(GameData.GMsgID.LOG_MANAGER_ANALYSE, "NetAnalysis_Analyse", (object)null);

            ShutDown();
        }

        public void HandleGameOver()//处理游戏结束时的客户端细节
        {
            EnableInputCommand = false;
            this.delegateStatic.EndTimeClock();
        }

        #region 消息分发
        #region 发消息
        /// <summary>
        /// 获取执行帧
        /// </summary>
        /// <returns></returns>
        public int GetExecuteFrameIndex()
        {
            // When prediction runs ahead of main, a new command is stamped PredictFrameIndex + 1
            // plus any delay beyond MaxUpdateDeltaFrame, floored at 0; otherwise it is stamped
            // CurFrameIndex + 1. Example: predict 105, main 100, DelayFrame 3, MaxUpdateDeltaFrame
            // 1 gives 105 + 1 + 2 = 108.
            if (IsOpenPredict())
            {
                if (GameModel.PredictFrameIndex > GameModel.CurFrameIndex)
                {
                    int delayFrame = lsFramework.DelayFrame - lsFramework.MaxUpdateDeltaFrame;

                    if (delayFrame < 0)
                        delayFrame = 0;
                    
                    return GameModel.PredictFrameIndex + 1 + delayFrame;
                }
                else
                {
                    
                    return GameModel.CurFrameIndex + 1;
                }
            }
            else
            {
                return GameModel.CurFrameIndex + 1;
            }
        }

        public void OnCommandUpdate(int seatIndex)
        {
        }
        #endregion

        #region 收消息
        /// <summary>
        /// 收消息
        /// </summary>
        /// <param name="msgId"></param>
        public virtual void ProcessGameMsg(LSEntityWorld entityWorld, int msgId)
        {
            // A null world means both worlds. Here the copy and the managers always hear the
            // message, unlike in the overloads with arguments, which leave them out for a
            // predicted-world message.
            if (entityWorld == null)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.ProcessMsg(msgId);
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.ProcessMsg(msgId);
                }
            }
            else
            {
                entityWorld.ProcessMsg(msgId);
            }

            if (copy != null)
            {
                copy.ProcessMsg(msgId, MsgDispatchDir.DOWN, null, 0);
            }

            gameLogicMgr.ProcessMsg(msgId, MsgDispatchDir.DOWN, null, 0);
            MatchFightTimer.ProcessMsg(msgId, MsgDispatchDir.DOWN, null, 0);
            ScoreManager.ProcessMsg(msgId, MsgDispatchDir.DOWN, null, 0);

            if (delegateContainer != null)
            {
                delegateContainer.ProcessMsg(msgId, MsgDispatchDir.DOWN, null, 0);
            }
        }

        public virtual void ProcessGameMsg<T>(LSEntityWorld entityWorld, int msgId, T arg)
        {
            // The worlds come first. Then, only for a null or main world, the copy, logic manager,
            // timer, score manager and delegate container hear it in that order.
            if (entityWorld == null)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.ProcessMsg(msgId, arg);
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.ProcessMsg(msgId, arg);
                }
            }
            else
            {
                entityWorld.ProcessMsg(msgId, arg);
            }

            if (entityWorld == null || entityWorld == Main_EntityWorld)
            {
                if (copy != null)
                {
                    copy.ProcessMsg(msgId, arg, MsgDispatchDir.DOWN, null, 0);
                }
                gameLogicMgr.ProcessMsg(msgId, arg, MsgDispatchDir.DOWN, null, 0);
                MatchFightTimer.ProcessMsg(msgId, arg, MsgDispatchDir.DOWN, null, 0);
                ScoreManager.ProcessMsg(msgId, arg, MsgDispatchDir.DOWN, null, 0);

                if (delegateContainer != null)
                {
                    delegateContainer.ProcessMsg(msgId, arg, MsgDispatchDir.DOWN, null, 0);
                }
            }
        }

        public virtual void ProcessGameMsg<T, U>(LSEntityWorld entityWorld, int msgId, T arg1, U arg2)
        {
            if (entityWorld == null)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.ProcessMsg(msgId, arg1, arg2);
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.ProcessMsg(msgId, arg1, arg2);
                }
            }
            else
            {
                entityWorld.ProcessMsg(msgId, arg1, arg2);
            }

            // As with one argument, a message sent only to the predicted world stays out of the
            // copy, game logic, timer, score and delegate handling.
            if (entityWorld == null || entityWorld == Main_EntityWorld)
            {
                if (copy != null)
                {
                    copy.ProcessMsg(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, 0);
                }
                gameLogicMgr.ProcessMsg(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, 0);
                MatchFightTimer.ProcessMsg(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, 0);
                ScoreManager.ProcessMsg(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, 0);

                if (delegateContainer != null)
                {
                    delegateContainer.ProcessMsg(msgId, arg1, arg2, MsgDispatchDir.DOWN, null, 0);
                }
            }
        }

        public virtual void ProcessGameMsg<T, U, V>(LSEntityWorld entityWorld, int msgId, T arg1, U arg2, V arg3)
        {
            if (entityWorld == null)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.ProcessMsg(msgId, arg1, arg2, arg3);
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.ProcessMsg(msgId, arg1, arg2, arg3);
                }
            }
            else
            {
                entityWorld.ProcessMsg(msgId, arg1, arg2, arg3);
            }

            // A predicted world's message (a predicted kill) stays out of the managers here too.
            if (entityWorld == null || entityWorld == Main_EntityWorld)
            {
                if (copy != null)
                {
                    copy.ProcessMsg(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, 0);
                }
                gameLogicMgr.ProcessMsg(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, 0);
                MatchFightTimer.ProcessMsg(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, 0);
                ScoreManager.ProcessMsg(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, 0);

                if (delegateContainer != null)
                {
                    delegateContainer.ProcessMsg(msgId, arg1, arg2, arg3, MsgDispatchDir.DOWN, null, 0);
                }
            }
        }

        public virtual void ProcessGameMsg<T, U, V, X>(LSEntityWorld entityWorld, int msgId, T arg1, U arg2, V arg3, X arg4)
        {
            if (entityWorld == null)
            {
                if (Main_EntityWorld != null)
                {
                    Main_EntityWorld.ProcessMsg(msgId, arg1, arg2, arg3, arg4);
                }
                if (Predict_EntityWorld != null)
                {
                    Predict_EntityWorld.ProcessMsg(msgId, arg1, arg2, arg3, arg4);
                }
            }
            else
            {
                entityWorld.ProcessMsg(msgId, arg1, arg2, arg3, arg4);
            }

            // With four arguments, copy is notified after the managers, while the other overloads
            // notify it first. A predicted world's message reaches none of them.
            if (entityWorld == null || entityWorld == Main_EntityWorld)
            {
                gameLogicMgr.ProcessMsg(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, 0);
                MatchFightTimer.ProcessMsg(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, 0);
                ScoreManager.ProcessMsg(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, 0);

                if (copy != null)
                {
                    copy.ProcessMsg(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, 0);
                }

                if (delegateContainer != null)
                {
                    delegateContainer.ProcessMsg(msgId, arg1, arg2, arg3, arg4, MsgDispatchDir.DOWN, null, 0);
                }
            }
        }

        /// <summary>
        /// A message named by an enum member (DgMsgID, GMsgID, eGameMsg, …) is the message of that
        /// member's number.
        /// </summary>
        public void ProcessGameMsg<T>(LSEntityWorld entityWorld, System.Enum msgId, T arg)
        {
            // Convert.ToInt32 gives the enum's numeric value and throws OverflowException for a
            // value outside int's range.
            ProcessGameMsg<T>(entityWorld, System.Convert.ToInt32(msgId), arg);
        }

        public void ProcessGameMsg<T, U>(LSEntityWorld entityWorld, System.Enum msgId, T arg1, U arg2)
        {
            ProcessGameMsg<T, U>(entityWorld, System.Convert.ToInt32(msgId), arg1, arg2);
        }

        /// <summary>
        /// With no world given, the message goes to both worlds, as with a null world.
        /// </summary>
        public void ProcessGameMsg<T>(int msgId, T arg)
        {
            ProcessGameMsg<T>(null, msgId, arg);
        }

        public void ProcessGameMsg<T, U>(int msgId, T arg1, U arg2)
        {
            ProcessGameMsg<T, U>(null, msgId, arg1, arg2);
        }

        /// <summary>
        /// A message sent with its arguments as a list (LSDelegateStatic's fight clock sends 221/222 with
        /// an empty one): an empty list is the message with no argument, as the handlers take it.
        /// </summary>
        public void ProcessGameMsg(LSEntityWorld entityWorld, int msgId, object[] args)
        {
            // A null or empty array calls the no-argument overload, whose managers hear the
            // message even for a predicted world. Otherwise the array itself is passed as the
            // single argument.
            if (args == null || args.Length == 0)
                ProcessGameMsg(entityWorld, msgId);
            else
                ProcessGameMsg<object[]>(entityWorld, msgId, args);
        }

        /// <summary>
        /// A message id given as uint is the same id.
        /// </summary>
        public void ProcessGameMsg<T, U>(LSEntityWorld entityWorld, uint msgId, T arg1, U arg2)
        {
            // The uint is cast in an unchecked context, so an id above int.MaxValue becomes
            // negative.
            ProcessGameMsg<T, U>(entityWorld, (int)msgId, arg1, arg2);
        }

        public void ProcessGameMsg<T, U, V>(LSEntityWorld entityWorld, uint msgId, T arg1, U arg2, V arg3)
        {
            ProcessGameMsg<T, U, V>(entityWorld, (int)msgId, arg1, arg2, arg3);
        }
        #endregion
        #endregion

        /// <summary>
        /// Guids of the non-watcher seed players, in seed order; ChangeNextWatchCamera walks it as
        /// a ring.
        /// </summary>
        private List<long> battlePlayerIDList = new List<long>();
        /// <summary>
        /// 0 means none is chosen. InitBattleList picks the first fighter only while the value is
        /// still 0, so a value left from an earlier game is kept.
        /// </summary>
        public long curWatchPlayerId =0;

        // 初始化战斗者clientID列表
        private void InitBattleList()
        {
            // Cleared and refilled on each StartGame from the seed field.
            battlePlayerIDList.Clear();
            foreach (var player in seed.listPlayerSeeds)
            {
                // 观战者视角不处理
                if (player.camp == (int)CampType.Watcher)
                    continue;

                // 默认观战
                if (curWatchPlayerId == 0)
                    curWatchPlayerId = player.playerGuid;

                battlePlayerIDList.Add(player.playerGuid);
            }
        }

        public void ChangeNextWatchCamera(LSEntityWorld entityWorld)
        {
            // Starts after the currently watched player, or after index 0 when that player is not
            // found, and tries each player once around the ring. The first living one becomes the
            // watched player and the camera target, and the head change is broadcast. Example with
            // three ids and the current one at index 2: it tries 0, 1 and then 2. With nobody
            // alive, nothing changes.
            int nextIndex = 0;
            for (var i = 0; i < battlePlayerIDList.Count; i++)
            {
                if (battlePlayerIDList[i] == curWatchPlayerId)
                {
                    nextIndex = i;
                    break;
                }
            }

            int times = battlePlayerIDList.Count;
            while (times > 0)
            {
                times --;
                nextIndex++;
                if (nextIndex >= battlePlayerIDList.Count)
                {
                    nextIndex = 0;
                }

                var player = entityWorld.PlayerTeamManager.GetPlayerTeam(battlePlayerIDList[nextIndex]);
                if (player != null && player.CurEntity != null && player.CurEntity.Attribute.IsAlive)
                {
                    curWatchPlayerId = battlePlayerIDList[nextIndex];
                    entityWorld.SetCameraTarget(player.CurEntity.Visual.MainObj, 8, "观战切视角");
                    GameMessenger.Broadcast(DgMsgID.DM_WATCHER_CHANGEHEAD, curWatchPlayerId);
                    return;
                }
            }
        }

        public void CheckWatchCamera(LSEntityWorld entityWorld, bool bSmoothStep = false, float speed = 0)
        {
            // Keeps the watched player while that player is alive with an entity; otherwise moves
            // on to the next living one.
            var player = entityWorld.PlayerTeamManager.GetPlayerTeam(curWatchPlayerId);
            if (player != null && player.CurEntity != null && player.CurEntity.Attribute.IsAlive)
            {
                entityWorld.SetCameraTarget(player.CurEntity.Visual.MainObj, speed, "观战刷新视角");
                return;
            }

            ChangeNextWatchCamera(entityWorld);
        }

        /// <summary>
        /// 检测SelfCamera
        /// </summary>
        /// <param name="entityWorld">Entity world.</param>
        public bool CheckSelfCamera(LSEntityWorld entityWorld, bool bSmoothStep = false, float speed = 0)
        {
            // 观战者视角
            if (seed.selfView != 0)
            {
                // A spectator seat follows the watched player and always returns true.
                CheckWatchCamera(entityWorld);
                return true;
			}
            
            // A self with no view object is handled like a dead one. When self is dead and the
            // whole team is dead, an allied team is tried first and then any living team. False is
            // returned only when the chosen entity exists but has no view object. Every other
            // path, including a dead self with a living teammate, returns true, with at most a
            // smooth step.
            if (entityWorld.EntitySelf != null)
            {
                // 自己还存活的情况
                if (entityWorld.EntitySelf.Visual.MainObj != null && entityWorld.EntitySelf.Attribute.IsAlive)
                {
                    if (entityWorld.EntitySelf.Visual.MainObj != null)
                    {
                        entityWorld.SetCameraTarget(entityWorld.EntitySelf.Visual.MainObj, speed, "自己还活着，看自己");
                        return true;
                    }

                    return false;
                }

                // 玩家已经死了，找存活的友方视角(只针对保卫相关的玩法和战力对决)
                bool isAllTeamDead = entityWorld.PlayerTeamManager.IsAllTeamMemberDead(entityWorld.EntitySelf);
                if (isAllTeamDead)
                {
                    LSPlayerTeam aliveTeam = entityWorld.PlayerTeamManager.GetAliveTeamInAllyTeams();
                    if (aliveTeam != null && aliveTeam.CurEntity != null)
                    {
                        if (aliveTeam.CurEntity.Visual.MainObj != null)
                        {
                            entityWorld.SetCameraTarget(aliveTeam.CurEntity.Visual.MainObj, speed, "切换到队友的视角");
                            return true;
                        }

                        return false;
                    }

                    aliveTeam = entityWorld.PlayerTeamManager.GetAliveTeamInAllyTeamsAnyOne();
                    if (aliveTeam != null && aliveTeam.CurEntity != null)
                    {
                        if (aliveTeam.CurEntity.Visual.MainObj != null)
                        {
                            entityWorld.SetCameraTarget(aliveTeam.CurEntity.Visual.MainObj, speed, "切换到敌人的视角");
                            return true;
                        }
                        return false;
                    }
                }
            }

            
            if (bSmoothStep)
            {
                CameraManager.Instance.SetCameraSmoothStep();
            }
            return true;
        }

        // 死亡之后移动相机的位置
        public void CheckSelfCameraTeamCopy(LSEntity deadEntity, bool bSmoothStep = false, float speed = 0)
        {
            // 观战者视角
            if (seed.selfView != 0)
            {
                // A spectator seat follows the watched player and does nothing more.
                CheckWatchCamera(deadEntity.EntityWorld);
                return;
			}
            
            // Like CheckSelfCamera, but without the any-team fallback and with no result. When the
            // whole team is dead and no ally is alive, the camera is placed at the dead entity's
            // recorded death position.
            if (deadEntity.EntityWorld.EntitySelf != null)
            {
                // 自己还存活的情况
                if (deadEntity.EntityWorld.EntitySelf.Visual.MainObj != null && deadEntity.EntityWorld.EntitySelf.Attribute.IsAlive)
                {
                    deadEntity.EntityWorld.SetCameraTarget(deadEntity.EntityWorld.EntitySelf.Visual.MainObj, speed, "自己还活着，看自己");
                }
                else
                {
                    // 玩家已经死了，找存活的友方视角
                    bool isAllTeamDead = deadEntity.EntityWorld.PlayerTeamManager.IsAllTeamMemberDead(deadEntity.EntityWorld.EntitySelf);
                    if (isAllTeamDead)
                    {
                        LSPlayerTeam aliveTeam = deadEntity.EntityWorld.PlayerTeamManager.GetAliveTeamInAllyTeams();
                        if (aliveTeam != null && aliveTeam.CurEntity != null)
                        {
                            deadEntity.EntityWorld.SetCameraTarget(aliveTeam.CurEntity.Visual.MainObj, speed, "切换到队友的视角");
                        }
                        else
                        {
                            CameraManager.Instance.SetPos(LSDataHelper.LSVector2U3DVector(deadEntity.Transform.DeadPos));
                        }
                    }
                }
            }

            if (bSmoothStep)
            {
                CameraManager.Instance.SetCameraSmoothStep();
            }
        }

        /// <summary>
        /// 根据id获取服务器数据
        /// </summary>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public protocol.PlayerSeedData GetPlayerServerById(long playerID)
        {
            // Null when no server player has the id.
            foreach (var player in seed.lstPlayersFromServer)
            {
                if (player.player_guid == playerID)
                {
                    return player;
                }
            }

            return null;
        }

        public void ResetKeyBoardKeyUp()
        {
            if (lsFramework.GameInput != null)
            {
                lsFramework.GameInput.ResetKeyBoardKeyUp();
            }
        }

        public void LagRecord(string log)
        {
            // Writes the line, then the SDK ping, logic ping, social ping and fps lines, each only
            // where its source exists, then an empty debug line. Nothing is written when the lag
            // record is off.
            if (lagRecord != null)
            {
                lagRecord.LogFormat(log);
                if (lsFramework != null)
                    lagRecord.LogFormat(lsFramework.GetSdkPingLogStr());
                if (networkStatus != null)
                {
                    lagRecord.LogFormat(networkStatus.LogicPingLogStr);
                    lagRecord.LogFormat(networkStatus.SocialServerPingLogStr);
                }
                if (fps != null)
                    lagRecord.LogFormat(fps.FpsStr);
                lagRecord.LogDebug("");
            }
        }

        public void OverLog(string str)
        {
        }
    }
}
