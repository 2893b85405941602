/*
 * Adjusts the scenario camera and finishes in the same call. When nShowSet is 0 it resets the
 * camera parameters and follows the world's own entity; otherwise it applies and records parameter
 * set nShowSet. A non-zero nShowID then retargets the camera onto the actor given by nActorType
 * and nActorID.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_CameraFocus : ScenarioAction
    {
        public ScenarioAction_CameraFocus(LSGame game)
            : base(game)
        {

        }
        protected override void OnStart(ActorUnit actorUnit)
        {
            if(actorUnit.nShowSet == 0)
            {
                //还原镜头参数
                LSSingleton<CameraManager>.Instance.ResetCameraParam();
                ResetCameraFollow();
            }
            else
            {
                
                //设置镜头参数
                LSSingleton<CameraManager>.Instance.SetCameraParam(actorUnit.nShowSet);
                //保存镜头参数
                LSSingleton<CameraManager>.Instance.RecordCameraParam();
            }

            // nShowID must be an integer string, since int.Parse throws otherwise. "0" skips the
            // follow step, leaving only the nShowSet branch.
            if(int.Parse(actorUnit.nShowID) != 0)
            {
                // When bIsCameraBound is set, scenario camera bounds are cleared before the new
                // target is applied.
                if (actorUnit.bIsCameraBound)
                    LSSingleton<CameraManager>.Instance.ClearCameraBoundByScenario();

                //设置镜头跟随
                SetCameraFollow(actorUnit.nActorType, actorUnit.nActorID);
            }
            isFinished = true;
        }
		
		/// <summary>
		/// Used for nShowSet 0: resets the camera bounds and targets the main object of EntitySelf
		/// in the visual world.
		/// </summary>
		private void ResetCameraFollow()
		{	
			LSSingleton<CameraManager>.Instance.ResetCameraBound();
			LSSingleton<CameraManager>.Instance.SetCameraTarget(game.Visual_EntityWorld.EntitySelf.Visual.MainObj);
		} 

        /// <summary>
        /// Returns false and leaves the camera target unchanged when no actor matches. The default
        /// speed 0 is what this file's caller passes.
        /// </summary>
        private bool SetCameraFollow(int nActorType, int nObjectID,float fCameraSpeed = 0)
        {
            LSEntity entity = game.Visual_EntityWorld.EntitySeekHelper.GetActorByID(nActorType,nObjectID);
            if(entity != null)
            {
                LSSingleton<CameraManager>.Instance.SetScenarioCameraTarget(entity.Visual.MainObj, fCameraSpeed);
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
