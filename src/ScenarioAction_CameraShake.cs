/*
 * Passes the actor unit's cameraShakeParam to CameraManager.ShakeCamera and finishes at once. A
 * null parameter returns without shaking and without setting isFinished.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_CameraShake : ScenarioAction
    {
        public ScenarioAction_CameraShake(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            if (actorUnit.cameraShakeParam == null)
                return;
            LSSingleton<CameraManager>.Instance.ShakeCamera(actorUnit.cameraShakeParam);
            isFinished = true;
        }

    }
}
