/*
 * Promotion scene's normal sub-state. On begin it asks for the fight control UI if a handler is
 * set and restarts player AI; on end it hides all panels.
 */
using System.Collections.Generic;

namespace BattleLogic
{
	public class LSPromotionScene_Normal : LSState
	{
		public LSPromotionScene_Normal(LSGame game, int stateid, LSState parent)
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

			if(game.GameDelegate.OnReqShowFightContrlUI != null)
			{
				game.GameDelegate.OnReqShowFightContrlUI();
			}

			List<LSEntity> list = game.Main_EntityWorld.EntityCollection.Player;
			for(int i = 0; i < list.Count; i++)
			{
				// Every player's AI pause count is reset. Players whose AI is on get it switched
				// off and on again, and players with AI off stay off.
				list[i].AISystem.ResetAIPauseCount();
				if(list[i].AISystem.GetEnableAI())
				{
					list[i].AISystem.SetEnableAI(false);
					list[i].AISystem.SetEnableAI(true);
				}
			}
		}

		protected override void OnStateEnd()
		{
			base.OnStateEnd();
			game.delegateStatic.OnHideAllPanel();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

		public override void Overwrite(LSState other)
		{
			if(HasOverwrite(this))
				return;
			if(other is LSPromotionScene_Normal otherState)
			{

			}
			base.Overwrite(other);
			Overwrite_Custom(other);
		}
	}
}
