/*
 * Ends a PvP match. On begin it turns player AI off, reads ServerBattleWin to choose win or lose,
 * and calls game.GameOver. On end it broadcasts ShowUI for the settlement panel. None of the
 * overrides call the base, and OnUpdate does nothing.
 */
namespace BattleLogic
{
    //==================================== LSPvpCopyState_Score ====================================
    public class LSPvpCopyState_Score : LSCopyState
    {
        public LSPvpCopyState_Score(LSGame game, int stateid, LSState parent) : base(game, stateid, parent, null) { }

        protected override void OnUpdate()
        {

        }

        protected override void OnStateBegin(object[] parameter)
        {
            if ((game.GameDelegate as LSDelegate_Pvp).OnEnablePlayerAI != null)
            {
                (game.GameDelegate as LSDelegate_Pvp).OnEnablePlayerAI(false);
            }

            LSGame.GameOverResult result = game.Main_EntityWorld.MatchFightRecord.ServerBattleWin ? LSGame.GameOverResult.win : LSGame.GameOverResult.lose;
            game.GameOver(result);
        }

        protected override void OnStateEnd()
        {
            Broadcast<string>(DgMsgID.ShowUI, "UIUnitedSettlementCtrl");
        }

    }//end of LSPvpCopyState_Score
}
