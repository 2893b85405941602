/*
 * Closes the scenario dialog UI and finishes at once. For the TAB dialog type it broadcasts
 * DIALOG_END; otherwise it hides UIScenarioDialogCtrl.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_HideSceneUI : ScenarioAction
    {
        public ScenarioAction_HideSceneUI(LSGame game)
            : base(game)
        {
            
        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            if (actorUnit.nShowType == (int)ShowType.eLogic_Classics_TAB_Dialog)
            {
                Broadcast(DgMsgID.DIALOG_END);
            }
            else
            {
                this.Broadcast(DgMsgID.UI_HIDE, "UIScenarioDialogCtrl");
            }
            isFinished = true;

        }

    }
}
