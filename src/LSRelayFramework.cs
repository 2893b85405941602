using System.Collections.Generic;
using GameData;
using net;

namespace BattleLogic
{
    /// <summary>
    /// Frame loop of a battle run as the relay client (LS_FRAMEWORK_TYPE.LFT_RELAY): the seat's
    /// commands go to the relay, and the main world runs a frame only when the relay has sent it
    /// back, with every seat's commands for it. The predict world runs ahead on the seat's own
    /// commands as in LSLocalFramework, and the game rolls it back where the relay's frames differ.
    /// StartGame opens the relay client's status, fps and log files for this type; the relay's
    /// frames are written to the lockstep library's own log (FrameSyncLogger_Inner) when the server
    /// allows logging.
    /// </summary>
    public class LSRelayFramework : LSLocalFramework
    {
        private LocalRelay<Command> m_relay;
        private LSLostRateStat m_lostRateStat;
        private FrameSyncLogger_Inner m_frameSyncLogger;

        public LSRelayFramework(LSGame game, LocalRelay<Command> relay) : base(game)
        {
            m_relay = relay;
        }

        protected override LS_FRAMEWORK_TYPE FrameworkType
        {
            get { return LS_FRAMEWORK_TYPE.LFT_RELAY; }
        }

        /// <summary>
        /// The relay client predicts: the predict world exists before StartGame, which starts its
        /// frame, its status, fps and log files; the lockstep library's own log opens before.
        /// </summary>
        protected override void OnInit()
        {
            if (!game.IsOpenPredict())
                game.StartPredict();
            if (GameLogManager.canLogBySever)
            {
                m_frameSyncLogger = new FrameSyncLogger_Inner(
                    string.Format("{0}{1}/{2}/", LoggerConfig.OutstepPath, seed.playerGuid, seed.roomID),
                    string.Format("framesync_{0}_{1}_{2}.log", seed.roomID, seed.playerGuid, System.DateTime.Now.ToString("MM-dd-HH-mm-ss")), true);
            }
            base.OnInit();
        }

        protected override void OnDestory()
        {
            base.OnDestory();
            if (m_frameSyncLogger != null)
            {
                m_frameSyncLogger.Shutdown();
                m_frameSyncLogger = null;
            }
        }

        /// <summary>
        /// One frame time of the relay: it closes its next frame, the lost-rate probe (when started)
        /// goes out, and every frame come back by now runs on the main world, the predict world
        /// first reaching it; while none has come back the predict world still runs ahead.
        /// </summary>
        protected override void UpdateFrameTime()
        {
            m_relay.Tick();
            if (m_lostRateStat != null)
                m_lostRateStat.UpdateLockStep();

            bool received = false;
            LocalRelay<Command>.Frame frame;
            while (!bStopLockstep && m_relay.TryReceive(out frame))
            {
                received = true;
                LogFrame(frame);
                for (int i = 0; i < frame.commands.Count; i++)
                {
                    Command cmd = frame.commands[i].Value;
                    cmd.ExecuteFrameIndex = frame.frameNo;
                    QueueCommand(frame.commands[i].Key, cmd);
                }
                base.UpdateFrameTime();
            }
            if (!received && !bStopLockstep && game.IsOpenPredict())
                UpdatePredictFrames();
        }

        private void LogFrame(LocalRelay<Command>.Frame frame)
        {
            if (m_frameSyncLogger == null)
                return;
            m_frameSyncLogger.LogDebug(string.Format("[relay frame {0}] commands:{1} main:{2} predict:{3}",
                frame.frameNo, frame.commands.Count, game.GameModel.CurFrameIndex, game.GameModel.PredictFrameIndex));
            for (int i = 0; i < frame.commands.Count; i++)
            {
                Command cmd = frame.commands[i].Value;
                m_frameSyncLogger.LogDebug(string.Format("    seat:{0} type:{1} input:{2} moveAngle:{3} asked for:{4}",
                    frame.commands[i].Key, cmd.type, cmd.input, cmd.moveAngle, cmd.ExecuteFrameIndex));
            }
        }

        /// <summary>
        /// The seat's command goes to the relay from this seat (its own seatIndex stays the seat it
        /// is for), asking for its ExecuteFrameIndex, stamped with the time it is sent (the network
        /// status measures the ping from it when it comes back).
        /// </summary>
        protected override void SendCommand(Command cmd)
        {
            cmd.sendCmdTime = LSGame.CurSysTime;
            m_relay.Send(seed.selfSeatid, cmd.ExecuteFrameIndex, cmd);
        }

        /// <summary>
        /// Starts measuring the relay's losses: a probe command goes out each frame time and is
        /// counted when it comes back (LSLostRateStat).
        /// </summary>
        public override void StartLostRateTest()
        {
            if (m_lostRateStat == null)
                m_lostRateStat = new LSLostRateStat(game);
        }
    }
}
