/*
 * Listens for entity deaths. When the dead entity is the one currently in use, it tells that
 * entity's SwitchBrother to switch to the next one.
 */
namespace BattleLogic
{
    class LSCopySwitchBortherLogic : LSBase
    {
        public LSCopySwitchBortherLogic(LSGame game)
            : base(game)
        {

            RegisterMsg<LSEntity,LSEntity>(DgMsgID.EntityDead, OnPlayerEntityDead);
        }

        public void OnPlayerEntityDead(LSEntity deadEntity , LSEntity attacker)
        {

            if(LSLogger.ENABLE_DEBUGLOG && game.DebugLogger!=null)
            {
                game.DebugLogger.LogDebug(string.Format("OnPlayerEntityDead deadEntity {0} dead {1}", deadEntity.PlayerGUID, deadEntity.TemplateID), deadEntity.EntityWorld, GameLogModule.lockstep);
            }

            // Deaths of entities not currently in use are only logged.
            if (deadEntity.IsCurEntityInUse)
            {
                if (LSLogger.ENABLE_DEBUGLOG && game.DebugLogger != null)
                {
                    game.DebugLogger.LogDebug(string.Format("OnPlayerEntityDead IsCurEntityInUse deadEntity {0} dead {1}", deadEntity.PlayerGUID, deadEntity.TemplateID), deadEntity.EntityWorld, GameLogModule.lockstep);
                }
                deadEntity.SwitchBrother.AutoSwitchNextBrother();
            }

    

            // Clears the event return flag on every death, whether or not a switch happened.
            SetDoEventReturnFlag(false);
        }
    }
}
