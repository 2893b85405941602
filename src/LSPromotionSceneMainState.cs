namespace BattleLogic
{
	/// <summary>
	/// Root scene state for promotion mode: adds ready and normal sub-states and starts in normal.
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

			base.OnStateInit();
			SetSubState(LSStateName.StatePromotionSceneNormal, null);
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
