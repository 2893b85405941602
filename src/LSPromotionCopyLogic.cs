/*
 * Drives a promotion copy. Activation builds a promotion main copy state and a PvM copy-over
 * condition, plugs both into the message pipe, and subscribes to scene activation so the condition
 * learns each active scene id. Each tick updates the state and then the condition; Deactive only
 * removes the subscription.
 */
using GameData;

namespace BattleLogic
{
	internal class LSPromotionCopyLogic : LSCopyLogic
	{
		private LSState copyState;
		private LSPvmCopyOverCondition copyOverCondition;

		public LSPromotionCopyLogic(LSGame game) : base(game)
		{
		}

		public override void Active(int copyID)
		{
			copyState = new LSPromotionCopyMainState(game, 1, null);
			copyState.Init();
			PlugInMsgPipe(copyState);

			// A promotion copy is a PvM copy: it is won and lost as the PvM copies are.
			copyOverCondition = new LSPvmCopyOverCondition(game, copyID, 1);
			PlugInMsgPipe(copyOverCondition);

			game.GameDelegate.OnSceneActived += OnSceneActived;
		}

		public override void Deactive()
		{
			game.GameDelegate.OnSceneActived -= OnSceneActived;
		}

		public override void UpdateLockstep()
		{
			if(copyState != null)
			{
				copyState.Update();
			}

			if(copyOverCondition != null)
			{
				copyOverCondition.UpdateLockstep();
			}
		}

		public void OnSceneActived(int sceneID, LSScene activeScene)
		{
			copyOverCondition.ActiveScene(sceneID);
		}
	}
}
