using System.Collections.Generic;
using GameData;
using UnityEngine;

namespace BattleLogic
{
    /// <summary>
    /// Frame loop for a battle that runs on this machine with no relay (LS_FRAMEWORK_TYPE.LFT_PVS).
    /// Commands wait in a queue for the frame they are due; each Update turns the elapsed engine time
    /// into whole lockstep frames and runs them, feeding the due commands to the main world first.
    /// The game starts as soon as the framework is initialized; scene loading then goes through the
    /// visual preload as in LSFramework.
    /// When the game predicts, the predict world runs ahead of the main world on the local seat's
    /// commands, at most GetPredictCheckIntervalTime ahead; the game's own check on each main frame
    /// rolls it back when the main world's commands or positions differ from the predicted ones.
    /// </summary>
    public class LSLocalFramework : LSFramework
    {
        /// <summary>
        /// Queued commands by the frame they run on, earliest first, each with the seat it came from.
        /// </summary>
        private SortedDictionary<int, List<KeyValuePair<int, Command>>> m_dictPendingCommands = new SortedDictionary<int, List<KeyValuePair<int, Command>>>();
        /// <summary>
        /// The same commands by frame for the predict world, which reaches their frames first.
        /// </summary>
        private SortedDictionary<int, List<Command>> m_dictPendingPredictCommands = new SortedDictionary<int, List<Command>>();
        /// <summary>
        /// Elapsed time not yet turned into a lockstep frame, in seconds.
        /// </summary>
        private double m_frameTimeLeft = 0;

