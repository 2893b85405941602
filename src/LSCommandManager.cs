/*
 * Files player input commands by frame and seat, forwards each command to its registered handlers,
 * records per-frame player positions, and runs scheduled logic commands when the world reaches
 * their frame. InputCommand picks the frame from the world this manager belongs to, caches the
 * command, and then calls the seat's handler followed by the all-seats handler. LogicCommand
 * values arrive through the GameOverCommand message and are kept in logicCommands. UpdateLockstep
 * runs every one whose ExecuteFrameIndex equals the current frame, either through its callback or
 * according to its type.
 */
using System;
using System.Collections.Generic;
using GameData;

namespace BattleLogic
{
    /// <summary>
    /// A logic action scheduled for ExecuteFrameIndex. When onCallback is set, it receives the
    /// world and args; otherwise commandType chooses the built-in action.
    /// </summary>
    public class LogicCommand
    {
        public LogicCommandType commandType;
        public object[] args;
        public int ExecuteFrameIndex;
        public Action<LSEntityWorld, object[]> onCallback;
    }

    public class LSCommandManager : LSBase_Entity
    {
        public delegate void Delegate_OnCommand(Command cmd);
        public delegate void Delegate_OnEverybodyCommand(int seatIndex, Command cmd);
        /// <summary>
        /// Called for every input command, after the seat's own handler, with the seat index.
        /// </summary>
        public Delegate_OnEverybodyCommand OnEverybodyCommand;

        /// <summary>
        /// Holds one combined delegate per seat; the entry is removed when its last handler is
        /// unregistered.
        /// </summary>
        protected Dictionary<int, Delegate_OnCommand> dictCommandHandlers = new Dictionary<int, Delegate_OnCommand>(); //key玩家位置索引
        /// <summary>
        /// Inner lists keep commands in arrival order.
        /// </summary>
        public Dictionary<int, Dictionary<int, List<Command>>>
            dictCommandCaches = new Dictionary<int, Dictionary<int, List<Command>>>(); //key帧号 key2座位索引
        
        /// <summary>
        /// Frame → seat → position of that seat's current entity, filled by RecordAssistData.
        /// </summary>
        public Dictionary<int, Dictionary<int, AssistState>> dictAssistCaches = new Dictionary<int, Dictionary<int, AssistState>>();
        public List<LogicCommand> logicCommands = new List<LogicCommand>();

        public LSCommandManager(){}
        /// <summary>
        /// Only this constructor subscribes to the logic-command message; an instance made with the
        /// parameterless one receives none until RegisterLogicCommand is called.
        /// </summary>
        public LSCommandManager(LSEntityWorld entityWorld) : base(entityWorld) { RegisterLogicCommand(); }

        #region 操作指令对外接口

        /// <summary>
        /// Adds dlg to the seat's multicast delegate, so several handlers per seat run in
        /// registration order.
        /// </summary>
        public void RegistCommandHandler(int seatIndex, Delegate_OnCommand dlg)
        {
            if (dictCommandHandlers.ContainsKey(seatIndex))
                dictCommandHandlers[seatIndex] += dlg;
            else
                dictCommandHandlers.Add(seatIndex, dlg);
        }

        /// <summary>
        /// When -= leaves no handler, the delegate becomes null and the seat entry is removed.
        /// </summary>
        public void UnregisterCommandHandler(int seatIndex, Delegate_OnCommand dlg)
        {
            if (dictCommandHandlers.ContainsKey(seatIndex))
            {
                dictCommandHandlers[seatIndex] -= dlg;
                if (dictCommandHandlers[seatIndex] == null)
                {
                    dictCommandHandlers.Remove(seatIndex);
                }
            }
        }

        /// <summary>
        /// Files cmd under the predict frame if this manager belongs to the prediction world,
        /// otherwise under the current frame, raised to cmd.ExecuteFrameIndex when that is later.
        /// Example: current frame 100 with ExecuteFrameIndex 98 files under 100; with
        /// ExecuteFrameIndex 103 it files under 103. Handlers run at once, whatever frame the
        /// command is filed under.
        /// </summary>
        public void InputCommand(Command cmd, int seatIndex)
        {
            int frame;
            if (this.EntityWorld == this.game.Predict_EntityWorld)
            {
                frame = this.game.GameModel.PredictFrameIndex;
            }
            else
            {
                frame = this.game.GameModel.CurFrameIndex;
            }

            if (frame < cmd.ExecuteFrameIndex)
                frame = cmd.ExecuteFrameIndex;

            Dictionary<int, List<Command>> dict = null;
            if (!dictCommandCaches.TryGetValue(frame, out dict))
            {
                dict = new Dictionary<int, List<Command>>();
                dictCommandCaches.Add(frame, dict);
            }

            List<Command> listCmd = null;
            if (!dict.TryGetValue(seatIndex, out listCmd))
            {
                listCmd = new List<Command>();
                dict.Add(seatIndex, listCmd);
            }
            listCmd.Add(cmd);

            if (dictCommandHandlers.ContainsKey(seatIndex))
            {
                if (PredictLogManager.GetInstance().PredictCommandLog)
                {
                }
                
                Delegate_OnCommand handler = dictCommandHandlers[seatIndex];
                handler(cmd);
            }

            if (OnEverybodyCommand != null)
            {
                OnEverybodyCommand(seatIndex, cmd);
            }
        }

