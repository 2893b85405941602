/*
 * Opens UIInitPlayerCtrl and waits for CHANGE_NAME_END, then reports the step and unsubscribes.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_ShowChangeName : ScenarioAction
    {
        public ScenarioAction_ShowChangeName(LSGame game)
            : base(game)
        {

        }
		
		protected override void OnStart(ActorUnit actorUnit)
		{
			AddListener(DgMsgID.CHANGE_NAME_END, OnChangeNameEnd);
			Broadcast(DgMsgID.UI_OPEN, "UIInitPlayerCtrl");
		}
		
		public void OnChangeNameEnd()
		{
			InputScenarioCmd();
			RemoveListener(DgMsgID.CHANGE_NAME_END, OnChangeNameEnd);
		}

	}
}
