/*
 * Waits for the subtitle end event whose ID matches nShowID, then reports the step. An empty
 * nShowID logs an error and returns without listening.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_Title : ScenarioAction
    {
        private string titleInfo = "";

        public ScenarioAction_Title(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            titleInfo = actorUnit.nShowID;
            if (titleInfo == "")
            {
                LSLog.LogError("无效的字幕ID" + titleInfo);
                return;
            }
            AddListener<int>(DgMsgID.EVENT_COPY_DTITLE_END, OnTitleEnd);
  
        }

        public void OnTitleEnd(int titleID)
        {
            // The IDs are compared as text: "12" matches ID 12, but "012" never matches.
            if (titleInfo == titleID.ToString())
            {
                RemoveListener<int>(DgMsgID.EVENT_COPY_DTITLE_END, OnTitleEnd);
                InputScenarioCmd();
            }
        }
    }
}