        public LSLocalFramework(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// The framework type StartGame reads: a local battle.
        /// </summary>
        protected virtual LS_FRAMEWORK_TYPE FrameworkType
        {
            get { return LS_FRAMEWORK_TYPE.LFT_PVS; }
        }

        /// <summary>
        /// Marks the game with the framework type and starts it; StartGame reads the type.
        /// </summary>
        protected override void OnInit()
        {
            game.GameModel.CurFrameworkType = (int)FrameworkType;
            game.GameModel.fixedDeltaTime = (float)Config.FRAME_TIME;
            game.GameDelegate.OnGameOver += OnGameOver;
            AddListener<List<DropItemData>>(DgMsgID.DropItem, OnLocalDropItems);
            // The client makes the effect manager at start; effects (a missile's launch effect, …) go to it.
            if (AbstractVisual.EffectManager.Instance() == null)
                AbstractVisual.EffectManager.CreateInstance();
            StartGame();
        }

        protected override void OnDestory()
        {
            if (game.GameDelegate != null)
            {
                game.GameDelegate.OnGameOver -= OnGameOver;
            }
            RemoveListener<List<DropItemData>>(DgMsgID.DropItem, OnLocalDropItems);
            m_dictPendingCommands.Clear();
            m_dictPendingPredictCommands.Clear();
        }

        /// <summary>
        /// A monster's drops (LSMonsterDrop) are local: the client hands them straight back to the
        /// battle's drop control as local event drops.
        /// </summary>
        private void OnLocalDropItems(List<DropItemData> items)
        {
            Broadcast((DgMsgID)protocol.S2C_RawData.S2CLocalDropEventItems, items);
        }

        /// <summary>
        /// The engine's last frame time, which the program running the battle sets.
        /// </summary>
        public override double GetEngineDeltaTime()
        {
            return Time.deltaTime;
        }

        /// <summary>
        /// No frames run after shutdown.
        /// </summary>
        protected override void OnShutdown()
        {
            bStopLockstep = true;
        }

        /// <summary>
        /// Runs one lockstep frame for each frame time gathered, at most MaxUpdateDeltaFrame per
        /// call; the rest waits for the next call.
        /// </summary>
        protected override double OnUpdate()
        {
            double delta = GetEngineDeltaTime();
            game.GameModel.deltaTime = (float)delta;
            game.GameModel.unscaledDeltaTime = (float)delta;
            game_update_idx++;

            if (bStopLockstep)
                return delta;

            elapseTime += delta * frameFetchTimeScale;
            m_frameTimeLeft += delta * frameFetchTimeScale;
            int count = 0;
            while (m_frameTimeLeft >= Config.FRAME_TIME && count < MaxUpdateDeltaFrame && !bStopLockstep)
            {
                m_frameTimeLeft -= Config.FRAME_TIME;
                UpdateFrameTime();
                count++;
            }
            if (count > 0)
                main_zong_update++;
            return delta;
        }

        /// <summary>
        /// One frame time: the predict world runs ahead as far as it may, then the main world runs
        /// its next frame.
        /// </summary>
        protected virtual void UpdateFrameTime()
        {
            if (game.IsOpenPredict())
                UpdatePredictFrames();
            UpdateLockstepFrame();
        }

        /// <summary>
        /// Advances the frame index, gives the main world the commands due on it, then runs the
        /// game's lockstep update.
        /// </summary>
        protected void UpdateLockstepFrame()
        {
            game.UpdateFrameIndex();
            int frame = game.GameModel.CurFrameIndex;
            game.GameModel.FRAME_NO = (uint)frame;

            List<KeyValuePair<int, Command>> listCmd;
            if (m_dictPendingCommands.TryGetValue(frame, out listCmd))
            {
                m_dictPendingCommands.Remove(frame);
                for (int i = 0; i < listCmd.Count; i++)
                {
                    game.Main_EntityWorld.CommandManager.InputCommand(listCmd[i].Value, listCmd[i].Key);
                }
            }

            game.UpdateLockstep();
            main_normal_update++;
        }

        /// <summary>
        /// Before main frame CurFrameIndex + 1 runs, the predict world must have run it (the game's
        /// rollback check compares that frame); it then goes on ahead, at most MaxUpdateDeltaFrame
        /// frames a call, until it leads by GetPredictCheckIntervalTime.
        /// </summary>
        protected void UpdatePredictFrames()
        {
            int nextFrame = game.GameModel.CurFrameIndex + 1;
            int lastFrame = nextFrame + (int)System.Math.Round(GetPredictCheckIntervalTime() * Config.FRAME_RATE);
            int count = 0;
            while (game.GameModel.PredictFrameIndex < nextFrame
                || (game.GameModel.PredictFrameIndex < lastFrame && count < MaxUpdateDeltaFrame))
            {
                CmdsInput();
                int frame = game.GameModel.PredictFrameIndex + 1;
                Dictionary<int, List<Command>> dictCommands = null;
                List<Command> listCmd;
                if (m_dictPendingPredictCommands.TryGetValue(frame, out listCmd))
                {
                    m_dictPendingPredictCommands.Remove(frame);
                    dictCommands = new Dictionary<int, List<Command>>();
                    for (int i = 0; i < listCmd.Count; i++)
                    {
                        List<Command> seatCmds;
                        if (!dictCommands.TryGetValue(seed.selfSeatid, out seatCmds))
                        {
                            seatCmds = new List<Command>();
                            dictCommands.Add(seed.selfSeatid, seatCmds);
                        }
                        seatCmds.Add(listCmd[i]);
                    }
                }
                game.PredictReInputCommand(dictCommands, PredictUpdateType.PUT_Normal);
                predict_normal_update++;
                count++;
            }
            predict_zong_update++;
        }

        /// <summary>
        /// While the game predicts, LSFramework.Update leaves the input alone; it is read here,
        /// before each predicted frame, so its commands are due on that frame in both worlds.
        /// </summary>
        public override void CmdsInput()
        {
            input.UpdateKeycode();
            UpdateInput();
        }

        protected override void OnAlwaysUpdate()
        {
        }

        /// <summary>
        /// There is no relay whose losses could be measured.
        /// </summary>
        public override void StartLostRateTest()
        {
        }

        /// <summary>
        /// A local battle keeps no record to save.
        /// </summary>
        public override void SaveVideo()
        {
        }

        /// <summary>
        /// Tells the lockstep that this seat has loaded the scene.
        /// </summary>
        protected override void OnLoadFinished()
        {
            InputPreloadSceneFinishCommand();
        }

        /// <summary>
        /// Queues the command from the local seat for its ExecuteFrameIndex, or for the next frame
        /// when that one has passed; it reaches the local seat's command handlers (its own seatIndex is
        /// what the command carries, e.g. the team mate a revive command is for); a predicting game queues it for the predict world too.
        /// Unless mustInputCmd, it is dropped while the game takes no input.
        /// With no relay, priority and sending at once change nothing.
        /// </summary>
        public override void InputCommand(Command cmd, bool highPriority = false, bool mustInputCmd = false, bool sendNow = false)
        {
            if (!mustInputCmd && !game.IsCanInputCommand)
                return;

            int frame = game.GameModel.CurFrameIndex + 1;
            if (cmd.ExecuteFrameIndex > frame)
                frame = cmd.ExecuteFrameIndex;
            cmd.ExecuteFrameIndex = frame;

            SendCommand(cmd);

            List<Command> listCmd;
            // The predict world has already run the frames up to PredictFrameIndex: a command due
            // on one of them is predicted on the next, and the main world's frame check rolls back.
            if (game.IsOpenPredict())
            {
                if (frame <= game.GameModel.PredictFrameIndex)
                    cmd.ExecuteFrameIndex = frame = game.GameModel.PredictFrameIndex + 1;
                if (!m_dictPendingPredictCommands.TryGetValue(frame, out listCmd))
                {
                    listCmd = new List<Command>();
                    m_dictPendingPredictCommands.Add(frame, listCmd);
                }
                listCmd.Add(cmd);
            }
        }

        /// <summary>
        /// Hands the command to the lockstep; with no relay it waits here for its frame.
        /// </summary>
        protected virtual void SendCommand(Command cmd)
        {
            QueueCommand(seed.selfSeatid, cmd);
        }

        /// <summary>
        /// Queues a command from a seat for the main world on its ExecuteFrameIndex.
        /// </summary>
        protected void QueueCommand(int seat, Command cmd)
        {
            List<KeyValuePair<int, Command>> listCmd;
            if (!m_dictPendingCommands.TryGetValue(cmd.ExecuteFrameIndex, out listCmd))
            {
                listCmd = new List<KeyValuePair<int, Command>>();
                m_dictPendingCommands.Add(cmd.ExecuteFrameIndex, listCmd);
            }
            listCmd.Add(new KeyValuePair<int, Command>(seat, cmd));
        }

        private void OnGameOver(LSGame.GameOverResult result)
        {
            bStopLockstep = true;
        }
    }
}
