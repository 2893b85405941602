/*
 * Ends a pvp copy by turning four events into fight-judging requests: an entity death, a time-out,
 * a dropped contact and a battle player leaving. Each handler fills an sFightData with the reason
 * and whatever teams it can find, then asks game.MatchFightJudger for a result. When
 * GameDelegate.OnHandleFightResult is set, the result is passed to it. A death also reports the
 * kill to the game server when the local player made it.
 */
using System;
using protocol;
using net;
namespace BattleLogic
{
    class LSPvpCopyOverCondition : LSCopyOverCondition
    {
        int copyID = -1;
        public LSPvpCopyOverCondition(LSGame game, int copyID)
            : base(game)
        {
            this.copyID = copyID;
            RegisterMsg<LSEntity, LSEntity>(DgMsgID.EntityDead, OnPlayerEntityDead);
            RegisterMsg(DgMsgID.TimeOver, OnTimeOver);
            RegisterMsg<LSEntity>(DgMsgID.ContantDroped, OnContantDroped);
            // The AddOverCondition message carries the leaving player's guid into OnPlayerExit.
            RegisterMsg<Int64>(DgMsgID.AddOverCondition, OnPlayerExit);
        }

        public override void ActiveScene(int sceneID)
        {
            
        }


        public void UpdateLockstep()
        {

        }

        //发送击杀的技能
        private void SendGameServerMyBuddyKill(LSEntity dead ,LSEntity killer)
        {
            // Sends only when both entities exist, the victim is not a robot, the killer is the
            // local player, and both the game-server and battle connections are up.
            if (killer == null || dead == null)
                return;

            if (dead.IsRobot)
                return;

            //只是像自己的服务器发送我杀了不是协
            if (!killer.IsLocalPlayer)
                return;

            if (!RpcNet.Instance.IsConnect(ServerType.server_game)  ||  !RpcNet.Instance.bConnectBattle )
                return;

            C2GMyBuddyKill req = new protocol.C2GMyBuddyKill();
           
            
            // The killer's buddy id is the only field set on the request.
            req.my_buddy_guid = killer.BuddyID;
            if (RpcNet.stubBS != null)
                RpcNet.stubBS.MyBuddyKill(RpcNet.Instance.SetCallBack(), req);
        }
        public virtual void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {

            // Deaths outside the main world are ignored, so no result is judged for them.
            if (!deadEntity.EntityWorld.IsMainWorld())
                return;

            LSLog.LogErrorEmphasis("1v1 OverLog  LSPvpCopyOverCondition  OnPlayerEntityDead ");

            //判断死亡的是否当前队伍中的出战武将（复活也没有用了），不是则不处理
            LSPlayerTeam team = deadEntity.EntityWorld.PlayerTeamManager.GetPlayerTeam(deadEntity);
            // An entity with no player team is ignored. Otherwise only the team's current entity
            // counts; the death of any other team member is logged and dropped.
            if(team == null)
                return;

            if (team.CurEntity != deadEntity)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("换将失败，当前死亡的武将不符合要求", deadEntity.EntityWorld, GameLogModule.lockstep);
                }
                LSLog.LogErrorEmphasis("1v1 OverLog  team.CurEntity != deadEntity  ");
                return;
            }

            // The kill report goes out before judging, whatever the result turns out to be.
            SendGameServerMyBuddyKill(deadEntity,attacker);




            //否则的话开始检查是否战斗结束
            sFightData fightData = sFightData.Clear;
            // Starting from sFightData.Clear means any field not set below keeps its cleared
            // value.
            fightData.attacker = attacker;
            fightData.deader = deadEntity;
            fightData.curAllyTeam = deadEntity.EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
            fightData.curEnemyTeam = deadEntity.EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam();
            fightData.allyTeamList = deadEntity.EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            fightData.enemyTeamList = deadEntity.EntityWorld.PlayerTeamManager.GetEnemyPlayerTeamList();
            fightData.reson = eResultReason.eResultReason_EntityDead;
            sFightResult fightresult;
            // JudgeResult takes fightData by ref and fills fightresult through out; the result is
            // handed over only if a delegate is set.
            game.MatchFightJudger.JudgeResult(ref fightData, out fightresult);

