/*
 * Starts a scenario dialog for the integer ID in nShowID and reports the step when it ends. Only
 * the classic TAB type opens a narration dialog here, with DialogCallBack as its completion
 * callback. For every type, the EVENT_SCENARIO_DIALOG_END listener also reports the step and
 * unsubscribes.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_Dialog : ScenarioAction
    {
        public ScenarioAction_Dialog(LSGame game)
            : base(game)
        {

        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            int id = int.Parse(actorUnit.nShowID);
            AddListener<int>(DgMsgID.EVENT_SCENARIO_DIALOG_END, OnDialogEnd);
			if (actorUnit.nShowType == (int)ShowType.eLogic_Classics_TAB_Dialog)
			{
				OpenDialogue(id);
				isFinished = false;
			}
		}
		private void OpenDialogue(int dialogId)
		{
			PlotDialogParam param = new PlotDialogParam();
			param.nDialogID = dialogId;
			param.endCallBack = DialogCallBack;
			//开始处理表现层的逻辑
            this.Broadcast(DgMsgID.OPEN_NARRATION_DIALOG, param);
		}
		private void DialogCallBack(PlotDialogParam param)
		{
			InputScenarioCmd();
		}

        private void OnDialogEnd(int DialogID)
        {
            RemoveListener<int>(DgMsgID.EVENT_SCENARIO_DIALOG_END, OnDialogEnd);
            InputScenarioCmd();
        }

    }
}
