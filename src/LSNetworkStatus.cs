/*
 * Measures network latency for a lockstep match. After Active, each visual update adds unscaled
 * frame time, and every 3 seconds a heartbeat command of type 19 carrying this seat is sent into
 * the lockstep stream. When that command comes back through OnEverybodyCommand for the same seat,
 * its round trip from sendCmdTime updates the latest, minimum, maximum and two average pings.
 * Separately, the framework pushes the relay ping through OnUpdateNetworkStatusPing, which sets
 * the RPC time-out flag and forwards the sample to WatchDataManager. Deactive undoes each hook, so
 * calls should come in pairs.
 */
using GameData;
using libLockstep;
using net;

namespace BattleLogic
{
    public class LSNetworkStatus : LSBase
    {
        int selfSeatid = 0;
        /// <summary>
        /// A single Command instance is refilled and reused for every heartbeat.
        /// </summary>
        Command heartCmd = new Command();

        /// <summary>
        /// A nonzero value marks a heartbeat still awaiting its echo; OnEverybodyCommand clears it.
        /// </summary>
        long lastSendTime = 0;

        public long HEART_BEAT_MS = 0;

        bool working = false;
        float accTimeForHeartbeat = 0f;
        /// <summary>
        /// In seconds. The constructor starts the accumulator at this value, so the first visual
        /// update after Active sends a heartbeat at once.
        /// </summary>
        readonly float DELTATIME_HEARTBEAT = 3.0f;

        public long AVGPing_Latest
        {
            get { return avgPing_Latest; }
        }
        long avgPing_Latest = 0;
        /// <summary>
        /// This count stops at 9, which turns avgPing_Latest into a moving average that weights
        /// each new sample by one tenth.
        /// </summary>
        uint avgPingCount_Latest = 0;
        uint avgPing_Total = 0;
        uint avgPingCount_Total = 0;
        uint latestPing = 0;
        uint maxPing = 0;
        uint minPing = 0;

        public LSNetworkStatus(LSGame game) : base(game)
        {
            HEART_BEAT_MS = 0;
            accTimeForHeartbeat = DELTATIME_HEARTBEAT;
        }

        public void SetSeatID(int seat)
        {
            selfSeatid = seat;
        }

        public void Active()
        {
            working = true;

            this.game.lsFramework.OnUpdateNetworkStatusPing = OnUpdateNetworkStatusPing;
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnEverybodyCommand;
            
            this.game.lsFramework.OnVisualUpdate += OnVisualUpdate;
        }

        public void Deactive()
        {
            working = false;

            game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnEverybodyCommand;
            
            this.game.lsFramework.OnVisualUpdate -= OnVisualUpdate;
            this.game.lsFramework.OnUpdateNetworkStatusPing = null;
        }

        void OnSendHeartCmd()
        {
            heartCmd.type = 19;
            heartCmd.input = (ushort)selfSeatid;
            this.game.lsFramework.InputCommand(heartCmd, true, true, false);

            // The send time is recorded only when no heartbeat is pending. When one is still
            // outstanding, the earlier send time is kept and latestPing is zeroed.
            if (lastSendTime == 0)
            {
                lastSendTime = LSGame.CurSysTime;
            }
            else
            {
                // 数据包被丢弃了
                latestPing = 0;
            }
        }

        void OnUpdateNetworkStatusPing(long LatestPing2Relay)
        {
            // A relay ping of zero is treated as a time-out and leaves HEART_BEAT_MS at its
            // previous value.
            if (LatestPing2Relay == 0)
            {
                RpcNet.Instance.PingTimeOut = true;
            }
            else
            {
                RpcNet.Instance.PingTimeOut = false;
                HEART_BEAT_MS = LatestPing2Relay;
            }
            
            // 收集绝对时延
            game.WatchDataManager.SetCollectDataFramePing(LatestPing2Relay);

            // 收集社交服
            game.WatchDataManager.SetCollectDataSocialPing(RpcNet.Instance.GetPing(ServerType.SOCIAL, true));
        }

        void OnEverybodyCommand(int seatIndex, Command cmd)
        {
            if (cmd.type == 19 && seatIndex == selfSeatid)
            {
                // The round trip is measured from the timestamp carried inside the echoed command,
                // not from lastSendTime.
                latestPing = (uint)(LSGame.CurSysTime - cmd.sendCmdTime);
                lastSendTime = 0;

                // Zero doubles as "no minimum yet", so the first sample always sets it.
                if (minPing == 0 || minPing > latestPing)
                {
                    minPing = latestPing;
                }

                // For example, an average of 100 with a count of 9 and a new ping of 200 gives
                // (900 + 200) / 10 = 110. Integer division truncates the result.
                avgPing_Latest = (avgPing_Latest * avgPingCount_Latest + latestPing) / (avgPingCount_Latest + 1);
                if (avgPingCount_Latest < 9)
                    avgPingCount_Latest++;

                // Unlike the latest average, this one weights every sample equally across the
                // whole session.
                avgPing_Total = (avgPing_Total * avgPingCount_Total + latestPing) / (avgPingCount_Total + 1);
                avgPingCount_Total++;


                if (maxPing < latestPing)
                {
                    maxPing = latestPing;
                }

                // 收集逻辑层ping
                game.WatchDataManager.SetCollectDataLogicPing(latestPing);
            }
        }

        void OnVisualUpdate(double elapseTimeLeft)
        {
            if (working)
            {
                // Unscaled time keeps the heartbeat interval at 3 real seconds whatever the game's
                // time scale.
                accTimeForHeartbeat += game.GameModel.unscaledDeltaTime;
                if (accTimeForHeartbeat >= DELTATIME_HEARTBEAT)
                {
                    OnSendHeartCmd();
                    accTimeForHeartbeat = 0f;
                }
            }
        }

        /// <summary>
        /// Formats the heartbeat-based ping figures for logging; the minimum is not included.
        /// </summary>
        public string LogicPingLogStr
        {
            get
            {
                return "[logicPing] latestLPing=" + latestPing + ", avgLPing_Latest=" + avgPing_Latest + ", avgLPing_Total=" + avgPing_Total + ", maxLPing=" + maxPing;
            }
        }

        public string SocialServerPingLogStr
        {
            get
            {
                return "[SocialServer] lastestSSPing= " + RpcNet.Instance.GetPing(ServerType.SOCIAL, true);
            }
        }
    }
}
