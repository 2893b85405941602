/*
 * Only sets isFinished on start, so the step completes without any other effect.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_PauseGame : ScenarioAction
    {
        public ScenarioAction_PauseGame(LSGame game)
            : base(game)
        {

        }

    
        protected override void OnStart(ActorUnit actorUnit)
        {
            isFinished = true;

        }

    }
}
