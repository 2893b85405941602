/*
 * Implements the concrete scenario steps that the base action starts and polls. Most steps queue a
 * LogicCommand stamped for CurFrameIndex + 1 through ProcessGameMsg, and its callback looks the
 * actor up again in the entity world it is handed. A step ends in one of two ways. Either
 * IsFinished returns a constant true, or an isFinished flag is set by a message listener (path
 * end, jump end, skill end, transfiguration exit), by an act callback, or by a frame countdown in
 * OnUpdate. When nActorType is 1 and there is more than one ally team, several steps act on every
 * ally team's current entity instead of the single configured actor.
 */
using GameData;
using libLockstep;
using System;
using System.Collections.Generic;

namespace BattleLogic
{

    /// <summary>
    /// Switches the scenario-active flag on through the game delegate and needs no entity or queued
    /// command.
    /// </summary>
    class LSScenarioAction_Start : LSScenarioAction
    {
        public LSScenarioAction_Start(LSGame game) : base(game)
        {
        }

        /// <summary>
        /// The null-conditional invoke skips the call when no OnScenarioActive handler is set.
        /// </summary>
        protected override void OnStart(ActorUnit actorUnit)
        {
            game.GameDelegate.OnScenarioActive?.Invoke(true);
        }

        /// <summary>
        /// Constant true, so the base Update reports the finish on the first Update after Start.
        /// </summary>
        public override bool IsFinished()
        {
            return true;
        }

        protected override void OnUpdate() { }
    }


    /// <summary>
    /// Counterpart of the start step: it passes false to OnScenarioActive and also finishes on its
    /// first Update.
    /// </summary>
    class LSScenarioAction_End : LSScenarioAction
    {
        public LSScenarioAction_End(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            game.GameDelegate.OnScenarioActive?.Invoke(false);
        }

        public override bool IsFinished()
        {
            return true;
        }

        protected override void OnUpdate() { }
    }

    /// <summary>
    /// Builds a transfiguration entity for the actor on the next frame, then waits for the
    /// LSTransScenarioAction_OnExit message before finishing.
    /// </summary>
    class LSScenarioAction_TransHero : LSScenarioAction
    {
        private bool isFinished = false;
        public LSScenarioAction_TransHero(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            // Reset on every Start so that a reused instance waits again for a new exit message.
            isFinished = false;
            // The listener is registered before the command is queued, so the exit message is
            // caught whatever frame it arrives on; OnTransHeroEnd removes it again.
            AddListener(DgMsgID.LSTransScenarioAction_OnExit, OnTransHeroEnd);
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }
        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            // With null args nothing is built, and the step still stays unfinished until the exit
            // message arrives.
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            
            // When the world has no ManagerTransfiguration nothing is constructed, but the step
            // still finishes only on LSTransScenarioAction_OnExit.
            if (game.Main_EntityWorld.ManagerTransfiguration != null)
            {
                game.Main_EntityWorld.ManagerTransfiguration.ConstructTransEntity(actorUnit);
            }
        }
        public override bool IsFinished()
        {
            return isFinished;
        }

        protected override void OnUpdate() { }

