using GameData;

namespace BattleLogic
{
	/// <summary>
	/// Copy logic for promotion mode, which only drives the copy main state.
	/// </summary>
	internal class LSPromotionCopyLogic : LSCopyLogic
	{
		private LSState copyState;

		public LSPromotionCopyLogic(LSGame game) : base(game)
		{
		}

		public override void Active(int copyID)
		{
			// Unlike practice mode, base.Active is not called here.
			copyState = new LSPromotionCopyMainState(game, 1, null);
			copyState.Init();
			PlugInMsgPipe(copyState);
		}

		public override void Deactive()
		{
		}

		public override void UpdateLockstep()
		{
			if(copyState != null)
			{
				copyState.Update();
			}
		}

		public void OnSceneActived(int sceneID, LSScene activeScene)
		{

		}
	}
}
