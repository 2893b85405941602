/*
 * A per-entity component that runs a team revive cycle in a lockstep battle. A fallen player first
 * waits a set time for a teammate to come and revive them. Then there is a one-second window, then
 * a gold revive countdown, and the player gives up if that countdown runs out. Local actions
 * become commands through the lockstep framework's InputCommand and come back through OnCommand,
 * which is registered for the parent's seat while attached, where they change state and act on
 * entities. Update counts reviveElapseTime down each frame, and a game-over event freezes the
 * cycle through bGameOver.
 */
using System;
using GameData;
using libLockstep;

namespace BattleLogic
{
    /// <summary>
    /// 组队系统复活组件
    /// </summary>
    [DeepCopy.Snapshot]
    public class LSTeamReviveComp : LSLogicComponent
    {
        /// <summary>
        /// Only eHelpReviveStart, eWaitGoldRevive and eGoldReviveDoing are ticked in
        /// UpdateCheckReviveState; every other state stays as it is until a method or command sets
        /// a new one.
        /// </summary>
        public enum State
        {
            eNone,          //无操作
            eHelpReviveStart,   //帮助复活开始
            eHelpReviveDoing,   //帮助复活中
            eHelpReviveFailed,  //帮助复活失败
            eHelpReviveSuccess, //帮助复活成功
            eWaitGoldRevive,    //开始复活界面，但未选择复活
            eGoldReviveDoing,   //选择好了复活，等待复活
            ePause              //暂时离开房间，暂时保留复活状态
        }
        public State    compState     = State.eNone;
        /// <summary>
        /// Set only by the game-over event and cleared only when the instance is taken from the
        /// pool; the command handlers check it before touching any team.
        /// </summary>
        private bool    bGameOver       = false;
        /// <summary>
        /// Frames left in the current timed state, set as seconds times Config.FRAME_RATE; if
        /// FRAME_RATE were 30, a 10-second setting would give 300 frames, counted down one per
        /// Update.
        /// </summary>
        public int      reviveElapseTime = 0;
        public override void Init(LSGame game, Object obj)
        {
            base.Init(game, obj);
        }
        /// <summary>
        /// Init does not touch these fields, so a pooled instance only starts from eNone with a
        /// zero timer because of this reset.
        /// </summary>
        public override void InitOnGetFromPool(System.Object obj)
        {
            compState = State.eNone;
            reviveElapseTime = 0;
            bGameOver = false;
        }
        public override void ResetOnRecycleByPool()
        {

        }
        public override void AttachToWorld()
        {
            base.AttachToWorld();
            // Must be undone in DetachFromWorld, or the seat's handler would keep calling
            // OnCommand on a detached component.
            Parent.EntityWorld.CommandManager.RegistCommandHandler(Parent.SeatIndex, OnCommand);
            // Subscribed here and removed on detach, so only attached components react to game
            // over.
            game.GameDelegate.OnGameOver += OnEventGameOver;
        }
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            Parent.EntityWorld.CommandManager.UnregisterCommandHandler(Parent.SeatIndex, OnCommand);
            game.GameDelegate.OnGameOver -= OnEventGameOver;
        }
        public override void Update()
        {
            base.Update();
            UpdateCheckReviveState();
        }
        private void OnEventGameOver(LSGame.GameOverResult result)
        {
            // Clearing the state stops all ticking in UpdateCheckReviveState, and the revive UI is
            // hidden.
            bGameOver = true;
            compState = State.eNone;
            CheckReviveUIShow(false);
        }
        private void OnCommand(Command cmd)
        {
            // Any command type not listed here falls through and is ignored.
            switch((byte)cmd.type)
            {
                case (byte)CommandType.ReviveTeamMatePath://开始寻路
                    ReviveTeamMatePath(cmd);
                    break;
                case (byte)CommandType.ReviveTeamMateStart://开始救援
                    ReviveTeamMateStart(cmd);
                    break;
                case (byte)CommandType.ReviveTeamMateFailure://救援失败，继续救援
                    ReviveTeamMateFailure(cmd);
                    break;
                case (byte)CommandType.ReviveTeamMateSuccess:
                    ReviveTeamMateSuccess(cmd);
                    break;
                case (byte)CommandType.GoldReviveSuccess://选择完成开始复活
                    GoldReviveSuccess();
                    break;
                case (byte)CommandType.GoldReviveGiveUp://选择放弃
                    GoldReviveGiveUp();
                    break;
            }
        }
        /// <summary>
        /// 发起救援，等待队友成功返回
        /// </summary>
        /// <param name="target"></param>
        public void OnSendReviveFindPath(LSEntity target)
        {
            // input carries the rescuer's seat and seatIndex the fallen target's seat; the
            // handlers read the two fields back the same way.
            Command cmd = new Command();
            cmd.type = (ushort)CommandType.ReviveTeamMatePath;
            cmd.input = (ushort)Parent.SeatIndex;
            cmd.seatIndex = (byte)target.SeatIndex;
            game.lsFramework.InputCommand(cmd, true);
        }
        /// <summary>
        /// 队友返回成功，开始进行复活逻辑
        /// </summary>
        /// <param name="target"></param>
        public void OnSendHelpReviveStart(LSEntity target)
        {
            Command cmd = new Command();
            cmd.type = (ushort)CommandType.ReviveTeamMateStart;
            cmd.input = (ushort)Parent.SeatIndex;
            cmd.seatIndex = (byte)target.SeatIndex;
            game.lsFramework.InputCommand(cmd, true);
        }
        /// <summary>
        /// 地下城组队模式复活成功
        /// </summary>
        /// <param name="target"></param>
        public void OnSendHelpReviveSuccess(LSEntity target)
        {
            Command cmd = new Command();
            cmd.type = (ushort)CommandType.ReviveTeamMateSuccess;
            cmd.input = (ushort)Parent.SeatIndex;
            cmd.seatIndex = (byte)target.SeatIndex;
            game.lsFramework.InputCommand(cmd, true);
        }
        /// <summary>
        /// 本队主动发起复活
        /// </summary>
        public void OnSendReviveCmd()
        {
            // Carries only the sender's seat; the handler works on Parent.SeatIndex rather than
            // reading it back.
            Command cmd = new Command();
            cmd.type = (ushort)CommandType.GoldReviveSuccess;
            cmd.input = (ushort)Parent.SeatIndex;
            game.lsFramework.InputCommand(cmd, true);
        }
        /// <summary>
        /// 本队主动选择取消复活
        /// </summary>
        public void OnSendGiveUpCmd()
        {
            Command cmd = new Command();
            cmd.type = (ushort)CommandType.GoldReviveGiveUp;
            cmd.input = (ushort)Parent.SeatIndex;
            game.lsFramework.InputCommand(cmd, true);
        }
        /// <summary>
        /// 本队主动离开房主外部，暂停检测
        /// </summary>
        public void PauseGoldRevive()
        {
            // Pausing works only from the two gold revive states. From eWaitGoldRevive the timer
            // is refilled to the full countdown, because resuming goes straight to
            // eGoldReviveDoing. From eGoldReviveDoing the remaining frames are kept.
            if (compState == State.eWaitGoldRevive || compState == State.eGoldReviveDoing)
            {
                if (compState == State.eWaitGoldRevive)
                {
                    reviveElapseTime = (int)(DataLayer.Instance.miscData._nSecretArea_ReviveCD * Config.FRAME_RATE);
                }
                compState = State.ePause;
                CheckReviveUIShow(false);
            }
        }
        /// <summary>
        /// 主动进入房间内容重新显示复活倒数
        /// </summary>
        public void ResumeRevive()
        {
            // Continues the countdown with whatever frames were kept at pause time.
            if (compState == State.ePause)
            {
                compState = State.eGoldReviveDoing;
                CheckReviveUIShow(true);
            }
        }
        /// <summary>
        /// Unlike ResumeRevive, this restarts the full countdown through StartGoldRevive, and it
        /// does so only from ePause.
        /// </summary>
        public void ResetRevive()
        {
            if (compState == State.ePause)
            {
                StartGoldRevive();
            }
        }
        /// <summary>
        /// 等待队友救援流程开始
        /// </summary>
        public void WaitHelpRevive()
        {
            // The help wait is a configured number of seconds converted to frames; the state is
            // then ticked by UpdateCheckReviveState.
            reviveElapseTime = (int)(DataLayer.Instance.miscData.ReviveTeamMateWaitTime * Config.FRAME_RATE);
            compState = State.eHelpReviveStart;
        }
        /// <summary>
        /// 等待主动开始复活流程
        /// </summary>
        public void WaitGoldRevive()
        {
            // FRAME_RATE frames is one second, the short window before StartGoldRevive is forced
            // by the tick.
            reviveElapseTime = (int)Config.FRAME_RATE;
            compState = State.eWaitGoldRevive;
            Broadcast(DgMsgID.ShowRevive, Parent, false);
        }
        /// <summary>
        /// 开始主动复活流程
        /// </summary>
        public void StartGoldRevive()
        {
            reviveElapseTime = (int)(DataLayer.Instance.miscData._nSecretArea_ReviveCD * Config.FRAME_RATE);
            compState = State.eGoldReviveDoing;
            CheckReviveUIShow(true);
        }
        /// <summary>
        /// The timer is decremented only while above zero, so a ticked state whose timer is already
        /// zero stays put and never moves on.
        /// </summary>
        private void UpdateCheckReviveState()
        {
            switch(compState)
            {
                case State.eHelpReviveStart:
                    {
                        if(reviveElapseTime>0)
                        {
                            reviveElapseTime--;
                            // The help wait ends when the timer reaches zero, the player is
                            // flagged lost, another teammate is on a portal, or the whole team is
                            // dead. With 2 frames left and none of these true, the first tick
                            // leaves 1 frame and waits, and the next tick reaches 0 and calls
                            // WaitGoldRevive.
                            if (!(reviveElapseTime > 0 && 
                                !Parent.CommandLostComp.isLost && 
                                !Parent.EntityWorld.PlayerTeamManager.IsMyTeamOhterPlayerOnProtal(Parent.SeatIndex))
                                || 
                                Parent.EntityWorld.PlayerTeamManager.IsMyTeamAllPlayerDead())
                            {
                                reviveElapseTime = 0;
                                WaitGoldRevive();
                            }
                        }
                    }
                    break;
                case State.eWaitGoldRevive:
                    {
                        if(reviveElapseTime>0)
                        {
                            reviveElapseTime--;
                            // A lost player skips the rest of the one-second window and goes
                            // straight into the countdown.
                            if(reviveElapseTime <= 0 || Parent.CommandLostComp.isLost)
                            {
                                reviveElapseTime = 0;
                                StartGoldRevive();
                            }
                        }
                    }
                    break;
                case State.eGoldReviveDoing:
                    {
                        if(reviveElapseTime>0)
                        {
                            reviveElapseTime--;
                            // When the countdown runs out, or the player is lost, the player gives
                            // up directly, with the default game-over check.
                            if(reviveElapseTime <= 0 || Parent.CommandLostComp.isLost)
                            {
                                reviveElapseTime = 0;
                                GoldReviveGiveUp();
                            }
                        }
                    }
                    break;
            }
        }
        private void ReviveTeamMatePath(Command cmd)
        {
            if (bGameOver)
                return;
            // The state changes even when either team or entity lookup below fails.
            compState = State.eHelpReviveDoing;
            LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.input);
            LSPlayerTeam targetTeam = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.seatIndex);
            if (team != null && targetTeam != null)
            {
                if (team.CurEntity != null && targetTeam.CurEntity != null)
                {
                    // Sends the rescuer's entity running toward the target's current position.
                    team.CurEntity.Behavior.TryFindPath(targetTeam.CurEntity.Transform.Pos, PathWay.PW_Run, true);
                }
            }
        }
        public void ReviveTeamMateStart(Command cmd)
        {
            if (bGameOver)
                return;
            // A rescuer that itself lies waiting for help starts no rescue. The path command's
            // eHelpReviveDoing (on the way to the fallen mate) comes before this start, so it goes on.
            if (compState == State.eHelpReviveStart)
                return;
            compState = State.eHelpReviveDoing;
            LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.input);
            LSPlayerTeam targetTeam = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.seatIndex);
            if (team != null && targetTeam != null)
            {
                if (targetTeam.CurEntity != null)
                {
                    // The rescue proceeds only if the target is in the SID_Stand_ReviveStand
                    // sub-state; otherwise it returns, although compState has already become
                    // eHelpReviveDoing.
                    if (targetTeam.CurEntity.Behavior.StateMain.CurSubState.StateID != (byte)LSCharStateMachineSub.StateID.SID_Stand_ReviveStand)
                        return;
                    targetTeam.CurEntity.ProcessMsg(MsgID.ReviveEnd, MsgDispatchDir.Down);
                }
                if (team.CurEntity != null && targetTeam.CurEntity != null)
                {
                    // Puts the rescuer into the SID_ReviveOP sub-state with the target entity
                    // passed along.
                    team.CurEntity.Behavior.StateMain.GotoSubState((byte)LSCharStateMachineSub.StateID.SID_ReviveOP, targetTeam.CurEntity);
                }
            }
        }
        private void ReviveTeamMateFailure(Command cmd)
        {
            if (bGameOver)
                return;
            // This component is marked failed, while the fallen target is moved on to its own gold
            // revive window.
            compState = State.eHelpReviveFailed;
            LSPlayerTeam targetTeam = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.seatIndex);
            if ( targetTeam != null && targetTeam.CurEntity != null)
            {
                targetTeam.CurEntity.TeamReviveComp.WaitGoldRevive();
                targetTeam.CurEntity.ProcessMsg(MsgID.ReviveFail, MsgDispatchDir.Down);
            }
        }
        private void ReviveTeamMateSuccess(Command cmd)
        {
            if (bGameOver)
                return;
            // The target's team help count is incremented, and the target's own component restores
            // it through ReviveSuccess.
            compState = State.eHelpReviveSuccess;
            LSPlayerTeam targetTeam = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)cmd.seatIndex);
            if (targetTeam != null && targetTeam.CurEntity != null)
            {
                targetTeam.CurEntity.ProcessMsg(MsgID.ReviveSucess, MsgDispatchDir.Down);
                targetTeam.Cur_help_revive_times++;
                targetTeam.CurEntity.TeamReviveComp.ReviveSuccess();
                game.ProcessGameMsg(Parent.EntityWorld, MsgID.TeamActiveRevive, targetTeam.CurEntity);
            }
        }
        private void GoldReviveSuccess()
        {
            // State and UI are cleared before the game-over check, so this happens even after the
            // game has ended.
            compState = State.eNone;
            CheckReviveUIShow(false);
            if (bGameOver)
                return;
            LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)Parent.SeatIndex);
            // A team that has already given up is not revived, even if the command arrives.
            if (team != null && !team.BGiveUpRevive)
            {
                long guid = team.PlayerGuid;
                team.Cur_revive_times++;
                LSPlayerTeam aliveTeam = Parent.EntityWorld.PlayerTeamManager.GetAliveTeam();
                LSVector initPos;
                // Respawns at an alive teammate's position, or at the last recorded death position
                // when no team is alive.
                if (aliveTeam == null)
                    initPos = game.GameModel.lastPlayerDeadPos;
                else
                {
                    initPos = aliveTeam.CurEntity.Transform.Pos;
                }
                LSEntity revivePlayer = team.CurEntity;
                if (revivePlayer != null)
                {
                    revivePlayer.Attribute.DeathORAliveFlag = eDeathORAlive.Alive;
                    revivePlayer.Behavior.StateMain.GotoSubState((byte)LSCharStateMachineSub.StateID.SID_ReviveStart, initPos);
                    // Gives three seconds of protection converted to frames, then full HP and full
                    // team energy, unlike the 30 percent HP of a teammate revive.
                    revivePlayer.CountProtectComp.SetProtectTime(LSDefine.TimeToFrame(3));
                    revivePlayer.GodComp.ForceSetGod(false);
                    revivePlayer.Attribute.SetCurHp(revivePlayer.Attribute.GetAttr(AttrID.Hp));
                    revivePlayer.Attribute.teamAttr.TeamCurEnergy = revivePlayer.Attribute.teamAttr.teamMaxEnergy;
                    revivePlayer.Enable = true;
                    revivePlayer.SetRender(true);
                    Parent.EntityWorld.CollisionManager.SetCollideeEnable(revivePlayer, true);
                    // The camera follows the revived player if it is the local one, or if all of
                    // this player's team is dead.
                    if (revivePlayer == Parent.EntityWorld.EntitySelf)
                    {
                        CameraManager.Instance.SetCameraTarget(revivePlayer.Visual.MainObj);
                    }
                    else
                    {
                        if (Parent.EntityWorld.PlayerTeamManager.IsAllMyTeamMemberDead())
                        {
                            CameraManager.Instance.SetCameraTarget(revivePlayer.Visual.MainObj);
                        }
                    }
                    Broadcast(DgMsgID.ReviveSuccess, guid);
                }
            }
        }
        /// <summary>
        /// With CheckOver false, only the give-up flag is set, and neither the game-over check nor
        /// the entity reset runs. The TeamReviveGiveUp message is sent even after game over.
        /// </summary>
        public void GoldReviveGiveUp(bool CheckOver=true)
        {
            compState = State.eNone;
            CheckReviveUIShow(false);
            game.ProcessGameMsg(Parent.EntityWorld, MsgID.TeamReviveGiveUp);
            if (bGameOver)
                return;
            LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)Parent.SeatIndex);
            if (team != null)
            {
                team.BGiveUpRevive = true;
                if (CheckOver)
                {
                    // The battle is lost only once every team member is dead and has given up;
                    // otherwise this player's entity is parked.
                    if (Parent.EntityWorld.PlayerTeamManager.IsMyTeamAllPlayerDeadAndGiveUp())
                    {
                        game.GameOver(LSGame.GameOverResult.lose);
                    }
                    else
                    {
                        CheckResetRemoveEntity();
                    }
                }
            }
        }
        /// <summary>
        /// Called on the revived target's own component by the success command handler, and it also
        /// clears the target's timer.
        /// </summary>
        public void ReviveSuccess()
        {
            compState = State.eHelpReviveSuccess;
            reviveElapseTime = 0;
            var initPlayerTeam = Parent.EntityWorld.PlayerTeamManager.GetAliveTeam();
            Parent.Attribute.DeathORAliveFlag = eDeathORAlive.Alive;
            Parent.CountProtectComp.SetProtectTime(LSDefine.TimeToFrame(3));
            Parent.GodComp.ForceSetGod(false);
            // Restores 30 percent of max HP; for a max of 1000 this gives 1000 * 30 / 100 = 300.
            // The multiply is done in long so large HP values do not overflow int before the
            // division.
            Int32 cur_hp = (int)(Parent.Attribute.GetAttr(AttrID.Hp) * 30L / 100L);
            Parent.Attribute.SetCurHp(cur_hp);
            Parent.Attribute.teamAttr.TeamCurEnergy = Parent.Attribute.teamAttr.teamMaxEnergy;
            Parent.Enable = true;
            Parent.SetRender(true);
            Parent.EntityWorld.CollisionManager.SetCollideeEnable(Parent, true);
            // A robot's AI is unpaused here so it resumes acting after the revive.
            if (Parent.IsRobot)
            {
                Parent.AISystem.Pause = false;
            }
            if (Parent == Parent.EntityWorld.EntitySelf)
            {
                CameraManager.Instance.SetCameraTarget(Parent.Visual.MainObj);
            }
            else
            {
                if (Parent.EntityWorld.PlayerTeamManager.IsAllMyTeamMemberDead())
                {
                    CameraManager.Instance.SetCameraTarget(Parent.Visual.MainObj);
                }
            }
            Broadcast(DgMsgID.ReviveSuccess, Parent.PlayerGUID);
        }
        public void CheckResetRemoveEntity()
        {
            // Only Dungeon and SpecialActivity battles move a given-up entity.
            if (game.BattleSeedData.type == (byte)BattleSeedType.Dungeon ||
                game.BattleSeedData.type == (byte)BattleSeedType.SpecialActivity)
            {
                LSPlayerTeam team = Parent.EntityWorld.PlayerTeamManager.GetTeamBySeatInAllyTeams((ushort)Parent.SeatIndex);
                if (team != null &&
                        team.BGiveUpRevive &&
                        team.CurEntity != null)
                {
                    // A given-up entity is moved to the origin, with unit scale and facing right.
                    team.CurEntity.Transform.SetPos(LSVector.Zero);
                    team.CurEntity.Transform.Scale = LSVector.One;
                    team.CurEntity.Transform.FaceRight = true;
                }
            }
        }
        public int GetReviveTime()
        {
            // Integer division truncates; if FRAME_RATE were 30, 95 frames would show as 3
            // seconds.
            return reviveElapseTime / (int)Config.FRAME_RATE;
        }
        public int GetReviveTimeFrame()
        {
            return reviveElapseTime;
        }
        private void CheckReviveUIShow(bool show)
        {
            // The revive UI is shown or removed only for the local player in the
            // RoomAngleOfView.RAOV_First view; the message names the UI by its string key.
            if (Parent.IsLocalPlayer && game.BattleSeedData.selfView == RoomAngleOfView.RAOV_First)
            {
                Broadcast(show ? DgMsgID.ShowViewUIAction : DgMsgID.remove_view_ui, "UITeamReviveCtrl");
            }
        }
        public override void Overwrite(LSComponent other)
        {
            // Returns early when HasOverwrite(this) reports true; otherwise the three state fields
            // are copied from a matching component before the base and custom overwrites run.
            if (HasOverwrite(this))
                return;
            if (other is LSTeamReviveComp)
            {
                var data = other as LSTeamReviveComp;
                compState = data.compState;
                bGameOver = data.bGameOver;
                reviveElapseTime = data.reviveElapseTime;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
    }
}