        public void OnTransHeroEnd()
        {
            // Setting the flag lets the base Update report the finish on its next call; removing
            // the listener stops later exit messages from reaching this instance.
            isFinished = true;
            RemoveListener(DgMsgID.LSTransScenarioAction_OnExit, OnTransHeroEnd);
        }
    }
    /// <summary>
    /// Plays the show action named by nShowID on one actor and finishes when that actor's act-end
    /// callback fires, or at once if the actor is missing or dead.
    /// </summary>
    class LSScenarioAction_EntityAct : LSScenarioAction
    {

        private bool isFinished = false;
        private long entityID = 0;
        public LSScenarioAction_EntityAct(LSGame game) : base(game)
        {
        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;
            // This is only a provisional id; the command callback replaces it with the actor's
            // BuddyID, which is the id that OnActEnd compares against.
            entityID = actorUnit.nActorID;
            String strShow = actorUnit.nShowID;
            // Checked at start as well, so a missing or dead actor finishes the step immediately
            // without queuing any command.
            LSEntity actor = game.Main_EntityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (actor != null && actor.Attribute.IsAlive)
            {
                LogicCommand cmd = new LogicCommand();
                cmd.args = new object[] { actorUnit };
                cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                cmd.onCallback = OnLogicCommand_Start;
                game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
            }
            else
            {
                isFinished = true;
            }
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            // The actor is looked up again at run time because it may have died or been removed
            // between queuing and this frame; in that case the step finishes at once.
            if (actor != null && actor.Attribute.IsAlive)
            {
                // The actor is made visible and put into the pose sub-state before DoAction, so
                // the show action starts from that state.
                actor.SetRender(true);
                actor.Visual.SetActive(true);
                entityID = actor.BuddyID;
                actor.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
                // bAutoEnd is passed straight through, and OnActEnd is the completion callback
                // that ends this step.
                actor.Behavior.DoAction(actorUnit.nShowID, actorUnit.bAutoEnd, OnActEnd);
            }
            else
            {
                isFinished = true;
            }
        }  
        
        public override bool IsFinished()
        {
            return isFinished;
        }
        protected override void OnUpdate() { }
        /// <summary>
        /// Ends from other entities are ignored; only an id equal to the stored BuddyID sets the
        /// flag.
        /// </summary>
        public void OnActEnd(long entityID, string strActName)
        {
            if (this.entityID == entityID)
            {
                isFinished = true;
            }
        }

    }


    /// <summary>
    /// Moves actors along a path chosen by nShowID. "0" runs, and with several ally teams it moves
    /// each living ally and waits for all of them. "1" walks one actor. "2" jumps and waits for a
    /// jump-end message or a timeout. "3" jumps, then forces a fall after fixed frame counts.
    /// </summary>
    class LSScenarioAction_EntityPath : LSScenarioAction
    {
        private ActorUnit m_ActorUnit;
        private bool isFinished = false;
        private long entityID = 0;
        /// <summary>
        /// Jump timeout counted in logic frames; for example, with FRAME_RATE at 20 this gives 100
        /// OnUpdate calls before the step is forced to finish.
        /// </summary>
        private readonly int TIME_OUT = 5 * Config.FRAME_RATE;
        private int elapseTime = 0; 
        /// <summary>
        /// OnStart sets both of these to 0, so these initial values hold only until the first
        /// Start. Case "3" re-arms jumpFrame, and OnLogicCommand_JumpAirLand arms fallFrame.
        /// </summary>
        private int fallFrame = Config.FRAME_RATE*2 / 3;
        private int jumpFrame = Config.FRAME_RATE / 5;
        /// <summary>
        /// Done flags keyed by BuddyID, used only by the multi-ally run. While it is empty,
        /// completion is decided by matching the single entityID instead.
        /// </summary>
        public Dictionary<long, bool> syncEntityDic = new Dictionary<long, bool>();
        public LSScenarioAction_EntityPath(LSGame game) : base(game)
        {
        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            this.elapseTime = 0;
            this.isFinished = false;
            this.entityID = actorUnit.nActorID;
            m_ActorUnit = actorUnit;
            this.fallFrame = 0;
            this.jumpFrame = 0;
            // Cleared so that flags left over from an earlier run of this instance do not count
            // toward CheckAllFinish.
            this.syncEntityDic.Clear();
            // Any other nShowID string finishes the step immediately.
            switch (actorUnit.nShowID)
            {
                case "0":
                    SetUnitRunPathTo(actorUnit);
                    break;
                case "1":
                    SetUnitWalkPathTo(actorUnit);
                    break;
                case "2":
                    // Only case "2" listens for jump end; case "3" depends on the jumpFrame and
                    // fallFrame countdowns instead.
                    AddListener<long>(DgMsgID.LSBehaviorSys_JumpEnd, OnJumpEnd);
                    SetUnitJumpPathTo(actorUnit);
                    break;
                case "3":
                    // Example: FRAME_RATE / 5 updates after start, OnJumpAirLand queues the fall,
                    // and the fall then lasts FRAME_RATE further updates before FinishFallAction
                    // ends the step.
                    this.jumpFrame = Config.FRAME_RATE / 5;
                    SetUnitJumpPathTo(actorUnit);
                    break;
                default:
                    isFinished = true;
                    break;
            }

        }
        public override bool IsFinished()
        {
            return isFinished;
        }

        /// <summary>
        /// Three independent countdowns are decremented once per call. The base Update stops
        /// calling OnUpdate once IsFinished is true, so all three freeze when the step ends.
        /// </summary>
        protected override void OnUpdate() {
            if (!isFinished)
            {
                // An elapseTime of 0 means no timer is armed; StartTimer sets it to TIME_OUT and
                // StopTimer sets it back to 0.
                if (elapseTime > 0)
                {
                    elapseTime--;
                    if (elapseTime <= 0)
                    {
                        StopTimer();
                        isFinished = true;
                    }
                }
            }
            // fallFrame is armed by OnLogicCommand_JumpAirLand, and reaching exactly 0 ends the
            // step.
            if(fallFrame > 0)
            {
                fallFrame--;
                if(fallFrame == 0)
                {
                    FinishFallAction();
                }
            }
            // jumpFrame is armed only in case "3"; when it reaches 0 the air-land command is
            // queued with a placeholder id of 0.
            if(jumpFrame > 0)
            {
                jumpFrame--;
                if (jumpFrame == 0)
                {
                    OnJumpAirLand(0);
                }
            }

        }
        /// <summary>
        /// Example for the multi-entity mode: allies A and B are flagged false. A's path end marks
        /// A true, CheckAllFinish still sees B false and keeps the step open. B's end makes every
        /// flag true, the step finishes and the listener is dropped.
        /// </summary>
        public void OnPathEnd(long entityID,object arg1, object arg2)
        {
            if(this.syncEntityDic.Count > 0 && this.syncEntityDic.ContainsKey(entityID))
            {
                this.syncEntityDic[entityID] = true;
                CheckAllFinish();
                if (isFinished)
                {
                    RemoveListener(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
                }
            }
            else
            {
                // In single mode this matches the BuddyID stored by the command callback, not the
                // configured actor id.
                if (this.entityID == entityID)
                {
                    RemoveListener(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
                    isFinished = true;
                }
            }
           
        }
        /// <summary>
        /// Mirrors OnPathEnd for jump-end messages, marking a flag in the multi-entity mode or
        /// matching the single entityID otherwise.
        /// </summary>
        public void OnJumpEnd(long entityID)
        {
            if (this.syncEntityDic.Count > 0 && this.syncEntityDic.ContainsKey(entityID))
            {
                this.syncEntityDic[entityID] = true;
                CheckAllFinish();
            }
            else
            {
                if (this.entityID == entityID)
                {
                    RemoveListener(DgMsgID.LSBehaviorSys_JumpEnd, OnJumpEnd);
                    isFinished = true;
                }
            }
        }


        /// <summary>
        /// The id is only carried in the command args; the callback ignores it and works from
        /// m_ActorUnit.
        /// </summary>
        public void OnJumpAirLand(long entityID)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { entityID };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_JumpAirLand;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }
        public void OnLogicCommand_JumpAirLand(LSEntityWorld entityWorld, object[] args = null)
        {
            // FRAME_RATE * 2 / 2 equals FRAME_RATE, so the fall finishes FRAME_RATE updates after
            // the command runs.
            fallFrame = Config.FRAME_RATE * 2 / 2;
            LSEntity entity = null;
            List<LSPlayerTeam> lst = entityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            // With actor type 1 and more than one ally team, every living ally's current entity is
            // dropped; otherwise only the configured actor is dropped.
            if (m_ActorUnit.nActorType == 1 && lst != null && lst.Count > 1)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    entity = lst[i].CurEntity;
                    if (entity != null && entity.Attribute.IsAlive)
                    {
                        // Air lock is enabled and ground blocking disabled. The vertical velocity
                        // is set to minus the MoveHeight attribute, gravity is applied and InAir
                        // is set, so the entity falls from where it is. The shadow is hidden and
                        // the fall animation plays.
                        entity.Transform.EnableAirLock = true;
                        entity.Transform.EnableGroundBlock = false;
                        LSVector vel = entity.Transform.Vel;
                        vel.y = -(int)entity.Attribute.GetAttr(AttrID.MoveHeight);
                        entity.Transform.Vel = vel;
                        entity.Transform.InAir = true;
                        entity.Transform.SetGravity(LSDefine.GravityDef);
                        entity.Behavior.PlayAnim("tiaoyue_01_05", 1000,false,"");
                        entity.ShadowComp.SetRender(false);
                    }
                }
            }
            else
            {
                entity = entityWorld.EntitySeekHelper.GetActorByID(m_ActorUnit.nActorType, m_ActorUnit.nActorID);
                if (entity != null && entity.Attribute.IsAlive)
                {
                    entity.Transform.EnableAirLock = true;
                    entity.Transform.EnableGroundBlock = false;
                    LSVector vel= entity.Transform.Vel;
                    vel.y = -(int)entity.Attribute.GetAttr(AttrID.MoveHeight);
                    entity.Transform.Vel = vel;
                    entity.Transform.SetGravity(LSDefine.GravityDef);
                    entity.Transform.InAir = true;
                    entity.Behavior.PlayAnim("tiaoyue_01_05", 1000, false, "");
                    entity.ShadowComp.SetRender(false);
                }
            }
        }

        private void  FinishFallAction()
        {
                    isFinished = true;


        }
        /// <summary>
        /// Run mode. In the multi-ally case, each living ally gets its own queued command and a
        /// false entry in syncEntityDic, and one path-end listener is added after the loop.
        /// </summary>
        private void SetUnitRunPathTo(ActorUnit actorUnit)
        {
            LSEntity entity = null;
            List<LSPlayerTeam> lst = game.Main_EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            if (actorUnit.nActorType == 1 && lst != null && lst.Count > 1)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    entity = lst[i].CurEntity;
                    if (entity != null && entity.Attribute.IsAlive)
                    {
                        LogicCommand cmd = new LogicCommand();
                        cmd.args = new object[] { entity.BuddyID, actorUnit };
                        cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                        cmd.onCallback = OnLogicCommand_StartEntityScenarioAction;
                        game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
                        // Dictionary.Add throws if two of the ally entities share a BuddyID.
                        syncEntityDic.Add(entity.BuddyID, false);
                    }
                }
                AddListener<long, object, object>(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
            }
            else
            {
                // The single-actor case registers the listener only when the actor is alive;
                // otherwise it finishes at once without queuing a command.
                entity = game.Main_EntityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
                if (entity != null && entity.Attribute.IsAlive)
                {
                    AddListener<long, object, object>(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
                    LogicCommand cmd = new LogicCommand();
                    cmd.args = new object[] { entity.BuddyID, actorUnit };
                    cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                    cmd.onCallback = OnLogicCommand_StartEntityScenarioAction;
                    game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
                }
                else
                {
                    isFinished = true;
                }
            }
        }
        /// <summary>
        /// The entity is found by BuddyID when the command runs. If it is gone, its flag counts as
        /// done in multi mode, or the whole step finishes in single mode, and the listener is
        /// removed once the step has finished.
        /// </summary>
        public void OnLogicCommand_StartEntityScenarioAction(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            long buddyID = (long)args[0];
            ActorUnit actorUnit = (ActorUnit)args[1];
            LSEntity entity = entityWorld.EntityManager.GetEntityByBuddyid(buddyID);
            if (entity == null)
            {
                if (syncEntityDic.ContainsKey(buddyID))
                {
                    syncEntityDic[buddyID] = true;
                    CheckAllFinish();
                }
                else
                {
                    isFinished = true;
                }
                if (isFinished) RemoveListener(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
                return;
            }
            StartEntityScenarioAction(entity, actorUnit);
        }
        /// <summary>
        /// The caller has already checked that the entity exists.
        /// </summary>
        private void StartEntityScenarioAction(LSEntity entity, ActorUnit actorUnit)
        {
            // Each moving entity is made visible and posed, then placed at the begin position with
            // ground blocking off before path finding.
            entity.SetRender(true);
            entity.Visual.SetActive(true);
            entityID = entity.BuddyID;
            entity.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
            // actorUnit is the same object in every ally's command args, so a bDyPos write here is
            // seen by the commands that run after it.
            if (actorUnit.bDyPos) actorUnit.vecBeginPos = entity.Transform.Pos;
            entity.Transform.SetPos(actorUnit.vecBeginPos);
            entity.Transform.EnableGroundBlock = false;
            // A failed path search sets isFinished directly, without going through syncEntityDic.
            if (!entity.Behavior.TryFindPath(actorUnit.vecEndPos, PathWay.PW_Run)) isFinished = true;
        }

        /// <summary>
        /// Walk mode always moves the single configured actor; the path-end listener is added only
        /// in the callback, once the actor is confirmed alive.
        /// </summary>
        private void SetUnitWalkPathTo(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_SetUnitWalkPathTo;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }
        public void OnLogicCommand_SetUnitWalkPathTo(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity entity = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (entity != null && entity.Attribute.IsAlive)
            {
                entity.SetRender(true);
                entity.Visual.SetActive(true);
                entityID = entity.BuddyID;
                entity.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
                if (actorUnit.bDyPos) actorUnit.vecBeginPos = entity.Transform.Pos;
                entity.Transform.SetPos(actorUnit.vecBeginPos);
                entity.Transform.EnableGroundBlock = false;
                AddListener<long, object, object>(DgMsgID.LSBehaviorSys_Walk_PathEnd, OnPathEnd);
                // Same setup as the run, but the path is searched with PW_Walk.
                if (!entity.Behavior.TryFindPath(actorUnit.vecEndPos, PathWay.PW_Walk)) isFinished = true;
            }
            else
            {
                isFinished = true;
            }
        }
        /// <summary>
        /// Jump mode queues one command. syncEntityDic is not filled here, so completion comes from
        /// the single entityID, the timeout, or the fall countdown.
        /// </summary>
        private void SetUnitJumpPathTo(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_SetUnitJumpPathTo;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_SetUnitJumpPathTo(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity entity = null;
            // Same ally-team rule as the other multi-entity steps; dead or missing allies are
            // skipped without ending the step.
            List<LSPlayerTeam> lst = entityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            if (actorUnit.nActorType == 1 && lst != null && lst.Count > 1)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    entity = lst[i].CurEntity;
                    if (entity != null && entity.Attribute.IsAlive)
                    {
                        StartEntityScenarioJumpAction(entity, actorUnit);
                    }
                }
            }
            else
            {
                entity = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
                if (entity != null && entity.Attribute.IsAlive)
                {
                    StartEntityScenarioJumpAction(entity, actorUnit);
                }
                else
                {
                    isFinished = true;
                }
            }
            
        }

        private void StartEntityScenarioJumpAction(LSEntity entity,ActorUnit actorUnit)
        {
            entity.SetRender(true);
            entity.Visual.SetActive(true);
            // In the multi-ally loop, entityID ends up as the BuddyID of the last ally processed,
            // which is the id that OnJumpEnd matches.
            entityID = entity.BuddyID;
            // The jump target is passed to the VST_JUMP sub-state as three separate coordinates.
            entity.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_JUMP, new object[] { actorUnit.vecEndPos.x, actorUnit.vecEndPos.y, actorUnit.vecEndPos.z });
            entity.Transform.EnableGroundBlock = false;
            // Each jumping entity re-arms the timeout, so in the multi-ally case the countdown
            // runs from the last entity's start.
            StartTimer();
        }

        private void StartTimer()
        {
            this.elapseTime = TIME_OUT;

        }

        private void StopTimer()
        {
            this.elapseTime = 0;
        }

        /// <summary>
        /// Returns with the step finished only when every flag is true. An empty dictionary also
        /// yields finished; for example, flags {A:true, B:false} leave it open.
        /// </summary>
        public void CheckAllFinish()
        {
            Dictionary<long, bool>.Enumerator ite = syncEntityDic.GetEnumerator();
            while (ite.MoveNext())
            {
                if (!ite.Current.Value)
                {
                    isFinished = false;
                    return;
                }
            }
            isFinished = true;
        }
    }
    /// <summary>
    /// Hides the actor and kills it with DeadType.Demon on the next frame. IsFinished is constant
    /// true, so the finish is reported without waiting for the queued command to run.
    /// </summary>
    class LSScenarioAction_EntityDisappear : LSScenarioAction
    {
        public LSScenarioAction_EntityDisappear(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (actor != null && actor.Attribute.IsAlive)
            {
                // Here the avatar's render is switched off rather than the entity's own, along
                // with the visual.
                actor.Avatar.SetRender(false);
                actor.Visual.SetActive(false);
                actor.Behavior.DoDead(DeadType.Demon);
            }
        }
        public override bool IsFinished()
        {
            return true;
        }
        protected override void OnUpdate() { }
    }
    /// <summary>
    /// Kills the actor on the next frame: nShowSet 0 uses DeadType.Demon, 1 uses DeadType.Clear,
    /// and any other value leaves the actor untouched.
    /// </summary>
    class LSScenarioAction_EntityKillSelf : LSScenarioAction
    {
        public LSScenarioAction_EntityKillSelf(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (actor != null && actor.Attribute.IsAlive)
            {
                if (actorUnit.nShowSet == 0)
                    actor.Behavior.DoDead(DeadType.Demon);
                else if (actorUnit.nShowSet == 1)
                    actor.Behavior.DoDead(DeadType.Clear);
            }
        }
        public override bool IsFinished()
        {
            return true;
        }
        protected override void OnUpdate() { }
    }

    /// <summary>
    /// Adds or removes buff nShowID. Unlike the other immediate steps, it reports finished only
    /// after the queued command has run.
    /// </summary>
    class LSScenarioAction_AddBuff : LSScenarioAction
    {
        private bool isFinished = false;
        private long entityID = 0;
        public LSScenarioAction_AddBuff(LSGame game) : base(game)
        {
        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            isFinished = false;
            entityID = actorUnit.nActorID;
            // int.Parse throws a FormatException when nShowID is not an integer string, and
            // isFinished then stays unchanged.
            int nShowID = int.Parse(actorUnit.nShowID);
            // An nShowSet of 0 means add; any other value means remove.
            bool bSet = actorUnit.nShowSet == 0;
            LSEntity actor = null;
            List<LSPlayerTeam> lst = entityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            if (actorUnit.nActorType == 1 && lst != null && lst.Count > 1)
            {
                // Each ally team's current entity gets or loses the buff in turn.
                for (int i = 0; i < lst.Count; i++)
                {
                    actor = lst[i].CurEntity;
                    ApplyBuff(actor, nShowID, bSet);
                }
            }
            else
            {
                actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
                ApplyBuff(actor, nShowID, bSet);
            }
            isFinished = true;
        }

        private void ApplyBuff(LSEntity actor, int nShowID, bool bSet)
        {
            // Any actor that is dead, or any call with bSet false, falls to the removal branch;
            // for example, a dead actor with bSet true has the buff removed rather than added.
            if (actor != null && actor.Attribute.IsAlive && bSet )
            {
                if(actor.BuffSystem != null)
                {
                    // Builds a script-sourced add context that starts on the actor's own world
                    // frame, with all damage values zeroed and an overlay count of 1.
                    SBuffAddContext context = SBuffAddContext.New();
                    context.nBuffID = nShowID;
                    context.nStartFrame = actor.EntityWorld.GetFrameIndex();
                    context.eTypeUse = eUseType.eScriptAdd;
                    context.addPath = new List<eSrcPath>();
                    context.addPath.Add((eSrcPath)eATSearchType.SearchPartner);
                    context.triggerNetID = 0;
                    context.nBufferDamage = 0;
                    context.nOrgAllDamage = 0;
                    context.defaultOverlayCount = 1;
                    context.nFinalDamage = 0;
                    context.bIsAddSelf = false;
                    actor.BuffSystem.AddBuff(context);
                }
            }
            else if (actor != null)
            {
                actor.BuffsCompData.OnRemoveBuffByBuffID(nShowID);
            }
        }

        public override bool IsFinished()
        {
            return isFinished;
        }
        protected override void OnUpdate() { }
    }

    /// <summary>
    /// Parses nShowID as a scene id and raises OnScenarioSwitchScene straight away, without a
    /// queued command; a non-integer string makes int.Parse throw.
    /// </summary>
    class LSScenarioAction_SwitchScene : LSScenarioAction
    {
        public LSScenarioAction_SwitchScene(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            int sceneID = int.Parse(actorUnit.nShowID);
            game.GameDelegate.OnScenarioSwitchScene?.Invoke(sceneID);
        }

        public override bool IsFinished()
        {
            return true;
        }

        protected override void OnUpdate() { }
    }


    /// <summary>
    /// Shows and poses the actor, stops its physical translation and sets its AI pause on the next
    /// frame; the finish is reported without waiting.
    /// </summary>
    class LSScenarioAction_PauseAI : LSScenarioAction
    {
        public LSScenarioAction_PauseAI(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            // Only null is checked here, so a dead actor that is still found is also shown and
            // paused.
            if (actor != null)
            {
                actor.SetRender(true);
                actor.Visual.SetActive(true);
                actor.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
                actor.Transform.StopPhysicalTranslate();
                // nShowSet above 0 pauses the AI; 0 or a negative value resumes it.
                bool pause = (actorUnit.nShowSet > 0) ? true : false;
                actor.AISystem.Pause = pause;
            }
        }
        public override bool IsFinished()
        {
            return true;
        }
        protected override void OnUpdate() { }
    }


    /// <summary>
    /// Applies the showlist settings (facing, position, god mode, hurt protection) to one actor or
    /// to every ally's current entity.
    /// </summary>
    class LSScenarioAction_FaceRight : LSScenarioAction
    {
        public LSScenarioAction_FaceRight(LSGame game) : base(game)
        {
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            LogicCommand cmd = new LogicCommand();
            cmd.args = new object[] { actorUnit };
            cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            cmd.onCallback = OnLogicCommand_Start;
            game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            LSEntity entity = null;
            List<LSPlayerTeam> lst = entityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            if (actorUnit.nActorType == 1 && lst != null && lst.Count > 1)
            {
                for (int i = 0; i < lst.Count; i++)
                {
                    entity = lst[i].CurEntity;
                    StartEntityScenarioAction(entity, actorUnit);
                }
            }
            else
            {
                entity = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
                StartEntityScenarioAction(entity, actorUnit);
            }
        }
        /// <summary>
        /// Null or dead entities are skipped here, which is what lets the ally loop pass a null
        /// CurEntity.
        /// </summary>
        private void StartEntityScenarioAction(LSEntity entity, ActorUnit actorUnit)
        {
            if (entity != null && entity.Attribute.IsAlive)
            {
                List<stShowLooseData> showlist = actorUnit.showlist;
                // Entries are applied in list order, so a later entry of the same type overrides
                // an earlier one.
                for (int i = 0; i < showlist.Count; i++)
                {
                    switch (showlist[i].showType)
                    {
                        case ShowLooseType.FACELEFT://朝向
                            bool isFaceLeft = (showlist[i].bFaceLeft);
                            entity.Transform.FaceRight = isFaceLeft;
                            break;
                        case ShowLooseType.POS://坐标
                            entity.Transform.SetPos(showlist[i].vecPos);
                            break;
                        case ShowLooseType.OFFSET://是否禁止人物挪动
                            bool isBanoffset = (showlist[i].bBanOffset);
                            break;
                        case ShowLooseType.GOD://无敌
                            entity.GodComp.ForceSetGod(showlist[i].bGod);
                            break;
                        case ShowLooseType.HURT://无伤
                            if (entity.Attribute != null)
                                entity.Attribute.HurtProtect = (showlist[i].bNotHurt);
                            break;
                    }
                    // The pose sub-state is entered once per entry inside the loop; an empty
                    // showlist leaves the state unchanged.
                    entity.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
                }
            }
        }

        public override bool IsFinished()
        {
            return true;
        }
        protected override void OnUpdate() { }
    }


    /// <summary>
    /// Forces the actor to use pose skill nShowID and finishes when a UseSkillEnd message arrives
    /// for that actor's BuddyID.
    /// </summary>
    class LSScenarioAction_UseSkill : LSScenarioAction
    {

        private bool isFinished = false;
        private long entityID = 0;
        public LSScenarioAction_UseSkill(LSGame game) : base(game)
        {
        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;
            entityID = actorUnit.nActorID;
            LSEntity actor = game.Main_EntityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (actor != null && actor.Attribute.IsAlive)
            {
                // Registered before queuing only when the actor is alive at start; a missing or
                // dead actor finishes immediately.
                AddListener<long, int>(DgMsgID.LSBehaviorSys_UseSkillEnd, OnSkillEnd);
                LogicCommand cmd = new LogicCommand();
                cmd.args = new object[] { actorUnit };
                cmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
                cmd.onCallback = OnLogicCommand_Start;
                game.ProcessGameMsg(null, LogicMsgID.LSCMD_ExecuteCommand, cmd);
            }
            else
            {
                isFinished = true;
            }
        }

        public void OnLogicCommand_Start(LSEntityWorld entityWorld, object[] args = null)
        {
            if (args == null) return;
            ActorUnit actorUnit = (ActorUnit)args[0];
            // Parsed before the actor lookup, so a non-integer nShowID throws even when the actor
            // is already gone.
            int nShowID = int.Parse(actorUnit.nShowID);
            LSEntity actor = entityWorld.EntitySeekHelper.GetActorByID(actorUnit.nActorType, actorUnit.nActorID);
            if (actor != null && actor.Attribute.IsAlive)
            {
                actor.SetRender(true);
                actor.Visual.SetActive(true);
                entityID = actor.BuddyID;
                actor.SetRender(true);
                actor.Behavior.StateMain.GotoSubState((int)LSVisualState.VST_POSE);
                actor.Transform.EnableGroundBlock = false;
                // nShowSet 1 adds 100 team rage before the skill is forced.
                if (actorUnit.nShowSet == 1)
                    actor.Attribute.ModifyTeamCurRage(100);
                actor.LsSkill.ForceUsePoseSkill(nShowID);
            }
            else
            {
                // If the actor is gone by the time the command runs, the step ends at once and the
                // skill-end listener is dropped.
                isFinished = true;
                RemoveListener(DgMsgID.LSBehaviorSys_UseSkillEnd, OnSkillEnd);
            }
        }  



        public override bool IsFinished()
        {
            return isFinished;
        }

        protected override void OnUpdate() { }
        /// <summary>
        /// The skill id is not checked; any skill end from the matching entity finishes the step.
        /// </summary>
        public void OnSkillEnd(long entityID,int nSkillID)
        {
            if (this.entityID == entityID)
            {
                isFinished = true;
                RemoveListener(DgMsgID.LSBehaviorSys_UseSkillEnd, OnSkillEnd);
            }
        }
    }
}
