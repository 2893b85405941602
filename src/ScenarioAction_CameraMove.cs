/*
 * Runs a scenario camera operation chosen by OpType and waits for EVENT_CLOSE_CAMERA_SCENARIO_MODE
 * before reporting the step. Camera bounds are first cleared or reset according to bIsCameraBound.
 * An update counter forces the end after CameraMaxTime ticks, so an event that never arrives does
 * not hold the scenario.
 */
using UnityEngine;
using GFramework;
using GameData;
namespace BattleLogic
{
    class ScenarioAction_CameraMove : ScenarioAction
    {
        /// <summary>
        /// Timeout measured in update ticks: five times LS_FRAME_RATE.
        /// </summary>
        private int CameraMaxTime = 5 * LSDefine.LS_FRAME_RATE;
        private int begainTime = 0;

        public ScenarioAction_CameraMove(LSGame game)
            : base(game)
        {

        }

        protected override void OnStart(ActorUnit actorUnit)
        {
            // Counts update ticks from this start for the timeout.
            begainTime = 0;
            isFinished = false;

            if (actorUnit.bIsCameraBound)
            {
                LSSingleton<CameraManager>.Instance.ClearCameraBoundByScenario();
            }
            else
            {
                LSSingleton<CameraManager>.Instance.ResetCameraBoundByScenario();
            }

            // OpType values without a case add no listener, so such an action ends only through
            // the timeout in OnUpdate.
            switch (actorUnit.OpType)
            {
                case CameraOpType.Follow:
                    //设置镜头跟随
                    SetCameraFollow(actorUnit.nActorType, actorUnit.nActorID, actorUnit.fCameraMoveSpeed);
                    AddListener(DgMsgID.EVENT_CLOSE_CAMERA_SCENARIO_MODE, OnCameraScenarioModeEnd);
                    break;
                case CameraOpType.move:
                    LSSingleton<CameraManager>.Instance.SetScenarioFollowCameraObject(actorUnit.vecCameraFollowPos,actorUnit.fCameraMoveSpeed);
                    AddListener(DgMsgID.EVENT_CLOSE_CAMERA_SCENARIO_MODE, OnCameraScenarioModeEnd);
                    break;

                // Focus applies parameter set nShowSet through SetSceanrioCameraParam without
                // choosing a target.
                case CameraOpType.Focus:
                    LSSingleton<CameraManager>.Instance.SetSceanrioCameraParam(actorUnit.nShowSet);
                    AddListener(DgMsgID.EVENT_CLOSE_CAMERA_SCENARIO_MODE, OnCameraScenarioModeEnd);
                    break;
            }

        }    

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // begainTime rises on each update. At CameraMaxTime the forced end calls
            // OnCameraScenarioModeEnd, unless isSendInputCommand is already set.
            begainTime++;
            //强制延时触发剧情行为的结束，防止客户端卡死在这个剧情上
            if(begainTime >= CameraMaxTime && !isSendInputCommand)
            {
                OnCameraScenarioModeEnd();
            }
        }

        private bool SetCameraFollow(int nActorType, int nObjectID, float fCameraSpeed = 0)
        {
            LSEntity entity = game.Visual_EntityWorld.EntitySeekHelper.GetActorByID(nActorType, nObjectID);
            if (entity != null)
            {
                LSSingleton<CameraManager>.Instance.SetScenarioCameraTarget(entity.Visual.MainObj, fCameraSpeed);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reports the step and unsubscribes. It is reached either from the close event or from the
        /// timeout in OnUpdate.
        /// </summary>
        public void OnCameraScenarioModeEnd()
        {
            InputScenarioCmd();
            RemoveListener(DgMsgID.EVENT_CLOSE_CAMERA_SCENARIO_MODE, OnCameraScenarioModeEnd);
        }

    }
}
