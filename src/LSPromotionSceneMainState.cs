namespace BattleLogic
{
	/// <summary>
	/// Root scene state for promotion mode: adds ready and normal sub-states and starts in ready,
	/// which brings the heroes in and, counted down, goes to its brother state 15: the promotion's
	/// normal state is registered under that id too.
	/// </summary>
	public class LSPromotionSceneMainState : LSState
	{
		public LSPromotionSceneMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PROMOTION_READY, this));
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PROMOTION_NORMAL, this));
			AddSubState(new LSPromotionScene_Normal(game, (int)LSSceneStateType.SST_PVP_NORMAL, this));

			base.OnStateInit();
			SetSubState((int)LSSceneStateType.SST_PROMOTION_READY, null);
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

		public override void Overwrite(LSState other)
		{
			if(HasOverwrite(this))
				return;
			if(other is LSPromotionSceneMainState otherState)
			{

			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
