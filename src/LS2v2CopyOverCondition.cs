/*
 * Ends a 2v2 match by listening for hero-death, time-out and disconnect messages. Each handler
 * fills an sFightData with the current ally and enemy teams, asks game.MatchFightJudger for an
 * sFightResult, and passes that result to game.GameDelegate.OnHandleFightResult when that delegate
 * is set. A death also sends a kill report to the battle server. Team data always comes from the
 * main entity world's PlayerTeamManager.
 */
using GameData;
using protocol;
using net;
using UnityEngine;


namespace BattleLogic
{
    internal class LS2v2CopyOverCondition : LSCopyOverCondition
    {
       
        private int copyID;
        public LS2v2CopyOverCondition(LSGame game, int copyID)
            : base(game)
        {
            this.copyID = copyID;
       
            // Each handler's parameter types must match the generic arguments used here for the
            // payload of that message ID.
            RegisterMsg<LSEntity, LSEntity>((int)EnumLSEntityState.STATE_MSG_PLAYERDEAD, OnPlayerEntityDead);
            RegisterMsg((int)EnumLSEntityState.STATE_MSG_TimeOver, OnTimeOver);
            RegisterMsg<LSEntity>((int)EnumLSEntityState.STATE_MSG_CONTANTDROPED, OnContantDroped);
            RegisterMsg<long>((int)EnumLSEntityState.STATE_MSG_EXITBATTLE, OnPlayerExit);
        }



        public override void ActiveScene(int sceneID)
        {
      
        }
        //玩家自己已有的英雄死亡
        public virtual void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            LSPlayerTeam playerTeam = PlayerTeamManager.GetPlayerTeam(deadEntity);
            // Entities that belong to no player team are ignored.
            if (playerTeam == null)
            {
                return;
            }
            // Only the death of the team's currently active hero counts. Any other death is logged
            // and stops here, so no judgement runs.
            if (playerTeam.CurEntity != deadEntity)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("换将失败，当前死亡的武将不符合要求", deadEntity.EntityWorld, GameLogModule.lockstep);
                }
                return;
            }
            // The kill report is sent before judging, whatever the result turns out to be.
            SendGameServerMyBuddyKill(deadEntity, attacker);
            // Starts from cleared data, so any field not set here keeps its cleared value.
            sFightData data = sFightData.Clear;
            data.attacker = attacker;
            data.deader = deadEntity;
            data.curAllyTeam = PlayerTeamManager.GetCurAllyPlayerTeam();
            data.curEnemyTeam = PlayerTeamManager.GetCurEnmeyPlayerTeam();
            data.allyTeamList = PlayerTeamManager.GetAllyPlayerTeamList();
            data.enemyTeamList = PlayerTeamManager.GetEnemyPlayerTeamList();
            data.reson = eResultReason.eResultReason_EntityDead;

            sFightResult result;

            game.MatchFightJudger.JudgeResult(ref data, out result);

            // Unlike the time-out and disconnect paths, a death result is forwarded only when the
            // judge says the whole match is over.
            if (result.allOver)
            {
                if (game.GameDelegate.OnHandleFightResult != null)
                {
                    if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                    {
                        game.DebugLogger.LogDebug("OnPlayerEntityDead 处理战斗结果", deadEntity.EntityWorld, GameLogModule.lockstep);
                    }
                    game.GameDelegate.OnHandleFightResult(deadEntity.EntityWorld, result);
                }
            }

            SetDoEventReturnFlag(false);
        }
        private void SendGameServerMyBuddyKill(LSEntity dead, LSEntity killer)
        {
            // The report goes out only when both entities exist, the dead one is not a robot, the
            // killer is the local player and the battle connection is up.
            if (killer == null || dead == null) return;
            if (dead.IsRobot) return;

            if (!killer.IsLocalPlayer)
                return;
            if (!RpcNet.Instance.IsConnect(ServerType.BATTLE) || !RpcNet.Instance.bConnectBattle)
            {
                return;
            }
            C2GMyBuddyKill param = new C2GMyBuddyKill();
            // The report carries only the killer's BuddyID.
            param.my_buddy_guid = killer.BuddyID;
            if (RpcNet.stubBS != null)
                RpcNet.stubBS.MyBuddyKill(RpcNet.Instance.SetCallBack(null, ServerType.BATTLE), param, null);
        }
        //战斗时间到
        public void OnTimeOver()
        {
      
            // No attacker or victim is set, so the judge has only the team lists and the time-out
            // reason to decide from.
            sFightData data = sFightData.Clear;
            data.curAllyTeam = PlayerTeamManager.GetCurAllyPlayerTeam();
            data.curEnemyTeam = PlayerTeamManager.GetCurEnmeyPlayerTeam();
            data.attacker = null;
            data.deader = null;
            data.allyTeamList = PlayerTeamManager.GetAllyPlayerTeamList();
            data.enemyTeamList = PlayerTeamManager.GetEnemyPlayerTeamList();
            data.reson = eResultReason.eResultReason_TimeOver;

            sFightResult result;

            game.MatchFightJudger.JudgeResult(ref data, out result);

      
            // The result is forwarded whether or not allOver is set, and it is reported against
            // the main entity world.
            if(game.GameDelegate.OnHandleFightResult!=null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("OnTimeOver 处理战斗结果", null, GameLogModule.lockstep);
                }
                game.GameDelegate.OnHandleFightResult(game.Main_EntityWorld, result);
            }

        }
        //有玩家掉线
        public void OnContantDroped(LSEntity entity)
        {
        
            // Only the reason, the current teams and the disconnected entity are filled in. The
            // team lists stay at their cleared values.
            sFightData data = sFightData.Clear;
            data.reson = eResultReason.eResultReason_ContactDroped;
            data.curAllyTeam = PlayerTeamManager.GetCurAllyPlayerTeam();
            data.curEnemyTeam = PlayerTeamManager.GetCurEnmeyPlayerTeam();
            data.contantDroper = entity;
            sFightResult result;
            game.MatchFightJudger.JudgeResult(ref data, out result);
            if (game.GameDelegate.OnHandleFightResult != null)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug("OnContantDroped 处理战斗结果", null, GameLogModule.lockstep);
                }
                // The result is reported against the disconnected entity's world, so entity must
                // not be null here.
                game.GameDelegate.OnHandleFightResult(entity.EntityWorld, result);
            }
        
        }
        public void OnPlayerExit(long guid)
        {
        }
        LSPlayerTeamManager PlayerTeamManager
        {
            // Read on every access, so it always reflects the main world's current team manager.
            get { return game.Main_EntityWorld.PlayerTeamManager; }
        }
    }
}
