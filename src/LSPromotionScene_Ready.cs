/*
 * Promotion scene's ready sub-state. On begin it places players through the delegate's
 * player-enter handler and turns input off. A hero-enter-finished message then starts a countdown,
 * and when the countdown runs out the state moves to brother state 15. On end, input comes back
 * and the countdown request is sent with false.
 */
namespace BattleLogic
{
	public class LSPromotionScene_Ready : LSState
	{
		enum ReadyState
		{
			hero_enter = 0,
			countdown,
			finished,
		}

		private ReadyState state = ReadyState.finished;
		/// <summary>
		/// Counted in frames: at a FRAME_RATE of 30, this is 90 updates after counting starts.
		/// </summary>
		private readonly int COUNT_DOWN_TIME = (3 * libLockstep.Config.FRAME_RATE);
		private int elapseTime = 0;

		public LSPromotionScene_Ready(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
			RegisterMsg<long>(LSGameMessageID.LSGameMessage_HeroEnterFinished, OnHeroEnterFinished);
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
			elapseTime = COUNT_DOWN_TIME;
			state = ReadyState.hero_enter;
			if(game.GameDelegate.OnRefreshPlayerEnter != null)
			{
				game.GameDelegate.OnRefreshPlayerEnter();
			}
			
			game.EnableInputCommand = false;
			game.ResetKeyBoardKeyUp();
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			game.EnableInputCommand = true;
			if(game.GameDelegate.OnReqStartFightCountDown != null)
			{
				game.GameDelegate.OnReqStartFightCountDown(false);
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Counts only after heroes have entered; the greater-than-zero test stops at zero, so
			// the brother state is entered once.
			if(state == ReadyState.countdown && elapseTime > 0)
			{
				elapseTime--;
				if(elapseTime == 0)
				{
					GotoBrotherState(15);
				}
			}
		}

		public void OnHeroEnterFinished(long playerGuid)
		{
			// Once counting down, later messages from any player are ignored.
			if(state == ReadyState.countdown)
				return;
			state = ReadyState.countdown;
			if (game.GameDelegate.OnReqStartFightCountDown != null)
			{
				game.GameDelegate.OnReqStartFightCountDown(true);
			}
		}

		
		public override void Overwrite(LSState other)
		{
			if(HasOverwrite(this))
				return;
			if(other is LSPromotionScene_Ready otherState)
			{
				// Copies the phase and remaining frames, so this instance resumes the other's
				// countdown.
				state = otherState.state;
				elapseTime = otherState.elapseTime;
			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
