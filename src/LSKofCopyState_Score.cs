/*
 * Ends the match as soon as the state begins. It passes result 1 when the server reports a battle
 * win and 2 otherwise; per-frame updates and state end do nothing.
 */
namespace BattleLogic
{
    public class LSKofCopyState_Score : LSCopyState
    {
        private readonly int waitTime = LSDefine.LS_FRAME_RATE * 2;

        public LSKofCopyState_Score(LSGame game, int stateid, LSState parent)
                            : base(game, stateid, parent)
        {
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnStateBegin(object[] parameter)
        {
            LSGame.GameOverResult gameResult = (LSGame.GameOverResult)(game.Main_EntityWorld.MatchFightRecord.ServerBattleWin ? 1 : 2);
           
            game.GameOver(gameResult);
        }

        protected override void OnStateEnd()
        {
        }
    }
}
