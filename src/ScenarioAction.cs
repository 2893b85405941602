/*
 * Base for one action of a scenario step, identified by scenario id, step index, action index and
 * create type. Start records these values and subscribes to the main world's every-player command
 * event and to the game delegate's own-command callback. UpdateLockstep then waits the actor's
 * delay in frames before OnStart and runs OnUpdate on each later frame. A subclass sends its
 * ScenarioAction command through InputScenarioCmd, which is resent every LS_FRAME_RATE frames
 * until the local seat's copy is seen. Incoming commands mark seats in dictSync, and
 * CheckIsAllFinish sets the finished flag and unsubscribes.
 */
using System.Collections.Generic;
using GameData;
namespace BattleLogic
{
    public abstract class ScenarioAction : LSBase
    {
        protected ActorUnit    actorUnit;
        protected int          scenarioID;
        protected byte         stepIndex;
        protected byte         actionIndex;
        private   bool         m_isFinished;

        protected ScenairoCreateType type;
        
        protected Command            cmd;

        protected bool isFinished
        {
            get { return m_isFinished; }
            set { m_isFinished = value; }
        }

        /// <summary>
        /// Set once this action's own command comes back for the local seat; OnUpdate's resending
        /// stops then.
        /// </summary>
        protected bool isSelfCmdRecv = false;
        
        private int  reportActionCmdTime   = 0;
        protected bool isSendInputCommand = false;

        /// <summary>
        /// Seat index -&gt; whether that seat's ScenarioAction command for this action has arrived;
        /// each Start rebuilds it.
        /// </summary>
        private Dictionary<int, bool> dictSync = new Dictionary<int, bool>();
        private int                   selfSeatID;

        protected abstract void OnStart(ActorUnit actorUnit);

        public ScenarioAction(LSGame game) : base(game)
        {
            
        }

        // 由执行者主动触发当前行为
        public void Start(ActorUnit actorUnit, int scenarioID, byte stepIndex, byte actionIndex, ScenairoCreateType type = ScenairoCreateType.LOCAL)
        {
            // Broadcast before any field is set, so listeners run while this action still holds
            // its previous values.
            Broadcast(DgMsgID.ACTOR_ACTION_PERFORM_END);

            this.actorUnit = actorUnit;
            // Seconds become whole frames by truncation: at 20 frames per second, a delay of 0.52
            // gives 10, because the cast drops 0.4.
            delayTime            = (int)(actorUnit.fDelayTime * LSDefine.LS_FRAME_RATE);
            this.scenarioID   = scenarioID;
            this.stepIndex    = stepIndex;
            this.actionIndex  = actionIndex;
            this.type         = type;

            //全员共享指令广播
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnEverybodyCommand;
            // The OnEverybodyCommand subscription above is removed only in CheckIsAllFinish. The
            // local seat index lets SetSyncActionFinished recognise this client's own command.
            selfSeatID                                              =  game.Main_EntityWorld.EntitySelf.SeatIndex;
            int seatCount = game.BattleSeedData.listPlayerSeeds.Count;
            dictSync.Clear();
            // One entry per player seed, keyed 0 to count-1, all false. With 3 seeds the keys are
            // 0, 1 and 2, and a command from any other seat index throws KeyNotFoundException in
            // SetSyncActionFinished.
            for (int i = 0; i < seatCount; i++)
            {
                dictSync.Add(i, false);
            }

            if (game.GameDelegate != null)
                game.GameDelegate.OnScenarioActionCmdRecv += OnScenarioActionCmdRecv;
        }

        public virtual void DoEnd()
        {
            
        }
        
        public virtual bool IsFinished()
        {
            return isFinished;
        }

        public virtual bool IsAutoEnd()
        {
            return actorUnit.bAutoEnd;
        }

        private void OnScenarioActionCmdRecv(int scenarioID, byte stepIndex, byte actionIndex,byte createType)
        {
            // Reacts only to the action this instance sent, whose fields InputScenarioCmd wrote
            // into cmd; the handler unsubscribes itself after the first match.
            if(cmd.scenarioID == scenarioID && cmd.scenarioStepIndex == stepIndex && 
               cmd.scenarioActionIndex == actionIndex && cmd.scenarioCreateType == createType)
            {
                isSelfCmdRecv = true;
                game.GameDelegate.OnScenarioActionCmdRecv -= OnScenarioActionCmdRecv;
            }
        }
        
        private int delayTime = 0;
        private int accTime   = 0;
        private bool started        = false;

