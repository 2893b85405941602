/*
 * Runs a lockstep scene switch: it waits until every seat has reported that loading is done, then
 * raises OnFinish. Active either starts a short countdown, which UpdateLockstep counts down before
 * calling DoSwitch, or calls DoSwitch at once. DoSwitch resets the per-seat load flags and
 * subscribes to everybody's commands, where a load command marks its seat as done. While in the
 * Switching state, UpdateLockstep checks every 10 updates for dropped seats and counts them as
 * loaded, and it forces a timeout Finish after TIME_OUT updates. Finish unsubscribes, notifies
 * listeners and returns the status to None.
 */
using GameData;
using System.Collections.Generic;

namespace BattleLogic
{
    internal class LSSwitchSceneSynchronizer : LSBase
    {
        public delegate void Delegate_Countdown();

        public delegate void Delegate_CountdownFinished();

        public delegate void Delegate_Finish();

        /// <summary>
        /// Command input value that marks a seat as having finished loading; it is matched in
        /// OnEverybodyCommand.
        /// </summary>
        private const int PLAYER_ACTION_SETUP_BEGIN = 33;

        /// <summary>
        /// Value of LSPlayerSeedData.isRobot that marks a robot seat, whose loading counts as done
        /// once the local seat finishes.
        /// </summary>
        private const int ROBOT_FLAG = 1;

        public Delegate_Finish OnCountdown;

        public Delegate_Finish OnFinish;

        public Delegate_CountdownFinished OnCountdownFinished;

        private int playerCount = 0;

        private List<LSPlayerSeedData> playerSeedList;

        private int selfSeatIndex = -1;

        private bool startTimeOut = false;

        private int switchCountdownTime = 0;

        /// <summary>
        /// Multiplying before dividing keeps integer truncation to the last step; with a rate of 30
        /// this gives 7 frames.
        /// </summary>
        private readonly int COUNT_DOWN = LSDefine.LS_FRAME_RATE * 7 / 30; // 倒计时约0.23秒
        private int elapseTime = 0;

        /// <summary>
        /// Counted in Switching-state updates; at 30 frames per second this is 150 updates.
        /// </summary>
        private readonly int TIME_OUT = 5 * libLockstep.Config.FRAME_RATE; // 超时5s

        private Status status = Status.None;

        private bool selfLoadFinish = false;

        /// <summary>
        /// Per-seat flag, set once the seat has loaded or is treated as loaded; Finish(false) fires
        /// when every flag is true.
        /// </summary>
        private Dictionary<int, bool> dictLoadFinish = new Dictionary<int, bool>();

        /// <summary>
        /// Per-seat dropped flag kept by OnPlayerContantDroped; CheckLostPlayer counts a dropped
        /// seat as loaded.
        /// </summary>
        private Dictionary<int, bool> dictLostStatus = new Dictionary<int, bool>();

        public LSSwitchSceneSynchronizer(LSGame game, List<LSPlayerSeedData> playerSeedDataList, int selfSeatID) : base(game)
        {
            playerSeedList = playerSeedDataList;
            // Counts both players and watchers, and seats 0 to playerCount-1 become the keys of
            // both dictionaries, so a seat index passed to SetLoadFinish must fall in that range
            // or the dictionary indexer throws.
            playerCount = game.BattleSeedData.lstPlayerGuid.Count + game.BattleSeedData.lstWatchPlayerGuid.Count;
            selfSeatIndex = selfSeatID;
        }

        /// <summary>
        /// A non-first switch enters Countdown and returns, and UpdateLockstep later calls
        /// DoSwitch; a first switch calls DoSwitch now.
        /// </summary>
        public void Active(bool isFirstSwitch)
        {
            startTimeOut = true;
            selfLoadFinish = false;
            if (!isFirstSwitch)
            {
                switchCountdownTime = COUNT_DOWN;
                status = Status.Countdown;
                if (OnCountdown != null)
                {
                    OnCountdown();
                }
                return;
            }
            DoSwitch();
            if (OnCountdownFinished != null)
            {
                OnCountdownFinished();
            }

            // The drop and game-over handlers and the reset of dictLostStatus run only on the
            // first-switch path, because the countdown path returns above.
            game.GameDelegate.OnPlayerContantDroped += OnPlayerContantDroped;
            game.GameDelegate.OnServerPushGameOver += OnServerPushGameOver;

            dictLostStatus.Clear();
            for(int i = 0; i < playerCount; ++i)
            {
                dictLostStatus.Add(i, false);
            }
        }

        public void Deactive()
        {
            game.GameDelegate.OnPlayerContantDroped -= OnPlayerContantDroped;
            game.GameDelegate.OnServerPushGameOver -= OnServerPushGameOver;
        }

        public void DoSwitch()
        {
            // Resets every seat to not loaded and zeroes the elapsed count before subscribing, so
            // commands that arrive from here on are counted against a fresh table.
            dictLoadFinish.Clear();
            for (int i = 0; i < playerCount; ++i)
            {
                dictLoadFinish.Add(i, false);
            }

            elapseTime = 0;
            status = Status.Switching;
            // Notify
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand += OnEverybodyCommand;
        }

        public void UpdateLockstep()
        {
            if (status == Status.Countdown)
            {
                // Decrements once per call; with COUNT_DOWN at 7, the seventh call reaches zero
                // and starts the switch, after which status is Switching and this branch is no
                // longer taken.
                if (switchCountdownTime > 0 && --switchCountdownTime == 0)
                {
                    DoSwitch();
                    if (OnCountdownFinished != null)
                    {
                        OnCountdownFinished();
                    }
                }
                return;
            }
            if (status != Status.Switching)
            {
                return;
            }

            // Logs only on the first Switching update, because elapseTime is still zero before the
            // increment below.
            if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger && elapseTime == 0)
            {
                game.DebugLogger.LogDebug("status == Status.Switching 帧号：" + game.GameModel.FRAME_NO.ToString(), GameLogModule.lockstep);
            }

