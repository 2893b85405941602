/*
 * A copy state that watches the match record's server score flag and asks the Moba delegate for
 * the dynamic score when the flag is set.
 */
namespace BattleLogic
{
    public class LSMobaCopyState_Score : LSState
    {
		public  LSMobaCopyState_Score(LSGame game, int stateid, LSState parent) : base(game, stateid, parent)
        {
			
		}

        protected override void OnUpdate()
        {
            if (game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage)
            {
                // The flag is cleared before the request, so each server push leads to exactly one
                // request. The cast throws if the game delegate is not an LSDelegate_Moba.
                game.Main_EntityWorld.MatchFightRecord.ServerPushScoreMessage = false;
                ((LSDelegate_Moba)game.GameDelegate).OnReqGetDynamicScore();
            }
        }


        protected override void OnStateBegin(object[] parameter)
        {
        }

        protected override void OnStateEnd()
        {
        }

        public override void Overwrite(LSState other)
        {
           // Returns early if this state has already been overwritten. Otherwise the base copy
           // runs first and then the custom copy.
           if (LSBase.HasOverwrite(this)) return;

            if (other is LSMobaCopyState_Score)
            {
                LSMobaCopyState_Score obj = other as LSMobaCopyState_Score;
            }

            base.Overwrite(other);

            Overwrite_Custom(other);
        }
    }
}
