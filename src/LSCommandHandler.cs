/*
 * Queues each command delivered for the owning entity's seat and runs it on the frame it is
 * scheduled for, turning it into movement, skill, brother-switch, sub-state or scenario actions.
 * AttachToWorld registers OnCommand with the world's CommandManager for Parent.SeatIndex, and
 * OnCommand appends to waitExecuteCmdList. Each Update then runs UpdateExecuteCmdList, which
 * passes due commands to DoCommand and removes them afterwards through removeList.
 * EnableCommandHandler gates both queueing and execution. InheritBrotherCmd moves still-pending
 * commands from another entity's handler into this one.
 */
using System;
using GameData;
using DeepCopy;
using System.Collections.Generic;
using UnityEngine;
using libLockstep;

namespace BattleLogic
{
    [Snapshot]
    public class LSCommandHandler : LSLogicComponent
    {
        /// <summary>
        /// Movement direction rebuilt from each KEY_DOWN_EVENT's moveAngle. It persists between
        /// commands and becomes zero only on a non-positive angle or on recycling.
        /// </summary>
        private LSVector vecDir = LSVector.Zero;
        /// <summary>
        /// Collects every KEY_DOWN_EVENT command that DoCommand processes, added before any of the
        /// checks that can drop it.
        /// </summary>
        public List<Command> curFrameDoCommand = new List<Command>(); 

        /// <summary>
        /// Commands received but not yet executed, in arrival order. The list is created in Init,
        /// so OnCommand and Update rely on Init having run first.
        /// </summary>
        public List<Command> waitExecuteCmdList;
        /// <summary>
        /// Scratch list of commands to drop from waitExecuteCmdList after the execution pass,
        /// because removing inside the indexed loop would skip entries. Another handler's
        /// InheritBrotherCmd can also add entries here.
        /// </summary>
        public List<Command> removeList;
        
        [IgnoreSnapshot]
        private Queue<int> delayFrames = new Queue<int>();
        private int MaxExecuteInterval;

        /// <summary>
        /// Angle of the last movement-only command (input mapped to __INVALID__) that reached
        /// StateMain.DirectInput; key commands do not change it.
        /// </summary>
        public short moveAngle { get; private set; }

        /// <summary>
        /// When false, OnCommand discards incoming commands and UpdateExecuteCmdList returns at
        /// once, so commands already queued wait until it is turned back on.
        /// </summary>
        public bool EnableCommandHandler { get; set; }

        /// <summary>
        /// Enables the handler and creates both command lists. Recycling later clears the wait list
        /// instead of reallocating it.
        /// </summary>
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            EnableCommandHandler = true;
            waitExecuteCmdList = new List<Command>();
            removeList = new List<Command>();
        }

        /// <summary>
        /// Re-enables a pooled instance; the lists made in Init are reused.
        /// </summary>
        public override void InitOnGetFromPool(object param)
        {
            EnableCommandHandler = true;
        }

        /// <summary>
        /// Disables the handler and drops pending commands and movement state, so a pooled instance
        /// starts with nothing queued.
        /// </summary>
        public override void ResetOnRecycleByPool()
        {
            EnableCommandHandler = false;
            vecDir = LSVector.Zero;
            moveAngle = 0;
            waitExecuteCmdList.Clear();
        }

	    /// <summary>
	    /// Registers OnCommand for this entity's seat so commands for that seat get queued. A
	    /// negative SeatIndex throws instead of registering.
	    /// </summary>
	    public override void AttachToWorld()
		{
			base.AttachToWorld();
			if (Parent.SeatIndex >= 0)
			{
				Parent.EntityWorld.CommandManager.RegistCommandHandler(Parent.SeatIndex, OnCommand);
			}
			else
			{
				throw new Exception("seat index invalid");
			}
		}

        /// <summary>
        /// Unregisters the same seat and delegate that AttachToWorld registered, so it depends on
        /// SeatIndex being unchanged since attaching.
        /// </summary>
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();

