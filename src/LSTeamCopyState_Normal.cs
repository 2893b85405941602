/*
 * Normal phase of a team copy, adding player-death handling and team revive control to the PVM
 * normal state. Each pause, resume or reset revive message becomes a logic command for the next
 * lockstep frame. Its callback walks every player in the given entity world and calls the matching
 * TeamReviveComp method. On a death, the player waits for a teammate's help if the team allows it,
 * the player is not lost and no teammate gave up. Failing that, the player waits to revive alone
 * if allowed and not lost. Otherwise the player gives up and the copy is told one player exited.
 */
using GameData;

namespace BattleLogic
{
	public class LSTeamCopyState_Normal : LSPvmCopyState_Normal
	{
        public LSTeamCopyState_Normal(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
		}

        protected override void OnStateInit()
        {
            base.OnStateInit();
            RegisterMsg<LSEntity>((int)LSMsgType.LSMSG_BEHAVIOR_DEAD, PlayerDeadEnd);
            // Both the one- and two-argument forms of the dead message are registered, so a death
            // is handled whichever argument list the sender uses.
            RegisterMsg<LSEntity, LSEntity>((int)LSMsgType.LSMSG_BEHAVIOR_DEAD, PlayerDeadEnd);

            RegisterMsg((int)LSMsgType.LSMsg_Pause_Revive, PauseAllRevive);
            RegisterMsg((int)LSMsgType.LSMsg_Resume_Revive, ResumeAllRevive);
            RegisterMsg((int)LSMsgType.LSMsg_Reset_Revive, ResetAllRevive);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        public void PauseAllRevive()
        {
            LogicCommand pauseReviveCmd = new LogicCommand();
            // One frame ahead, so at frame 50 the pause runs on frame 51; resume and reset are
            // scheduled the same way.
            pauseReviveCmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            pauseReviveCmd.onCallback = OnLogicCommand_PauseAllRevive;
            game.ProcessGameMsg<LogicCommand>(null, (int)LSMsgType.LSMSG_TRIGGER_LOGIC_COMMAND, pauseReviveCmd);
        }

        /// <summary>
        /// A null Player list does nothing, and players without a TeamReviveComp are skipped.
        /// </summary>
        public void OnLogicCommand_PauseAllRevive(LSEntityWorld entityWorld, object[] args = null)
        {
            var entityPlayers = entityWorld.EntityCollection.Player;
            if (entityPlayers != null)
            {
                for (int i=0; i<entityPlayers.Count; ++i)
                {
                    if (entityPlayers[i].TeamReviveComp != null)
                    {
                        entityPlayers[i].TeamReviveComp.PauseGoldRevive();
                    }
                }
            }
        }

        public void ResumeAllRevive()
        {
            LogicCommand resumeReviveCmd = new LogicCommand();
            resumeReviveCmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            resumeReviveCmd.onCallback = OnLogicCommand_ResumeAllRevive;
            game.ProcessGameMsg<LogicCommand>(null, (int)LSMsgType.LSMSG_TRIGGER_LOGIC_COMMAND, resumeReviveCmd);
        }

        /// <summary>
        /// Same walk as the pause callback, calling ResumeRevive.
        /// </summary>
        public void OnLogicCommand_ResumeAllRevive(LSEntityWorld entityWorld, object[] args = null)
        {
            var entityPlayers = entityWorld.EntityCollection.Player;
            if (entityPlayers != null)
            {
                for (int i = 0; i < entityPlayers.Count; ++i)
                {
                    if (entityPlayers[i].TeamReviveComp != null)
                    {
                        entityPlayers[i].TeamReviveComp.ResumeRevive();
                    }
                }
            }
        }

        public void ResetAllRevive()
        {
            LogicCommand resetReviveCmd = new LogicCommand();
            resetReviveCmd.ExecuteFrameIndex = game.GameModel.CurFrameIndex + 1;
            resetReviveCmd.onCallback = OnLogicCommand_ResetAllRevive;
            game.ProcessGameMsg<LogicCommand>(null, (int)LSMsgType.LSMSG_TRIGGER_LOGIC_COMMAND, resetReviveCmd);
        }

        /// <summary>
        /// Same walk as the pause callback, calling ResetRevive.
        /// </summary>
        public void OnLogicCommand_ResetAllRevive(LSEntityWorld entityWorld, object[] args = null)
        {
            var entityPlayers = entityWorld.EntityCollection.Player;
            if (entityPlayers != null)
            {
                for (int i = 0; i < entityPlayers.Count; ++i)
                {
                    if (entityPlayers[i].TeamReviveComp != null)
                    {
                        entityPlayers[i].TeamReviveComp.ResetRevive();
                    }
                }
            }
        }

        /// <summary>
        /// Two-argument overload matching the hero's death message as the hero sends it (the hero
        /// and its killer, LSPlayerBehavior); the killer plays no part. The death goes on to the
        /// copy's over condition, which counts the dead heroes.
        /// </summary>
        public void PlayerDeadEnd(LSEntity entity, LSEntity killer)
        {
            PlayerDeadEnd(entity);
            // Only the two-argument path sets the event return flag to false.
            SetDoEventReturnFlag(false);
        }

        public void PlayerDeadEnd(LSEntity entity)
        {
            // A null entity is ignored, with no give-up and no exit message.
            if (entity == null)
                return;

            // With no team manager, or no ally team for the seat, control falls through to giving
            // up.
            var playerTeamManager = entity.EntityWorld.PlayerTeamManager;
            if (playerTeamManager != null)
            {
                var playerTeam = playerTeamManager.GetTeamBySeatInAllyTeams((ushort)entity.SeatIndex);
                if(playerTeam != null)
                { 
                    // Help revive takes precedence over self revive; both branches return before
                    // the give-up code.
                    if (playerTeam.CheckCanHelpRevive() &&
                            !entity.CommandLostComp.isLost &&  //被lose的玩家没有复活机会
                            !entity.EntityWorld.PlayerTeamManager.IsMyTeamOtherPlayerGiveUp(playerTeam.PlayerGuid)) //队伍里的玩家有放弃复活直接wait就行
                    {
                        //等待帮助复活
                        entity.TeamReviveComp.WaitHelpRevive();
                        return;
                    }
                    else if (playerTeam.CheckCanRevive() && !entity.CommandLostComp.isLost) //自己可以复活的前提，是被lose的玩家（led by其他玩家）没有自己复活的机会 ===自己进行复活
                    {
                        entity.TeamReviveComp.WaitGoldRevive();
                        return;
                    }
                }
            }

            //代码走到这，表示放弃复活
            entity.TeamReviveComp.GoldReviveGiveUp(false);
            // Reached only when neither revive branch applied; for example, a lost player always
            // ends here because both branches require not lost.
            game.ProcessGameMsg(null, (int)LSMsgType.LSMSG_TEAM_COPY_ONE_EXIT); //队伍里有个人转成逃跑状态，立刻判定为游戏失败
        }
    }
}
