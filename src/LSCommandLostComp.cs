/*
 * Detects a seat's connection loss by counting updates without a heartbeat, and announces loss and
 * recovery as lockstep commands. LSCommandLostComp registers OnReceiveCmd for its entity's seat.
 * Each HEART_BEATS command resets the LostHBData counter, while each active Update of a non-robot
 * entity increments it. Reaching 20 × Config.FRAME_RATE marks the seat lost and sends
 * PLAYER_CONNECTION_LOST; the next heartbeat clears the flag and sends PLAYER_CONNECTION_RECOVER.
 * Counting happens only after Active and stops on Decactive, game over, detach or recycling.
 */
using System;
using GameData;
using DeepCopy;

namespace BattleLogic
{
    /// <summary>
    /// Per-seat loss state: a counter of updates since the last heartbeat and a flag set once the
    /// counter reaches the limit. Overwrite copies the seat, the flag and the counter.
    /// </summary>
    [Snapshot]
    public class LostHBData : LSBase_Entity
    {
        public int seatIndex;
        public int lostCmdCount;

        public bool bLost
        {
            get => BLost;
            set => BLost = value;
        }

        private bool BLost = false;
        /// <summary>
        /// Limit in updates: 20 times Config.FRAME_RATE, e.g. 600 when FRAME_RATE is 30.
        /// </summary>
        private readonly int MAX_LOST_CMD_COUNT = 20 * libLockstep.Config.FRAME_RATE;

        public LostHBData() { }
        public LostHBData(LSEntityWorld entityWorld, int seatIndex):base(entityWorld)
        {
            this.seatIndex = seatIndex;
        }

        /// <summary>
        /// Counts one update and, on reaching the limit, sets the flag and sends the lost notice.
        /// While lost the counter stops growing, so HandleLost is not repeated.
        /// </summary>
        public void UpdateLost()
        {
            if (!bLost)
            {
                ++lostCmdCount;
                if (lostCmdCount >= MAX_LOST_CMD_COUNT)
                {
                    BLost = true;
                    HandleLost();

                    return;
                }
            }
        }

        /// <summary>
        /// Zeroes the counter. Unless deactive is true, a lost seat is also cleared and announced
        /// as recovered; passing true keeps the lost flag and sends nothing.
        /// </summary>
        public void Reset(bool deactive = false)
        {
            lostCmdCount = 0;
            if (!deactive)
            {
                if (bLost)
                {
                    bLost = false;
                    RecoverLost();
                }
            }
        }


        /// <summary>
        /// Queues a PLAYER_CONNECTION_RECOVER command for this seat through
        /// lsFramework.InputCommand, then calls OnPlayerContantDroped(seat, false, true) when it is
        /// set.
        /// </summary>
        private void RecoverLost()
        {
            if ( LSLogger.ENABLE_DEBUGLOG)
            {
                if (game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("玩家 " + seatIndex + " 掉线恢复了！当前帧号：" + game.GameModel.FRAME_NO, EntityWorld, GameLogModule.lockstep);
                }
            }

            Command cmd = new Command();
            cmd.type = (int)EntityActorCommandType.PLAYER_CONNECTION_RECOVER;
            cmd.offLineSeatIndex = seatIndex;
            game.lsFramework.InputCommand(cmd, true, true, false);
            
            if (game.GameDelegate.OnPlayerContantDroped != null)
            {
                game.GameDelegate.OnPlayerContantDroped(seatIndex, false, true);
            }
        }

        /// <summary>
        /// Queues PLAYER_CONNECTION_LOST for this seat and calls OnPlayerContantDroped(seat, true,
        /// isSetEnableAI). This is one of the command types that LSCommandHandler.DoCommand
        /// forwards to OnScenarioCommand.
        /// </summary>
        public void HandleLost(bool isSetEnableAI = true)
        {
            if ( LSLogger.ENABLE_DEBUGLOG)
            {
                if (game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("玩家 " + seatIndex + " 已经掉线了！当前帧号：" + game.GameModel.FRAME_NO, EntityWorld, GameLogModule.lockstep);
                }
            }

            Command cmd = new Command();
            cmd.type = (int)EntityActorCommandType.PLAYER_CONNECTION_LOST;
            cmd.offLineSeatIndex = seatIndex;
            game.lsFramework.InputCommand(cmd, true, true, false);

            if (game.GameDelegate.OnPlayerContantDroped != null)
            {
                game.GameDelegate.OnPlayerContantDroped(seatIndex, true, isSetEnableAI);
            }
        }