        /// <summary>
        /// Snapshots the position of each seeded player's current entity for the current frame.
        /// Calling it twice in one frame reuses the AssistState objects and overwrites Pos.
        /// </summary>
        public void RecordAssistData()
        {
            int frame = EntityWorld.GetFrameIndex();
            Dictionary<int, AssistState> dict;
            if(!dictAssistCaches.TryGetValue(frame, out dict))
            {
                dict = new Dictionary<int, AssistState>();
                dictAssistCaches.Add(frame, dict);
            }
            var playerList = game.BattleSeedData.listPlayerSeeds;
            for (int i = 0; i < playerList.Count; i++)
            {
                var data = playerList[i];
                int index = data.seatIndex;
                AssistState state;
                if(!dict.TryGetValue(index, out state))
                {
                    state = new AssistState();
                    dict.Add(index,state);
                }
                LSEntity ent = EntityWorld.PlayerTeamManager.GetTeamBySeatIndex(index).CurEntity;
                state.Pos = ent.Transform.Pos;
            }
        }

        #endregion
        
        #region 逻辑处理操作指令
        /// <summary>
        /// Routes GameOverCommand messages that carry a LogicCommand to OnLogicCommand.
        /// </summary>
        public void RegisterLogicCommand()
        {
            RegisterMsg<LogicCommand>((int)lsMsgID.GameOverCommand,OnLogicCommand);
        }
        /// <summary>
        /// Queues the command; it runs when UpdateLogicCommand reaches its frame.
        /// </summary>
        public void OnLogicCommand(LogicCommand logicCommand)
        {
            logicCommands.Add(logicCommand);
        }

        /// <summary>
        /// Runs the command's callback; a command without one is done by its type: Set_Player_AI
        /// (args[0] whether to enable), Refresh_Player_Enter and Set_Entity_GameOver.
        /// </summary>
        public void DoLogicCommand(LogicCommand logicCommand)
        {
            if (logicCommand.onCallback!=null)
            {
                logicCommand.onCallback(EntityWorld,logicCommand.args);
            }
            else if (logicCommand.commandType == LogicCommandType.Set_Player_AI)
            {
                // The cast requires args[0] to be a boxed bool; any other value throws.
                SetPlayerAI(EntityWorld, (bool)logicCommand.args[0]);
            }
            else if (logicCommand.commandType == LogicCommandType.Refresh_Player_Enter)
            {
                RefreshPlayer(EntityWorld);
            }
            else if (logicCommand.commandType == LogicCommandType.Set_Entity_GameOver)
            {
                SetEntity_GameOver(EntityWorld);
            }
        }
        public void UpdateLockstep()
        {
            UpdateLogicCommand();
        }

        /// <summary>
        /// Runs every queued command whose ExecuteFrameIndex equals the current frame. Commands are
        /// not removed, so a command runs each time this is called while the world is at its frame.
        /// </summary>
        public void UpdateLogicCommand()
        {
            for (int i = 0; i < logicCommands.Count; i++)
            {
                if (logicCommands[i].ExecuteFrameIndex == EntityWorld.GetFrameIndex())
                {
                    DoLogicCommand(logicCommands[i]);
                }
            }
        }

        /// <summary>
        /// Applies the same frame match as UpdateLogicCommand without running anything.
        /// </summary>
        public bool ExistLogicCommand()
        {
            for (int i = 0; i < logicCommands.Count; i++)
            {
                if (logicCommands[i].ExecuteFrameIndex == EntityWorld.GetFrameIndex())
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Enabling turns AI on for robot players, and for all players when the IS_OPEN_PLAYER_AI
        /// setting is above 0; every other player has AI switched off. Disabling switches AI off
        /// for all players.
        /// </summary>
        private void SetPlayerAI(LSEntityWorld entityWorld, bool enable)
        {
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(entityWorld, string.Format("LSDelegateContainer_Pvp SetPlayerAI enable:{0}", enable));
            }
            //先做玩家技能AI设置

            List<LSEntity> playerList = entityWorld.EntityCollection.Player;
            for (int i = 0; i < playerList.Count; i++)
            {
                if (enable)
                {
                    if (playerList[i].IsRobot||IsEnablePlayerAI())
                    {
                        playerList[i].AISystem.SetEnableAI(true);
                    }
                    else
                    {
                        playerList[i].AISystem.SetEnableAI(false);
                    }
                }
                else 
                {
                    playerList[i].AISystem.SetEnableAI(false);
                }
            }
        }

        private bool IsEnablePlayerAI()
        {
            // Any value of the IS_OPEN_PLAYER_AI setting above 0 counts as on.
            return GameData.GameHotMiscManager.Instance().GetHotMiscIntValue(GameData.GameHotMiscType.IS_OPEN_PLAYER_AI) > 0;
        }

        private void SetEntity_GameOver(LSEntityWorld entityWorld)
        {
            /*
             *  设置AI不可用
             */
            entityWorld.EntityCollection.SetAllEntityAIEnbale(false);
            /*
             *  设置角色无敌
             */
            entityWorld.EntityCollection.SetAllEntityMakeGod(true);
        }
        
        void RefreshPlayer(LSEntityWorld entityWorld)
        {
        }
        
    }

    

    /// <summary>
    /// Position snapshot of one seat's entity at one frame.
    /// </summary>
    public class AssistState
    {
        public LSVector Pos;
    }
}