            elapseTime++;
            // 掉线检测超时，不用再每帧判断
            if (startTimeOut && elapseTime % 10 == 0)
            {
                // Runs at elapsed counts 10, 20, 30 and so on; any seat that is currently dropped
                // is marked loaded, which can complete the switch.
                CheckLostPlayer();
            }

            // Reaching TIME_OUT forces Finish(true) even if some seats never reported;
            // OnServerPushGameOver jumps elapseTime to TIME_OUT so that this fires on the next
            // update.
            if (startTimeOut && elapseTime >= TIME_OUT)
            {
                Finish(true);
            }
        }

        private void Finish(bool isTimeout)
        {
            LSGame.WatchLog(" DoSwitch  Finish  : " + isTimeout.ToString());
            // Unsubscribes before notifying, so no further load commands are counted; OnFinish
            // still sees the Switching status, which is reset to None only afterward, along with
            // the timeout flag and the counter.
            game.Main_EntityWorld.CommandManager.OnEverybodyCommand -= OnEverybodyCommand;
            if (OnFinish != null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
                {
                    game.DebugLogger.LogDebug("Finish 帧号：" + game.GameModel.FRAME_NO.ToString() + " isTimeout:" + isTimeout.ToString(), GameLogModule.lockstep);
                }
                OnFinish();
            }
            status = Status.None;
            startTimeOut = false;
            elapseTime = 0;
        }

        private void OnEverybodyCommand(int seatIndex, Command cmd)
        {
            // After Finish the status is None, so late load commands are ignored.
            if (status == Status.None)
            {
                return;
            }

            switch (cmd.input)
            {
                case PLAYER_ACTION_SETUP_BEGIN:
                    {
                        if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
                        {
                            game.DebugLogger.LogDebug(seatIndex.ToString() + "号座位加载完毕,我的座位号为： " + selfSeatIndex.ToString() + " 帧号:" + game.GameModel.FRAME_NO.ToString(), GameLogModule.lockstep);
                        }
                        // Marking the reporting seat can by itself complete the switch and call
                        // Finish before the self-seat steps below run.
                        SetLoadFinish(seatIndex);
                        //放入掉线检测中跑，确保逻辑帧每帧都一致
                        CheckLostPlayer();

                        if (seatIndex != selfSeatIndex)
                        {
                            return;
                        }
                        if (null != game.GameDelegate && null != game.GameDelegate.OnSceneLoadFinishSelf)
                        {
                            game.GameDelegate.OnSceneLoadFinishSelf();
                        }
                        selfLoadFinish = true;

                        // Robots are marked loaded only when the local seat's own load command
                        // arrives.
                        CheckRobotSwitchScene();
                    }
                    break;
                default:
                    break;
            }
        }

        private void CheckRobotSwitchScene ()
        {
            for (int i = 0; i < playerSeedList.Count; ++i)
            {
                if (ROBOT_FLAG == playerSeedList[i].isRobot)
                {
                    SetLoadFinish(playerSeedList[i].seatIndex);
                }
            }
        }

        private void CheckLostPlayer()
        {
            // Walks every seat in dictLostStatus and passes each dropped one to SetLoadFinish,
            // which ignores seats that are already marked.
            Dictionary<int, bool>.Enumerator iter = dictLostStatus.GetEnumerator();
            while(iter.MoveNext())
            {
                if(iter.Current.Value)
                {
                    if (LSLogger.ENABLE_DEBUGLOG)
                    {
                        game.DebugLogger.LogDebug(string.Format("CheckLostPlayer SeatID {0} lost", iter.Current.Key), GameLogModule.lockstep);
                    }

                    SetLoadFinish(iter.Current.Key);
                }
            }
        }

        private void SetLoadFinish(int seatIndex)
        {
            // Only the first report for a seat changes state, so duplicate reports and repeated
            // dropped checks neither rescan nor call Finish again; for example, with three seats
            // where 0 and 2 are done, marking seat 1 makes all flags true and calls Finish(false).
            if (!dictLoadFinish[seatIndex])
            {
                dictLoadFinish[seatIndex] = true;

                bool allFinish = true;
                Dictionary<int, bool>.Enumerator iter = dictLoadFinish.GetEnumerator();
                while (iter.MoveNext())
                {
                    if (!iter.Current.Value)
                    {
                        allFinish = false;
                        break;
                    }
                }
                if (allFinish)
                {
                    Finish(false);
                }
                return;
            }
        }

        private void OnServerPushGameOver()
        {
            // Sets the counter to the limit instead of calling Finish, so the timeout branch in
            // UpdateLockstep ends the switch on its next Switching update while startTimeOut is
            // true.
            elapseTime = TIME_OUT;
        }

        private void OnPlayerContantDroped(int seatIndex, bool droped, bool isSetEnableAI)
        {
            // Seats that are not keys are ignored; a false droped clears the flag, so a
            // reconnected seat is no longer counted as loaded on later checks.
            if(!dictLostStatus.ContainsKey(seatIndex))
            {
                return;
            }

            if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
            {
                game.DebugLogger.LogDebug(string.Format("SwitchScene PlayerDroped SeatID {0}, droped {1}", seatIndex, droped), GameLogModule.lockstep);
            }

            dictLostStatus[seatIndex] = droped;
            return;
        }

        /// <summary>
        /// None means idle or finished, Countdown means waiting to call DoSwitch, and Switching
        /// means waiting for load reports.
        /// </summary>
        private enum Status
        {
            None,
            Countdown,
            Switching
        }
    }
}
