/*
 * Final TSports sub-state. On begin it turns player AI off and ends the game with a result taken
 * from the server's win flag. On end it asks the UI to show the united settlement panel.
 */
using libLockstep;

namespace BattleLogic
{
    public class LSTSportsCopyState_Score : LSCopyState
    {

        public LSTSportsCopyState_Score(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }


        protected override void OnUpdate()
        {
           
        }


        protected override void OnStateBegin(object[] parameter)
        {
            if ((game.GameDelegate as LSDelegate_TSports).OnEnablePlayerAI != null)
            {
                (game.GameDelegate as LSDelegate_TSports).OnEnablePlayerAI(false);
            }

            // ServerBattleWin true maps to result 1 and false to result 2, cast to
            // LSGame.GameOverResult.
            LSGame.GameOverResult result = (LSGame.GameOverResult)((game.Main_EntityWorld.MatchFightRecord.ServerBattleWin) ? 1 : 2);
            game.GameOver(result);

        }

        protected override void OnStateEnd()
        {
            this.Broadcast(DgMsgID.SHOW_UNITED_SETTLEMENT, "UIUnitedSettlementCtrl");
        }
    }
}
