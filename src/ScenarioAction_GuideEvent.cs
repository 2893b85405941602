/*
 * Reports the step at once, then broadcasts EVENT_TO_GUIDE with nShowID parsed as an integer. A
 * non-numeric ID therefore throws after the report.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_GuideEvent : ScenarioAction
    {
        public ScenarioAction_GuideEvent(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            InputScenarioCmd();
            Broadcast(DgMsgID.EVENT_TO_GUIDE,int.Parse(actorUnit.nShowID));
        }


    }
}
