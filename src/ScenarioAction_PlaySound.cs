/*
 * Broadcasts EVENT_PLAY_SOUND with nShowID as the sound key and finishes at once, without waiting
 * for playback.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_PlaySound : ScenarioAction
    {
        public ScenarioAction_PlaySound(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            Broadcast(DgMsgID.EVENT_PLAY_SOUND,actorUnit.nShowID);
            isFinished = true;

        }

    }
}
