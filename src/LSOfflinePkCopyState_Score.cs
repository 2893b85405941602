/*
 * Score sub-state of the offline PK copy. On entry it turns player AI off through the offline PK
 * delegate and ends the game as a win or a loss.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSOfflinePkCopyState_Score : LSCopyState
    {
        public LSOfflinePkCopyState_Score(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent, null)
        {
        }

        protected override void OnStateBegin(System.Object[] parameter)
        {
            // 停止AI
            if ((game.GameDelegate as LSDelegate_OfflinePk).OnEnablePlayerAI != null)
            {
                (game.GameDelegate as LSDelegate_OfflinePk).OnEnablePlayerAI(false);
            }
            // ServerBattleWin true gives Win; anything else gives Lose.
            LSGame.GameOverResult result = game.Main_EntityWorld.MatchFightRecord.ServerBattleWin ? LSGame.GameOverResult.Win : LSGame.GameOverResult.Lose;
            game.GameOver(result);
        }

        protected override void OnStateEnd()
        { 
        }

        protected override void OnUpdate()
        {
        }
    }
}
