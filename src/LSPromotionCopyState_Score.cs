/*
 * Score sub-state of the promotion copy. Each begin starts a fresh counter, and the first update
 * on which the counter reports done ends the game as a win.
 */
using GameData;

namespace BattleLogic
{
	public class LSPromotionCopyState_Score : LSCopyState
	{
		LSCounter waitForScore;
		/// <summary>
		/// Twice LS_FRAME_RATE; at a rate of 30 this is 60.
		/// </summary>
		private readonly int waitTime = LSDefine.LS_FRAME_RATE * 2;

		public LSPromotionCopyState_Score(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnUpdate()
		{
			if(this.waitForScore.Update())
			{
                waitForScore.Reset(9999999);
				game.GameOver(LSGame.GameOverResult.win);
			}
		}

		protected override void OnStateBegin(object[] parameter)
		{
			// OnUpdate uses this counter, so the state must begin before it updates.
			this.waitForScore = new LSCounter(waitTime);
		}

		protected override void OnStateEnd()
		{
		}
	}
}
