/*
 * Handles a player entity's death in an offline PK copy: it packs the attacker, the dead entity
 * and the current and listed ally and enemy teams into fight data, has the match judger decide a
 * result, passes that result to the game delegate's handler if one is set, then sets the base
 * return flag to false.
 */
using GameData;

namespace BattleLogic
{
    class LSOfflinePkCopyOverCondition : LSPvpCopyOverCondition
    {
        public LSOfflinePkCopyOverCondition(LSGame game, int copyID) : base(game, copyID)
        {
        }

        public override void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            // Deaths of entities that belong to no player team are ignored, and the return flag is
            // left unchanged.
            LSPlayerTeam playerTeam = PlayerTeamManager.GetPlayerTeam(deadEntity);
            if (null == playerTeam)
                return;

            // Fields not assigned below keep whatever sFightData.Clear holds.
            sFightData data = sFightData.Clear;
            data.attacker = attacker;
            data.deader = deadEntity;
            data.curAllyTeam = PlayerTeamManager.GetCurAllyPlayerTeam();
            data.curEnemyTeam = PlayerTeamManager.GetCurEnmeyPlayerTeam();
            data.allyTeamList = PlayerTeamManager.GetAllyPlayerTeamList();
            data.enemyTeamList = PlayerTeamManager.GetEnemyPlayerTeamList();
            data.reson = eResultReason.eResultReason_EntityDead;

            sFightResult result ;
            game.MatchFightJudger.JudgeResult(ref data, out result);

            // With no handler, the judged result is dropped, but the return flag is still set.
            if (null != game.GameDelegate.OnHandleFightResult)
            {
                if (LSLogger.ENABLE_DEBUGLOG && null != game.DebugLogger)
                {
                    game.DebugLogger.LogDebug("OnPlayerEntityDead 处理战斗结果", deadEntity.EntityWorld, GameLogModule.lockstep);
                }

                game.GameDelegate.OnHandleFightResult(deadEntity.EntityWorld, result);
            }


            // 设置不继续驱动事件了
            base.SetDoEventReturnFlag(false);
        }

        /// <summary>
        /// Team lookups always use the main entity world's manager, even though the log and the
        /// handler receive the dead entity's own world.
        /// </summary>
        private LSPlayerTeamManager PlayerTeamManager
        {
            get { return game.Main_EntityWorld.PlayerTeamManager; }
        }


    }
       
    
}