            if (Parent.SeatIndex >= 0)
            {
                Parent.EntityWorld.CommandManager.UnregisterCommandHandler(Parent.SeatIndex, OnCommand);
            }
            else
            {
                throw new Exception("seat index invalid");
            }
        }


        /// <summary>
        /// Runs one command by dispatching on cmd.type. For KEY_DOWN_EVENT it first updates vecDir.
        /// A movement-only input then feeds the direction to the state machine and ghost. A mapped
        /// key instead goes to the state machine, skills and missile launcher. Both paths are gated
        /// by OperationLimitComp.
        /// </summary>
        void DoCommand(Command cmd)
        {
            if (LSLogger.ENABLE_DEBUGLOG)
            {
                if (game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("Enter DoCommand:{0}", cmd.input.ToString()), this.EntityWorld, GameLogModule.lockstep);
                }
            }

            // Records the command together with the frame indices of both Main_EntityWorld and
            // Predict_EntityWorld.
            if (game.DebugLogger != null && LSLogger.ENABLE_TEMP_DEBUGLOG)
            {
                game.gameLogManager.LogDebug(GameLogModule.lockstep_temp, "[" + game.lsFramework.game_update_idx + "] [" + this.Parent.EntityWorld.Tag + "] DoCommand type:" + cmd.type + " input:" + cmd.input + " moveAngle:" + cmd.moveAngle + " ExecuteFrameIndex:" + cmd.ExecuteFrameIndex + " 权威帧:" + game.Main_EntityWorld.GetFrameIndex() + " 预测帧:" + game.Predict_EntityWorld.GetFrameIndex());
            }
            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent,  string.Format("[DoCommand] type:{0} input:{1} moveAngle:{2} ExecuteFrameIndex:{3}", cmd.type, cmd.input, cmd.moveAngle, cmd.ExecuteFrameIndex));
            }

            if(cmd.type == (int)EntityActorCommandType.KEY_DOWN_EVENT)
            {
                curFrameDoCommand.Add(cmd);
                // Event codes without a mapping yield __INVALID__, which the code below treats as
                // a movement-only command.
                InputKeyDefine input = GetInputKeyDefine(cmd.input);
                // A positive moveAngle sets a direction; zero or less means no movement, so vecDir
                // becomes zero.
                if (cmd.moveAngle > 0)
                {
                    // The minus signs point vecDir opposite to the angle's (Cos, Sin). The factor
                    // 100 only scales, because Normalize(10000) afterwards sets the final length.
                    vecDir.x = -100 * LSAccurateTrigon.Cos(cmd.moveAngle) / LSAccurateTrigon.TRIGON_BASE;
                    vecDir.z = -100 * LSAccurateTrigon.Sin(cmd.moveAngle) / LSAccurateTrigon.TRIGON_BASE;
                    vecDir.Normalize(10000);
                }
                else
                {
                    vecDir = LSVector.Zero;
                }

                // A key release (isKeyPress false) is ignored unless the key is a charge skill, so
                // releases reach only skills that react to letting go. Note that vecDir has
                // already been updated before this return.
                if (Parent.LsSkill != null && input != InputKeyDefine.__INVALID__)
                {
                    if (cmd.isKeyPress == false && !Parent.LsSkill.IsChargeSkill(input))
                    {
                        return;
                    }
                }


                if (Parent.Behavior != null)
                {
                    if (PredictLogManager.GetInstance().PredictCommandLog)
                    {
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[接收] input={0} moveAngle:{1}", input, cmd.moveAngle));
                    }
                    // Without an OperationLimitComp nothing below runs, so the command affects
                    // neither movement nor skills.
                    if (Parent.OperationLimitComp != null)
                    {
                        // CheckInput may adjust vecDir through the reference before it is used,
                        // and it runs for key commands as well.
                        Parent.OperationLimitComp.CheckInput(ref vecDir);
                        // Only movement-only commands move the entity and record moveAngle; key
                        // commands take the skill path below instead.
                        if (input == InputKeyDefine.__INVALID__)
                        {
                            moveAngle = cmd.moveAngle;

                            Parent.Behavior.StateMain.DirectInput(vecDir, true);

                            // summon ghost try to move
                            if (Parent.GhostingComp != null)
                                Parent.GhostingComp.DirectInput(vecDir, true);
                        }

                        if (input != InputKeyDefine.__INVALID__)
                        {
                            // Keys rejected by CheckCanUse are dropped entirely, with no state,
                            // skill or missile reaction.
                            if (Parent.OperationLimitComp.CheckCanUse(input))
                            {
                                Parent.Behavior.StateMain.OnKeyDown(input);

                                if (Parent.LsSkill != null)
                                {
                                    // Unite keys bypass InputSkillKey. Q_UNITE passes the team
                                    // member at index 1 of this player's team, and W_UNITE the one
                                    // at index 2.
                                    if (input == InputKeyDefine.Q_UNITE || input == InputKeyDefine.W_UNITE)
                                    {
                                        //请求组合技
                                        if (input == InputKeyDefine.Q_UNITE)
                                            Parent.SwitchBrother.UseUniteSkill(
                                                Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent.PlayerGUID).GetMemberByIndex(1));

                                        if (input == InputKeyDefine.W_UNITE)
                                            Parent.SwitchBrother.UseUniteSkill(
                                                Parent.EntityWorld.PlayerTeamManager.GetPlayerTeam(Parent.PlayerGUID).GetMemberByIndex(2));
                                    }
                                    else
                                    {
                                        if (LSLogger.ENABLE_DEBUGLOG)
                                        {
                                            if (game.DebugLogger != null)
                                            {
                                                game.DebugLogger.LogDebug(string.Format("执行DoCommand:{0}", input.ToString()), this.EntityWorld, GameLogModule.lockstep);
                                            }
                                        }
                                        Parent.LsSkill.InputSkillKey(input, cmd.isKeyPress);
                                    }

                                }
                                // Runs whenever CheckCanUse passed, unite keys included.
                                if (Parent.MissileLauncher != null)
                                {
                                    Parent.MissileLauncher.OnKeyDown(input);
                                }
                            }

                        }

                    }
                }
            }
            else if (cmd.type == (int)EntityActorCommandType.BROTHER_SWITCH)
            {
                // 有前提
                if (Parent.SwitchBrother != null)
                {
                    // A switch is attempted only when SwitchBrother reports the requested template
                    // id as an existing brother.
                    if (Parent.SwitchBrother.ExistBrother(cmd.brotherTemplateID))
                    {
                        Parent.SwitchBrother.TrySwitchToBrother(cmd.brotherTemplateID, true, true);
                    }
                }
            }else if (cmd.type == (int)EntityActorCommandType.INTEND_BLOOD)
            {
                Parent.Behavior.GotoSubState(LSEntityStateType.INTEND_BLOOD);
            }
            else if (cmd.type == (int)EntityActorCommandType.SLOW)
            {
                Parent.Behavior.GotoSubState(LSEntityStateType.SLOW);
            }
            //教学蓄力是个键盘类事件 处理位置有点特殊
            else if (cmd.type == (int)EntityActorCommandType.KEYBOARD_EVENT && cmd.input == (int)InputKeyDefine.L)
            {
                // Key L is remapped to CHARGING. It then follows the same release rule and
                // CheckCanUse gate as skill keys, without touching vecDir, unite skills or the
                // missile launcher.
                InputKeyDefine input = (InputKeyDefine) InputKeyDefine.CHARGING;
                
                if (Parent.LsSkill != null)
                {
                    if (cmd.isKeyPress == false && !Parent.LsSkill.IsChargeSkill(input))
                    {
                        return;
                    } 
                }
                
                if (Parent.Behavior != null)
                {
                    if (Parent.OperationLimitComp != null)
                    {
                        if (Parent.OperationLimitComp.CheckCanUse(input))
                        {
                            Parent.Behavior.StateMain.OnKeyDown(input);
                            if (Parent.LsSkill != null)
                            {
                                Parent.LsSkill.InputSkillKey(input, cmd.isKeyPress);
                            }
                            
                        }
                    }
                }
                
            }
            else if (cmd.type == (int) EntityActorCommandType.KEYBOARD_EVENT && cmd.input == (int) InputKeyDefine.F6)
            {
                // 尝试复活队友
                Parent.Behavior.CheckReviveTeamMate();
            }
            else if (cmd.type == (int)EntityActorCommandType.KEYBOARD_EVENT && cmd.input == (int)InputKeyDefine.F2)
            {
                // 手动使用effect
                Parent.Behavior.DoPushItem();
            }

            // Checked independently of the chain above. Connection-lost, connection-recover and
            // scenario-append commands are passed to GameDelegate.OnScenarioCommand when one is
            // set.
            if(cmd.type == (int)EntityActorCommandType.PLAYER_CONNECTION_LOST
               || cmd.type == (int)EntityActorCommandType.SCENARIO_APPEND || cmd.type == (int)EntityActorCommandType.PLAYER_CONNECTION_RECOVER)
            {
                if(game.GameDelegate != null && game.GameDelegate.OnScenarioCommand != null)
                    game.GameDelegate.OnScenarioCommand(cmd);
            }
        }
        /// <summary>
        /// Runs the execution pass once per logic update, after the base update.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, Parent, "----UpdateExecuteCmdList---");               
            }
            UpdateExecuteCmdList();
        }

        /// <summary>
        /// Executes, in queue order, every command whose ExecuteFrameIndex is 0, equal to the
        /// current frame, or already past. Example: at frame 50, commands for frames 0, 50 and 48
        /// run (48 late), while one for 52 stays queued. The executed commands are removed only
        /// after the loop.
        /// </summary>
        void UpdateExecuteCmdList()
        {
            if (!this.EnableCommandHandler)
                return;

            int curFrameIndex = Parent.EntityWorld.GetFrameIndex();

            for(int i = 0; i < waitExecuteCmdList.Count; i++)
            {
                if(waitExecuteCmdList[i].ExecuteFrameIndex == 0)
                {
                    removeList.Add(waitExecuteCmdList[i]);
                    DoCommand(waitExecuteCmdList[i]);
                }
                else
                {
                    if(waitExecuteCmdList[i].ExecuteFrameIndex == curFrameIndex)
                    {
                        removeList.Add(waitExecuteCmdList[i]);
                        DoCommand(waitExecuteCmdList[i]);
                    }
                    else if(waitExecuteCmdList[i].ExecuteFrameIndex < curFrameIndex)
                    {
                        // Late commands are still executed rather than discarded; the warning
                        // appears only when predict command logging is on.
                        if (PredictLogManager.GetInstance().PredictCommandLog)
                        {
                            LSLog.LogWarning("lost cmd ----------------- ExecuteFrameIndex " + waitExecuteCmdList[i].ExecuteFrameIndex + " curFrameIndex" + curFrameIndex );
                        }

                        removeList.Add(waitExecuteCmdList[i]);
                        DoCommand(waitExecuteCmdList[i]);
                    }
                }
            }

            // Removal runs after the loop so indices stay valid. It also removes entries that
            // another handler's InheritBrotherCmd scheduled here.
            for(int i = 0; i < removeList.Count; i++)
            {
                if(PredictLogManager.GetInstance().PredictCommandLog)
                    PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[RemovetExecuteCmd]  type:{0} input:{1}  moveAngle: {2} ExecuteFrameIndex:{3}", removeList[i].type, removeList[i].input, removeList[i].moveAngle, removeList[i].ExecuteFrameIndex));
                waitExecuteCmdList.Remove(removeList[i]);
            }

            // Clearing keeps the next pass from trying to remove the same commands again.
            removeList.Clear();
        }

        /// <summary>
        /// Returns the live list itself, so a caller reads and changes this handler's actual queue.
        /// </summary>
        public List<Command> GetWaitExecuteCmdList()
        {
            return this.waitExecuteCmdList;
        }

        /// <summary>
        /// Drops every pending command and any removals scheduled for the next pass.
        /// </summary>
        public void ClearCmdList()
        {
            this.waitExecuteCmdList.Clear();
            this.removeList.Clear();
        }

        /// <summary>
        /// Takes from another entity's handler the commands scheduled after that entity's world's
        /// current frame, and schedules them for removal there. Example: at brother frame 100, a
        /// command for 101 moves here and one for 100 stays. The brother's entry disappears only
        /// when its own UpdateExecuteCmdList next reaches its removal loop.
        /// </summary>
        public void InheritBrotherCmd(LSEntity entity)
        {
            var brotherCmdList = entity.CommandHandler.GetWaitExecuteCmdList();
            for(int i = 0; i < brotherCmdList.Count; i++)
            {
                if(brotherCmdList[i].ExecuteFrameIndex > entity.EntityWorld.GetFrameIndex())
                {
                    waitExecuteCmdList.Add(brotherCmdList[i]);
                    if(PredictLogManager.GetInstance().PredictCommandLog)
                        PredictLogManager.GetInstance().AddData(game, Parent, string.Format("[InheritBrotherCmd]  type:{0} input:{1}  moveAngle: {2} ExecuteFrameIndex:{3}", brotherCmdList[i].type, brotherCmdList[i].input, brotherCmdList[i].moveAngle, brotherCmdList[i].ExecuteFrameIndex));
                    entity.CommandHandler.removeList.Add(brotherCmdList[i]);
                }
            }
        }

        /// <summary>
        /// Delegate registered with CommandManager; it only queues, and execution waits for Update.
        /// </summary>
        void OnCommand(Command cmd)
        {
            if (!EnableCommandHandler)
                return;

            waitExecuteCmdList.Add(cmd);
        }

	    /// <summary>
	    /// Maps an EntityActorPlayerEvent code to its InputKeyDefine, for example KEY_B to KeyB.
	    /// Any code not listed returns __INVALID__.
	    /// </summary>
	    public static InputKeyDefine GetInputKeyDefine(ushort input)
	    {
		    InputKeyDefine input2 = InputKeyDefine.__INVALID__;

		    switch (input)
		    {
			    case (int) EntityActorPlayerEvent.KEY_Q:
				    input2 = InputKeyDefine.Q;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_W:
				    input2 = InputKeyDefine.W;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_E:
				    input2 = InputKeyDefine.E;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_R:
				    input2 = InputKeyDefine.R;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_SPACE:
				    input2 = InputKeyDefine.SPACE;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_ENTER:
				    input2 = InputKeyDefine.ENTER;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_F:
				    input2 = InputKeyDefine.F;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_G:
				    input2 = InputKeyDefine.G;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_Y:
				    input2 = InputKeyDefine.Y;
				    break;
			    
			    case (int) EntityActorPlayerEvent.SHORTKEY_SENDFLOWER:
				    input2 = InputKeyDefine.SHORTKEY_SENDFLOWER;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_SWITCH_CHARACTOR1:
				    input2 = InputKeyDefine.SWITCH_CHARACTOR1;
				    break;
			    case (int) EntityActorPlayerEvent.KEY_SWITCH_CHARACTOR2:
				    input2 = InputKeyDefine.SWITCH_CHARACTOR2;
				    break;
				    
			    case (int) EntityActorPlayerEvent.UNITE_SKILL_Q:
				    input2 = InputKeyDefine.Q_UNITE;
				    break;
			    case (int) EntityActorPlayerEvent.UNITE_SKILL_W:
				    input2 = InputKeyDefine.W_UNITE;
				    break;		
			    case (int) EntityActorPlayerEvent.SHORTKEY_SKILL_R2:
				    input2 = InputKeyDefine.SHORTKEY_SKILL_R2;
				    break;		
			    case (int) EntityActorPlayerEvent.SHORTKEY_EMOJI9:
				    input2 = InputKeyDefine.SHORTKEY_EMOJI9;
				    break;		
			    case (int) EntityActorPlayerEvent.SHORTKEY_EMOJI10:
				    input2 = InputKeyDefine.SHORTKEY_EMOJI10;
				    break;		
			    case (int) EntityActorPlayerEvent.SHIPIN_CHATING:
				    input2 = InputKeyDefine.SHIPIN_CHATING;
				    break;	

			    
			    case (int) EntityActorPlayerEvent.KEY_DODGE1:
				    input2 = InputKeyDefine.KEY_DODGE1;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_DODGE2:
				    input2 = InputKeyDefine.KEY_DODGE2;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_DODGE3:
				    input2 = InputKeyDefine.KEY_DODGE3;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_DODGE4:
				    input2 = InputKeyDefine.KEY_DODGE4;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_DODGE5:
				    input2 = InputKeyDefine.KEY_DODGE5;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_T:
				    input2 = InputKeyDefine.KEY_T;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_F_HEAL_FRAME:
				    input2 = InputKeyDefine.KEY_F_HEAL_FRAME;
				    break;		
			    case (int) EntityActorPlayerEvent.KEY_B:
				    input2 = InputKeyDefine.KeyB;
				    break;
			    
			    default                       : break;
		    }

		    return input2;
	    }
        
    }
}
