/*
 * Abstract base for the lockstep driver between the engine loop, scene loading and the game;
 * subclasses supply timing, input, shutdown and networking through abstract hooks. Init must run
 * before Update: it creates the scene preloader, collision visual and input, and subscribes to the
 * game's scene and pause events, which Destroy removes. A scene load pauses the lockstep update
 * until the preloader reports completion. Once every client has loaded, the framework waits two
 * updates and a smooth frame rate, then fires EverybodySceneLoadFinish once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameData;
using System.Diagnostics;
using libLockstep;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using AbstractVisual;
using net;

namespace BattleLogic
{
    public abstract class LSFramework : LSBase
    {
        private AbstractVisual.LSCollisionVisual collisionVisual = null;
        public bool bStopLockstep { get; set; }
        public int NullFrameCount = 0;
        protected LSGameInput input = null;
        private AbstractVisual.LSScenePreLoad scenePreload = null;

        /// <summary>
        /// Exposed as FrameTimeScale; the base class never changes it, and SetFrameFetchTimeScale
        /// is an empty hook for subclasses.
        /// </summary>
        protected double frameFetchTimeScale = 1;

        protected LSBattleSeedData seed;
        private Counter waitForShutdown;
        protected double elapseTime = 0;
        public double predictElapseTime = 0;
        protected bool pause = false;
        /// <summary>
        /// Number of Update calls the post-load counter runs after OnEverybodySceneLoadFinish
        /// before the frame rate is checked.
        /// </summary>
        readonly int MAX_FRAME_LATER = 2;
        LSCounter counter = new LSCounter(0);

        private Stopwatch stopwatch;
        public int curTime = 0;
        private int lastLogTime;

        public int game_update_idx = 0;
        public int main_normal_update = 0;
        public int main_imm_catch = 0;
        public int main_zong_update = 0;
        public int predict_normal_update = 0;
        public int predict_imm_catch = 0;
        public int predict_rollback_update = 0;
        public int predict_rollpredict = 0;
        public int predict_zong_update = 0;
        public int zong_update = 0;
        public List<int> lstUpdateAnaysics = new List<int>();
        public int RePredictIndex = 0;
        public bool bMarkRollback = false;

        public double FrameTimeScale
        {
            get { return frameFetchTimeScale; }
        }

        public LSGameInput GameInput
        {
            get { return input; }
        }

        public double ElapseTime
        {
            get { return elapseTime; }
        }

        public LSDelegate<double> OnVisualUpdate;
        public LSDelegate OnVisualLateUpdate;
        public System.Action<long> OnUpdateNetworkStatusPing;
        public System.Action OnFrameRateSmooth;
        public Delegate_KeyFrameState OnKeyFrameState;
        public Delegate_VerifyFinish OnVerifyFinish;

        public bool everyBodySceneLoadFinished = false;
        protected bool isLockstepFrameRateSmooth = true;
        protected int frameIndex = 0;
        /// <summary>
        /// Length given to the waitForShutdown counter by StartWaitShutDown; it only ticks on
        /// Update calls that are not paused.
        /// </summary>
        readonly int WAIT_SHUTDOWN_TIME = 300;     
        protected abstract void OnInit();
        protected abstract void OnDestory();
        public abstract double GetEngineDeltaTime();
        protected abstract void OnShutdown();
        /// <summary>
        /// Update时间精度，单位 秒
        /// </summary>
        /// <returns></returns>
        protected abstract double OnUpdate();
        protected abstract void OnAlwaysUpdate();
        public abstract void StartLostRateTest();
        public abstract void SaveVideo();
        protected abstract void OnLoadFinished();
        public abstract void InputCommand(Command cmd, bool highPriority = false, bool mustInputCmd = false, bool sendNow = false);


        public LSFramework(LSGame game) : base(game)
        {
            stopwatch = new Stopwatch();
        }

        /// <summary>
        /// The event subscriptions here are matched by the removals in Destroy. OnInit runs last,
        /// so subclasses already see input and the created helpers.
        /// </summary>
        public void Init(LSBattleSeedData seed)
        {
            this.seed = seed;
            scenePreload = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSScenePreLoad>(game);
            collisionVisual = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSCollisionVisual>(game);
            game.lsGameInputHelper = AbstractVisual.LSClassFactory.Instance.CreateClass<AbstractVisual.LSGameInputHelper>(game);
            input = new LSGameInput(game);            
            game.GameDelegate.OnRequestLoadScene += OnRequestLoadScene;
            game.GameDelegate.OnUnLoadScene += OnRequestUnLoadScene;
            game.GameDelegate.OnEverybodySceneLoadFinish += OnEverybodySceneLoadFinish;
            game.GameDelegate.OnPauseUpdate += OnPause;

            OnInit();
        }

        public void Shutdown()
        {
            OnShutdown();
        }        

        /// <summary>
        /// Order: the preloader is destroyed and the shutdown hook runs while the game delegate is
        /// still attached. The four subscriptions are removed before OnDestory, and only then are
        /// the game's delegate, judger and timer cleared. Nulling waitForShutdown drops any pending
        /// delayed shutdown.
        /// </summary>
        public override void Destroy()
        {
            scenePreload.Destroy();
            Shutdown();

            game.GameDelegate.OnRequestLoadScene -= OnRequestLoadScene;
            game.GameDelegate.OnUnLoadScene -= OnRequestUnLoadScene;
            game.GameDelegate.OnEverybodySceneLoadFinish -= OnEverybodySceneLoadFinish;
            game.GameDelegate.OnPauseUpdate -= OnPause;
            OnDestory();

            if (game.GameDelegate != null)
            {
                if (game.GameDelegate.OnScenarioActionCreate != null)
                {
                    game.GameDelegate.OnScenarioActionCreate = null;
                }
            }
            game.GameDelegate = null;
            game.MatchFightJudger = null;
            game.MatchFightTimer = null;
            OnVisualUpdate = null;
            OnVisualLateUpdate = null;
            waitForShutdown = null;
        }

        public virtual double GetPredictCheckIntervalTime()
        {
            return 0.3f;
        }

        public void UpdateInput()
        {
            input.Update();
        }

        /// <summary>
        /// The scene preloader and OnAlwaysUpdate run even while paused; nothing after the pause
        /// check does. OnUpdate's returned delta is what OnVisualUpdate listeners receive. Input is
        /// polled here only when prediction is off, and the collision visual and game logic update
        /// before the visual listeners run.
        /// </summary>
        public void Update()
        {
            scenePreload.Update();
            OnAlwaysUpdate();
            if (pause)
                return;

            double delta = OnUpdate();
           
            if (!game.IsOpenPredict())
            {

                input.UpdateKeycode();
                UpdateInput();
            }
            collisionVisual.Update();
            if (game != null)
            {
                game.OnUpdate();
            }
            if (OnVisualUpdate != null)
            {
                OnVisualUpdate(delta);
            }

            // The flag is cleared only once the counter has finished and IsGameFrameRateSmooth
            // holds, so EverybodySceneLoadFinish fires once and is retried every update until
            // then.
            if (everyBodySceneLoadFinished)
            {
                if (counter.Update())
                {
                    if (isLockstepFrameRateSmooth)
                    {
                        if (IsGameFrameRateSmooth())
                        {
                            EverybodySceneLoadFinish();
                            everyBodySceneLoadFinished = false;
                        }
                    }
                }
            }
            // The counter is dropped after it fires, so a delayed shutdown runs OnShutdown once.
            if (waitForShutdown != null)
            {
                if (waitForShutdown.Update())
                {
                    OnShutdown();
                    waitForShutdown = null;
                }
            }
        }

        /// <summary>
        /// Added as-is to the DelayFrame result.
        /// </summary>
        public int AdjustFrame = 0;
        public int MaxUpdateDeltaFrame = 3;
        private double PredictInterval = 0.1f;
        private double tempPredictTime = 0;

        /// <summary>
        /// Turns heartbeat plus one frame time (ms, truncated to whole ms) into frames at
        /// Config.FRAME_RATE, rounds, then adds one and AdjustFrame. For example, a 100 ms
        /// heartbeat, a 33 ms frame and a rate of 30 give 133*30/1000 = 3.99, which rounds to 4, so
        /// the delay is 5 with AdjustFrame 0. Engine delta is used only while
        /// everyBodySceneLoadFinished is set, which Update clears after the post-load finish;
        /// otherwise Config.FRAME_TIME is used.
        /// </summary>
        public int DelayFrame
        {
            get
            {                
                double frameTime = 0;
                if (everyBodySceneLoadFinished)
                    frameTime = (long)((GetEngineDeltaTime()) * 1000);
                else
                    frameTime = (long)(Config.FRAME_TIME * 1000);
                double totaltime = game.networkStatus.HEART_BEAT_MS + frameTime;
                //加一怕跑不动,导致输入延迟最大化         
                int delay = (int)Mathf.Round((float)((totaltime) * Config.FRAME_RATE / 1000)) + 1 + AdjustFrame; 
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                    PredictLogManager.GetInstance().AddData(game.Predict_EntityWorld, "delayFrame:" + delay);
                }
                return delay;
            }
        }

        virtual public void CmdsInput()
        { 

        }

        /// <summary>
        /// Each call restarts the countdown; the shutdown itself happens in a later unpaused Update
        /// once the counter completes.
        /// </summary>
        public void StartWaitShutDown()
        {
            waitForShutdown = new Counter(WAIT_SHUTDOWN_TIME);
        }

        public virtual void LateUpdate()
        {
            if (OnVisualLateUpdate != null)
            {
                OnVisualLateUpdate();
            }            
        }

        /// <summary>
        /// Gives the visual world's collision manager its visual before starting the game with the
        /// seed stored by Init.
        /// </summary>
        protected virtual void StartGame()
        {            
            game.Visual_EntityWorld.CollisionManager.Visual = collisionVisual;

            game.StartGame(seed, seed.playerGuid);
        }

        /// <summary>
        /// Queued through the subclass's InputCommand with highPriority and mustInputCmd set.
        /// </summary>
        protected void InputPreloadSceneFinishCommand()
        {
            Command cmd = new Command();
            cmd.input = 33;
            InputCommand(cmd, true, true);
        }

        /// <summary>
        /// Pauses the lockstep update until the preloader calls SceneLoadFinished, which clears the
        /// pause, activates the scene and runs OnLoadFinished.
        /// </summary>
        private void OnRequestLoadScene(int sceneID)
        {
            pause = true;
            scenePreload.OnLoadFinished = SceneLoadFinished;
            scenePreload.StartSceneLoad(sceneID);
            game.SendPassStageToServer();
        }

        private void OnRequestUnLoadScene()
        {      
            scenePreload.UnloadScene(false);            
        }

        private void SceneLoadFinished()
        {            
            pause = false;           
            game.ActiveScene();
            OnLoadFinished();

        }

        /// <summary>
        /// 帧同步认为是所有客户端都载入完成了
        /// </summary>
        protected virtual void OnEverybodySceneLoadFinish()
        {
            // Arms the post-load wait: Update sees this flag, lets the counter run MAX_FRAME_LATER
            // updates, then checks the frame rate.
            everyBodySceneLoadFinished = true;
            counter.Reset(MAX_FRAME_LATER);
            PlaySceneBGM();

        }

        /// <summary>
        /// Music plays only when the game state is not failed and the current scene has a scene
        /// visual.
        /// </summary>
        private void PlaySceneBGM()
        {
            if (game.GameModel.CurGameStateType != GameStateType.GAME_STATE_FAILED && game != null && game.CurScene != null && game.CurScene.SceneVisual != null)
            {
                game.CurScene.SceneVisual.PlaySceneBGM();
            }
        }

        /// <summary>
        /// Notifies OnFrameRateSmooth listeners first, then broadcasts the messages that clear the
        /// loading popup and set up the boost button and popup UI.
        /// </summary>
        public virtual void EverybodySceneLoadFinish()
        {
            if (OnFrameRateSmooth != null)
                OnFrameRateSmooth();

            Broadcast(DgMsgID.ClearPopUI, "UILoadingCtrl");
            Broadcast(DgEntityMsg.InitBoostButton);
            Broadcast(DgEntityMsg.InitUIPopUI);
            Broadcast(MDefault.NetAnalysis_Analyse, "NetAnalysis_Analyse", (object)null);
        }

        public virtual uint GetRelayIp()
        {
            return 0;
        }

        /// <summary>
        /// 暂停同步逻辑
        /// </summary>
        /// <param name="pause"></param>
        private void OnPause(bool pause)
        {
            // Shares the pause flag with scene loading, so whichever of OnPause or
            // SceneLoadFinished runs last decides whether Update proceeds.
            this.pause = pause;
            
            if (LSLogger.ENABLE_DEBUGLOG)
            {
                if (game.DebugLogger != null)
                    game.DebugLogger.LogDebugTimeFormat(string.Format("pause lockstep update {0}", pause), null, GameLogModule.lockstep);
            }
        }

        /// <summary>
        /// Smooth means the last delta is under two configured frame times, for example below 0.066
        /// s if FRAME_TIME were 0.033.
        /// </summary>
        private bool IsGameFrameRateSmooth()
        {
            return game.GameModel.deltaTime < Config.FRAME_TIME * 2;
        }

        public virtual void SetFrameFetchTimeScale()
        {
        }

        public virtual string GetSdkPingLogStr()
        {
            return "";
        }

        static public bool isFrameChasing = true;

       

        /// <summary>
        /// Builds a report only when a debug logger exists and debug logging is enabled; otherwise
        /// returns null. The MD5 is taken over the logger's frame key data, so equal key data on a
        /// frame gives equal hashes. It also writes isOver into GameModel.bGameOver, and when
        /// isOver is set it notifies OnVerifyFinish after the key-frame listeners.
        /// </summary>
        public FrameStateInfo SendFrameState(bool isOver = false)
        {
            if (game.DebugLogger != null && LSLogger.ENABLE_DEBUGLOG)
            {
                FrameStateInfo info = new FrameStateInfo();
                info.playerId = game.BattleSeedData.playerGuid;
                info.roomId = game.BattleSeedData.roomID; 
                info.frameNo = game.GameModel.FRAME_NO;
                info.frameKeyData = game.DebugLogger.FrameKeyData;
                info.frameMD5 = EncryptUtil.MD5Encrypt(game.DebugLogger.FrameKeyData);
                info.game_guid = game.GameModel.game_guid;
                info.begin_time = game.GameModel.begin_time;
                info.game_type = game.BattleSeedData.type;
                info.bGameOver = game.GameModel.bGameOver = isOver;
                if (OnKeyFrameState != null)
                {
                    OnKeyFrameState(info);
                }
                if (isOver)
                {
                    if (OnVerifyFinish != null)
                    {
                        OnVerifyFinish(game.GameModel.game_guid);                        
                    }
                }

                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("[{0}]{1}\r\n{2}", info.frameNo, info.frameMD5, info.frameKeyData), null, GameLogModule.frame_key_data);
                    game.DebugLogger.LogDebug(string.Format("[{0}]{1}", info.frameNo, info.frameMD5), null, GameLogModule.frame_md5);
                }

                return info;
            }
            return null;
        }

        /// <summary>
        /// Sends only when a debug logger exists and the battle server connection is up; the reply
        /// comes through the given callback, not a return value.
        /// </summary>
        public void SendFrameStateNet(net.Controller.MessageCBDelegate callback)
        {
            if (game.DebugLogger != null)
            {
                if (RpcNet.Instance.IsConnect(ServerType.服战斗服务器) && RpcNet.Instance.bConnectBattle)
                {
                    protocol.C2GFrameCheckReportRequest request = new protocol.C2GFrameCheckReportRequest();
                    request.frame_no = (int)game.GameModel.FRAME_NO;
                    request.check_data = EncryptUtil.MD5Encrypt(game.DebugLogger.FrameKeyData);

                    RpcNet.stubBS.FrameCheckReport(RpcNet.Instance.SetCallBack(callback, ServerType.服战斗服务器), request, null);
                }
            }
        }

        public void ResFrameCheckReport(
            ProtoBuf.IExtensible requestStub,
            ProtoBuf.IExtensible responseStub,
            ProtoBuf.IExtensible errorStub)
        {
            if (errorStub != null)
            {
            }
        }

        /// <summary>
        /// Exceptions from printing are logged, and whatever text was built before the failure is
        /// returned.
        /// </summary>
        public string PrintBattleSeed(LSBattleSeedData seed)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                LSUtils.PrintObject(typeof(LSBattleSeedData), seed, sb);
            }
            catch (Exception ex)
            {
                LSLog.LogError(ex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Uses BinaryFormatter, so LSBattleSeedData and everything it references must be
        /// serializable or Serialize throws.
        /// </summary>
        public byte[] SerializeBattleSeed(LSBattleSeedData seed)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Serialize(ms, seed);
                return ms.GetBuffer();
            }

        }

        public string PrintCSFrame(cs_relay.CSFrame frame)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                LSUtils.PrintObject(typeof(cs_relay.CSFrame), frame, sb);
            }
            catch (Exception ex)
            {
                LSLog.LogError(ex);
            }
            return sb.ToString();
        }

        public byte[] SerializeCSFrame(cs_relay.CSFrame frame)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter f = new BinaryFormatter();
                f.Serialize(ms, frame);
                return ms.GetBuffer();
            }
        }
    }

}
