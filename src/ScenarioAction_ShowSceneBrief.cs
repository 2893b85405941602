/*
 * Shows either a brief dialog or a chapter introduction, chosen by how many ';'-separated parts
 * nShowID has. It reports the step when EVENT_COPY_BRIEF_END arrives. After the dialog form ends,
 * it also subscribes QuitGame to the host's OnScenarioActive, so a later inactive signal can quit
 * through the reward UI callback.
 */
using System;
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_ShowSceneBrief : ScenarioAction
    {
        /// <summary>
        /// True for the dialog form (fewer than three parts); QuitGame checks it.
        /// </summary>
        private bool isEndShow = false;

        public ScenarioAction_ShowSceneBrief(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;

            //序章之前的介绍
            string[] param = actorUnit.nShowID.Split(';');
            // Example: "Hero;2" has two parts and takes the dialog form. "a;b;c" takes the chapter
            // form and passes all parts to UIScenarioCapterCtrl. An empty nShowID still splits
            // into one empty part.
            if (param.Length < 3)
            {
                isEndShow = true;
            }
            else
            {
                isEndShow = false;
            }

            if (isEndShow)
            {
                // In the dialog form the dialog ID comes from nShowSet, not from nShowID.
                int dialogID = actorUnit.nShowSet;
                ScenarioDialog dialogdata = DataLayer.Instance.scenarioData.GetScenarioDialog(dialogID);

                if (dialogdata == null)
                {
                    isFinished = true;
                    LSLog.LogError("无效的剧情对话ID" + dialogID);
                    return;
                }

                //昵称+ID
                string nameID = "";

                int nActorType = 1;
                // Only exactly two parts reach here, giving name "Hero" and actor type 2 for
                // "Hero;2". A single part keeps the empty name and type 1.
                if (param.Length >= 2)
                {
                    nameID = param[0];
                    nActorType = int.Parse(param[1]);
                }

                AddListener(DgMsgID.EVENT_COPY_BRIEF_END, OnCopyBriefEnd);
                Broadcast<string, object>(DgMsgID.UI_SHOW, "UIClassicsDialogCtrl", new object[] { dialogdata, 0, nameID, nActorType });

            }
            else
            {
                //序章之后章节关卡的介绍
                Broadcast<string, object>(DgMsgID.UI_SHOW, "UIScenarioCapterCtrl", param);
                AddListener(DgMsgID.EVENT_COPY_BRIEF_END, OnChapterEnd);
            }
        }

        private void OnCopyBriefEnd()
        {
            InputScenarioCmd();
            RemoveListener(DgMsgID.EVENT_COPY_BRIEF_END, OnCopyBriefEnd);
			game.GameDelegate.OnScenarioActive += QuitGame;
        }

        private void OnChapterEnd()
        {
            InputScenarioCmd();
            RemoveListener(DgMsgID.EVENT_COPY_BRIEF_END, OnChapterEnd);
        }

		/// <summary>
		/// Does nothing while the scenario is active. Once it becomes inactive after the dialog
		/// form, this calls OnBtnRewardUIQuitGame if it is set.
		/// </summary>
		private void QuitGame(bool isactive)
		{
			if(!isactive && isEndShow)
			{
		    	if (game.GameDelegate.OnBtnRewardUIQuitGame != null)
				{
					game.GameDelegate.OnBtnRewardUIQuitGame();
				}
			}
		}
        

    }
}
