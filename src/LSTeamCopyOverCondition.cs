/*
 * Over condition for team copies, built on the pvm one. A time-out in a team-copy seed raises a
 * boss-killed message, and a time-out in any other seed loses the game. Deaths go to the base
 * handler.
 */
namespace BattleLogic
{
    public class LSTeamCopyOverCondition : LSPvmCopyOverCondition
    {
        public LSTeamCopyOverCondition(LSGame game, int copyID, int level = 1) 
                                        : base(game, copyID, level)
        {
        }

        public override void OnTimeOver()
        {
            //判断是否活动，检查死亡
            if (game.BattleSeedData.type == SeedType.stSeedTypeTeamCopy)
            {
                // Both entity arguments are null, so handlers of this message get no boss or
                // killer.
                game.ProcessGameMsg<LSEntity, LSEntity>(null, DgMsgID.TildeBossKilled, null, null);
            }
            else
            {
                game.GameOver(LSGame.GameOverResult.lose);
            }
        }

        public override void OnPlayerEntityDead(LSEntity deadEntity, LSEntity attacker)
        {
            base.OnPlayerEntityDead(deadEntity, attacker);

            // Clears the event return flag after the base handler has run.
            SetDoEventReturnFlag(false);
        }
    }
}
