/*
 * Switches the camera scenario mode in one step and finishes immediately. nShowSet 0 sends true
 * with no name; any other value sends false with nShowID as the string argument.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_CameraAnim : ScenarioAction
    {
        public ScenarioAction_CameraAnim(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            if(actorUnit.nShowSet == 0)
            {
                Broadcast<bool, string>(DgMsgID.EVENT_SWITCH_CAMERA_SCENARIO_MODE, true, null);
            }
            else
            {
				Broadcast<bool, string>(DgMsgID.EVENT_SWITCH_CAMERA_SCENARIO_MODE, false,actorUnit.nShowID);
            }
            isFinished = true;
        }

    }
}
