/*
 * Shows a classic dialog panel configured from nShowID. It ends on whichever comes first: the
 * panel's end event, or a countdown in update ticks. nShowID has the form
 * "dialogID;seconds;speed", with the last two parts optional.
 */
using System;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_ClassicsDialog : ScenarioAction
    {
        private int dialogID = 0;
        private int showUiTime = 0;

        public ScenarioAction_ClassicsDialog(LSGame game)
			: base(game)
		{

		}

		protected override void OnStart(ActorUnit actorUnit)
		{
			AddListener(DgMsgID.EVENT_CLASSICS_DIALOG_END, OnClassicsDialogEnd);
			isFinished = false;
			// Example: "301;3;12.5" gives dialog 301, 3 seconds (3 * LS_FRAME_RATE ticks) and
			// speed 12.5. "301" alone uses 5 seconds and speed 10.
			string[] param = actorUnit.nShowID.Split(';');
			string _dialogID = param[0];
            string nameID = "";
			int showUiSecond = 5;
            float changeSpeed = 10;
			if (param.Length >= 2)
			{
				showUiSecond = int.Parse(param[1]);
			}
			showUiTime = showUiSecond * LSDefine.LS_FRAME_RATE;

            if (param.Length >= 3)
            {
                changeSpeed = float.Parse(param[2]);
            }

			dialogID = int.Parse(_dialogID);

            ScenarioDialog dialogdata = DataLayer.Instance.scenarioData.GetScenarioDialog(dialogID);

            // With no dialog data nothing is shown. The listener and countdown are already set,
            // though, so the action still ends when the countdown reaches zero.
            if (dialogdata == null)
            {
                LSLog.LogError("无效的剧情对话ID" + dialogID);
                return;
            }
            // nameID is always empty here. The payload order is dialog data, nShowSet, name, actor
            // type, seconds, speed.
            Broadcast<string, object>(DgMsgID.UI_SHOW, "UIClassicsDialogCtrl", new object[] { dialogdata, actorUnit.nShowSet, nameID,actorUnit.nActorType ,showUiSecond, changeSpeed });
        }
			

			protected override void OnUpdate()
			{
				base.OnUpdate();
				if (isFinished)
					return;
				showUiTime--;
				if (showUiTime == 0)
				{
					OnClassicsDialogEnd();

				}
			}

		/// <summary>
		/// Hides the panel, reports the step and removes the end-event listener.
		/// </summary>
		public void OnClassicsDialogEnd()
		{
			Broadcast(DgMsgID.UI_HIDE, "UIClassicsDialogCtrl");
			InputScenarioCmd();
			RemoveListener(DgMsgID.EVENT_CLASSICS_DIALOG_END, OnClassicsDialogEnd);
		}
    }
}
