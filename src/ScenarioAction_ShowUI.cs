/*
 * Shows the UI named by nShowID with strShowUIParam, then hides it and finishes after a fixed
 * count of update ticks.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_ShowUI : ScenarioAction
    {
        /// <summary>
        /// Five times LS_FRAME_RATE update ticks.
        /// </summary>
        private int showUiTime = 5 * LSDefine.LS_FRAME_RATE;
        private int begainTime = 0;

        public ScenarioAction_ShowUI(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = false;
            begainTime = 0;
            Broadcast<string, object>(DgMsgID.UI_SHOW, actorUnit.nShowID, actorUnit.strShowUIParam);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (isFinished)
                return;
            begainTime++;
            // begainTime counts from the 0 set in OnStart, so the UI hides on update number
            // showUiTime.
            if (begainTime >= showUiTime)
            {
                Broadcast(DgMsgID.UI_HIDE, actorUnit.nShowID);
                isFinished = true;
            }
        }

    }
}