       //引擎统一调用update，逻辑层禁止直接使用
        public void UpdateLockstep()
        {
            // With delayTime 0, OnStart and OnUpdate both run on the first call. With delayTime 3,
            // the first two calls only count accTime up, and on the third accTime reaches 3, so
            // OnStart and the first OnUpdate run in that same call.
            if (!started)
            {
                if (delayTime == 0)
                {
                    OnStart(actorUnit);
                    started = true;
                }
                else if (accTime < delayTime)
                {
                    accTime++;
                    if (accTime >= delayTime)
                    {
                        OnStart(actorUnit);
                        started = true;
                    }
                }
            }

            if (started)
            {
                OnUpdate();
            }
        }
        
       //Script开放的calllback代码
        protected virtual void OnUpdate()
        {
            // Resending starts only after a first InputScenarioCmd has set isSendInputCommand, and
            // repeats every LS_FRAME_RATE updates until isSelfCmdRecv is set. A subclass that
            // overrides this must call base to keep it.
            if (isSelfCmdRecv == false&&isSendInputCommand==true)
            {
                reportActionCmdTime++;

                if (reportActionCmdTime >= LSDefine.LS_FRAME_RATE)
                {
                    InputScenarioCmd();
                    reportActionCmdTime = 0;
                }
            }
        }

        protected virtual void InputScenarioCmd()
        {
            isSendInputCommand = true;
            cmd.type                = (byte)CommandType.ScenarioAction;
            cmd.scenarioID          = scenarioID;
            cmd.scenarioStepIndex   = stepIndex;
            cmd.scenarioActionIndex = actionIndex;
            cmd.scenarioCreateType  = (byte)type;
            
            // Both flags are passed true on every send, whether first send or resend.
            game.lsFramework.InputCommand(cmd, mustInputCmd: true, sendNow: true);
        }

        private void OnEverybodyCommand(int seatIndex, Command cmd)
        {
            if (cmd.type == (byte)CommandType.ScenarioAction)
            {
                SetSyncActionFinished(seatIndex, cmd.scenarioID, cmd.scenarioStepIndex, cmd.scenarioActionIndex, cmd.scenarioCreateType);
            }
            else if (cmd.type == (byte)CommandType.SkipScenario)
            {
                // Skip commands never finish a GLOBAL_SHARED action; for other types they only
                // trigger a re-check of dictSync and of skip and offline states.
                if (type == ScenairoCreateType.GLOBAL_SHARED)
                {
                    //Skip不终止全局光灵
                    return;
                }

                CheckIsAllFinish();
            }
        }

        private void CheckIsAllFinish()
        {
            // Finished is set as soon as one seat is either marked in dictSync or reported skipped
            // or offline by scenarioManager; with an empty dictSync nothing finishes. Example:
            // seats 0 and 1, seat 0 unmarked and seat 1 skipped, gives finished.
            bool IsAllFinish = false;
            foreach (var pair in dictSync)
            {
                int   key  = pair.Key;
                bool  value = pair.Value;
                if (value||game.scenarioManager.IsSeatSkipOrOffline(key))
                {
                    IsAllFinish = true;
                    break;
                }
            }
            if (IsAllFinish)
            {
                isFinished = true;
                game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnEverybodyCommand;
            }
        }

        public void SetSyncActionFinished(int seatIndex, int scenarioID, byte stepIndex, byte actionIndex,byte createType)
        {
            // Commands for any other scenario, step, action or create type are ignored, so several
            // actions can share the event.
            if(this.scenarioID        != scenarioID) return;
            if(this.stepIndex        != stepIndex) return;
            if(this.actionIndex        != actionIndex) return;
            if((byte)this.type        != createType) return;

            // Only the first command from each seat counts, so the own-seat callback fires at most
            // once per Start.
            if (dictSync[seatIndex] == false)
            {
                dictSync[seatIndex] = true;
                CheckIsAllFinish();
                
                if (selfSeatID == seatIndex)
                {
                    // Invoking the delegate reaches the OnScenarioActionCmdRecv handler subscribed
                    // in Start, which sets isSelfCmdRecv when the ids match cmd.
                    if (game.GameDelegate!=null&&game.GameDelegate.OnScenarioActionCmdRecv != null)
                    {
                        game.GameDelegate.OnScenarioActionCmdRecv(scenarioID, stepIndex, actionIndex,createType);
                    }
                }
            }
        }
    }
}
