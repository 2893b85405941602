/*
 * Promotion copy's normal sub-state; every override only forwards to LSCopyState, so it behaves as
 * its base.
 */
namespace BattleLogic
{
	public class LSPromotionCopyState_Normal : LSCopyState
	{
		public LSPromotionCopyState_Normal(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{

		}

		protected override void OnStateInit()
		{
			base.OnStateInit();
		}

		protected override void OnStateBegin(object[] parameter)
		{
			base.OnStateBegin(parameter);
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}
	}
}
