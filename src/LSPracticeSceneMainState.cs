/*
 * Root scene state for practice mode. It adds a PvM ready and a normal sub-state from the scene
 * state factory, runs the base init only after both are added, and selects SubStateOfParent0
 * first. Overwrite has no data of its own and, after the HasOverwrite guard, defers to the base
 * and custom overwrite.
 */
namespace BattleLogic
{
	public class LSPracticeSceneMainState : LSState
	{
		public LSPracticeSceneMainState(LSGame game, int stateid, LSState parent)
			: base(game, stateid, parent)
		{
		}

		protected override void OnStateInit()
		{
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_PVM_READY, this));
			AddSubState(LSSceneStateFactory.CreateState(game, LSSceneStateType.SST_NORMAL, this));

			base.OnStateInit();
			SetSubState(LSStateName.SubStateOfParent0, null);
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
			if(other is LSPracticeSceneMainState otherState)
			{

			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