        /// <summary>
        /// Copies seat, flag and counter from another LostHBData. It is skipped when
        /// LSBase.HasOverwrite reports this instance, and copies no fields of its own for another
        /// type.
        /// </summary>
        public override void Overwrite(LSBase_Entity other)
        {
            if(LSBase.HasOverwrite(this))
                return;

            if (other is LostHBData)
            {
                var other2 = other as LostHBData;
                seatIndex = other2.seatIndex;
                bLost = other2.bLost;
                lostCmdCount = other2.lostCmdCount;
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }

    public class LSCommandLostComp : LSLogicComponent
    {

        /// <summary>
        /// Created only when game.BattleSeedData exists; otherwise it stays null and Update counts
        /// nothing.
        /// </summary>
        private LostHBData lostHB;
        /// <summary>
        /// Reads false without loss data. Setting true also sends the lost notice with
        /// isSetEnableAI false, while setting false only clears the flag and sends no recovery
        /// notice.
        /// </summary>
        public bool isLost
        {
            get
            {
                if (lostHB != null)
                {
                    return lostHB.bLost;
                }

                return false;
            }

            set
            {
                if (lostHB != null)
                {
                    lostHB.bLost = value;
                    if (value)
                        lostHB.HandleLost(false);
                }
            }
        }
        /// <summary>
        /// Counting runs only while this is true. Active sets it; Decactive, game over, detach and
        /// recycling clear it.
        /// </summary>
        private bool bActive = false;

        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            if (game.BattleSeedData == null) return;
            lostHB = new LostHBData(Parent.EntityWorld, Parent.SeatIndex);
            lostHB.Reset();
        }

        public override void InitOnGetFromPool(object param)
        {
            if (game.BattleSeedData == null) return;
            lostHB = new LostHBData(Parent.EntityWorld, Parent.SeatIndex);
            lostHB.Reset();
        }

        public override void ResetOnRecycleByPool()
        {
            bActive = false;
        }

        /// <summary>
        /// Robots and inactive components never accumulate missed heartbeats.
        /// </summary>
        public override void Update()
        {
            if (Parent.IsRobot) return;
            if(bActive == false)
            {
                return;
            }

            if (lostHB != null)
            {
                lostHB.UpdateLost();
            }
        }

        public override void Destroy()
        {
            base.Destroy();
        }


        /// <summary>
        /// Subscribes to game over and registers OnReceiveCmd for this seat; a negative SeatIndex
        /// throws instead of registering.
        /// </summary>
        public override void AttachToWorld()
        {
            base.AttachToWorld();

            game.GameDelegate.OnGameOver += OnGameOver;

            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.RegistCommandHandler(Parent.SeatIndex, OnReceiveCmd);
            }
            else
            {
                throw new Exception("seat index invalid");
            }
        }

        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            bActive = false;
            game.GameDelegate.OnGameOver -= OnGameOver;

            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.UnregisterCommandHandler(Parent.SeatIndex, OnReceiveCmd);
            }
            else
            {
                throw new Exception("seat index invalid");
            }
        }


        /// <summary>
        /// Only HEART_BEATS commands matter: they zero the counter and, if the seat was lost,
        /// trigger the recovery notice.
        /// </summary>
        void OnReceiveCmd(Command cmd)
        {
            if (cmd.type == (int)EntityActorCommandType.HEART_BEATS)
            {
                if (LSLogger.ENABLE_DEBUGLOG)
                {
                    if (game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("玩家seat " + Parent.SeatIndex + " 收到了心跳包！当前帧号：" + game.GameModel.FRAME_NO, EntityWorld, GameLogModule.lockstep);
                    }
                }
                lostHB.Reset();
            }
        }

        void OnGameOver(LSGame.GameOverResult result)
        {
            bActive = false;
        }
        
        public void Active()
        {
            bActive = true;
        }

        /// <summary>
        /// Stops counting and zeroes the counter, but keeps any lost flag and sends no recovery
        /// notice.
        /// </summary>
        public void Decactive()
        {
            bActive = false;
            if (lostHB != null)
            {
                lostHB.Reset(true);
            }
        }

        /// <summary>
        /// Copies the active state, lost flag and counter straight into the brother's component, so
        /// no lost or recovery notice is sent. Both components need loss data.
        /// </summary>
        public void SwitchToBrother(LSCommandLostComp brother)
        {
            brother.bActive = this.bActive;
            brother.lostHB.bLost = this.lostHB.bLost;
            brother.lostHB.lostCmdCount = this.lostHB.lostCmdCount;
        }
        /// <summary>
        /// Mirrors another component's state. A null lostHB there makes it null here; otherwise a
        /// new LostHBData is created if needed and filled by its own Overwrite.
        /// </summary>
        public override void Overwrite(LSComponent other)
        {
            if(LSBase.HasOverwrite(this))
                return;

            if (other is LSCommandLostComp)
            {
                var other2 = other as LSCommandLostComp;
                bActive = other2.bActive;
                if (other2.lostHB == null)
                {
                    lostHB = null;
                }
                else
                {
                    if (lostHB == null)
                        lostHB = new LostHBData();

                    lostHB.Overwrite(other2.lostHB);
                }
            }

            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