            if (game.GameDelegate.OnHandleFightResult != null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("OnPlayerEntityDead 处理战斗结果", null, GameLogModule.lockstep);
                }
                game.GameDelegate.OnHandleFightResult(deadEntity.EntityWorld, fightresult);
            }

            // This death is recorded for prediction only when the predict command log is turned
            // on.
            if(PredictLogManager.GetInstance().PredictCommandLog)
            {
                PredictLogManager.GetInstance().AddData(game, deadEntity, "OnPlayerEntityDead");
            }

            // Clears the event return flag only after a main-world death of the current entity;
            // the early returns above skip this step.
            SetDoEventReturnFlag(false);
        }


        public void OnTimeOver()
        {
            LSLog.LogErrorEmphasis("1v1 OverLog  LSPvpCopyOverCondition  OnPlayerEntityDead ");
            // Time-outs have no attacker or victim and always read the teams from the main world.
            sFightData fightData = sFightData.Clear;
            fightData.curAllyTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
            fightData.curEnemyTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam();

            fightData.attacker =null;
            fightData.deader = null;
            fightData.allyTeamList = game.Main_EntityWorld.PlayerTeamManager.GetAllyPlayerTeamList();
            fightData.enemyTeamList = game.Main_EntityWorld.PlayerTeamManager.GetEnemyPlayerTeamList();
           
           fightData.reson =eResultReason.eResultReason_TimeOver;            
           sFightResult fightresult;
           game.MatchFightJudger.JudgeResult(ref fightData, out fightresult);
            if (game.GameDelegate.OnHandleFightResult != null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("OnTimeOver 处理战斗结果", null, GameLogModule.lockstep);
                }
                game.GameDelegate.OnHandleFightResult(game.Main_EntityWorld, fightresult);
            }
        }

        public void OnContantDroped(LSEntity entity)
        {
            // A dropped contact fills only the reason, the current teams and the dropper; the team
            // lists keep their cleared values.
            sFightData fightData = sFightData.Clear;
            fightData.reson = eResultReason.eResultReason_ContactDroped;
            fightData.curAllyTeam = entity.EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
            fightData.curEnemyTeam = entity.EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam();
            fightData.contantDroper = entity;
            sFightResult fightresult;
            game.MatchFightJudger.JudgeResult(ref fightData, out fightresult);
            if (game.GameDelegate.OnHandleFightResult != null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("OnContantDroped 处理战斗结果", null, GameLogModule.lockstep);
                }
                game.GameDelegate.OnHandleFightResult(entity.EntityWorld, fightresult);
            }
        }

        public void OnPlayerExit(Int64 guid)
        {
            // Exits by guids that are not battle players are ignored.
            if(game.GetIsBattlePlayerByGuid(guid))
            {
                sFightData fightData = sFightData.Clear;
                fightData.reson = eResultReason.eResultReason_Exit;
                fightData.curAllyTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurAllyPlayerTeam();
                fightData.curEnemyTeam = game.Main_EntityWorld.PlayerTeamManager.GetCurEnmeyPlayerTeam();

                // Both current teams must exist, because their PlayerGuid values decide which side
                // left.
                if(fightData.curAllyTeam == null)
                {
                    return;
                }

                if(fightData.curEnemyTeam == null)
                {
                    return;
                }

                // The leaving side's current entity becomes the dropper. A guid that matches
                // neither team leaves the dropper cleared, but the result is still judged with
                // reason Exit.
                if(guid == fightData.curAllyTeam.PlayerGuid)
                {
                    fightData.contantDroper =fightData.curAllyTeam.CurEntity;
                }
                else if(guid == fightData.curEnemyTeam.PlayerGuid)
                {
                    fightData.contantDroper = fightData.curEnemyTeam.CurEntity;
                }
                sFightResult fightresult;
                game.MatchFightJudger.JudgeResult(ref fightData, out fightresult);
                if (game.GameDelegate.OnHandleFightResult != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("OnContantDroped 处理战斗结果", null, GameLogModule.lockstep);
                    }
                    game.GameDelegate.OnHandleFightResult(game.Main_EntityWorld, fightresult);
                }
            }
        }
    }

}
