/*
 * Drives a vehicle's departure. On entry, a program-controlled vehicle moves along a two-point
 * path at the template's constant speed; otherwise the vehicle plays its scene leave animation.
 * Either way the camera's Y axis, frozen by the run state, is released. The path's event and any
 * animation end both call GoIdle, which tells the vehicle component the entrance is done. Catch
 * messages that arrive during this state start or end the catch on the vehicle component.
 */
using System.Collections.Generic;
using GameData;
using UnityEngine;
using GFramework;
using Debug = UnityEngine.Debug;

namespace BattleLogic
{
    [DeepCopy.Snapshot]
	public class LSVehicleState_Leave : LSEntityState
	{
		public LSVehicleState_Leave()
		{

		}
		public LSVehicleState_Leave(LSGame game, int stateid, LSState parent) 
			: base(game, stateid, parent, null)
		{
			RegisterMsg<XplActTemplate.StructActTemplate.FrameData.Event.CatchBegin>((int)DgMsgID.CatchBegain, CatchBegain);
			RegisterMsg((int)DgMsgID.CatchRelease, OnCatchRelease);
		}

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            var vehicleComponent = Parent.VehicleComponent;

            LSVector enterPos = Parent.Transform.Pos;
            LSEntity master = vehicleComponent.driver;

            //是否程序控制动作
            if (Parent.VehicleComponent.IsProgramAnim())
            {
                // Offsets are read at index 1 when entering and 3 when leaving, so the list needs
                // at least four entries.
                List<LSVector> actingParamsPos = vehicleComponent.mTplData.actingParamsPos; //进入出去的相对位置
                LSFrameAnimation pathAnim = Parent.GetComponent<LSFrameAnimation>();
                LSVector runEnd = Parent.Transform.Pos;
                LSVector runStart = runEnd;
                int index = Parent.VehicleComponent.mIsEnter ? 1 : 3;
                // Unlike the run state, z is offset too: from position (0,0,0) with offset (5,0,2)
                // the path runs from (0,0,0) to (5,0,2).
                runStart.x += actingParamsPos[index].x;
                runStart.y += actingParamsPos[index].y;
                runStart.z += actingParamsPos[index].z;
                ControllerParams controllerParams = new ControllerParams()
                {
                    distanceSpeed = vehicleComponent.mTplData.actingParamsSpeed       //匀速移动速度
                };
                pathAnim.SetPath(new List<LSVector>() { runEnd, runStart },controllerParams);
                pathAnim.SetEvent((eventIndex) =>
                {
                    OnAnimationEvent(eventIndex);
                }, new List<LSVector>() {runStart});
                pathAnim.Run();
                AbstractVisual.LSVehicleVisual visual = Parent.GetComponent<AbstractVisual.LSVehicleVisual>();
                visual.SetLeaveRotation(runEnd, runStart);

            }
            else
            {
                //animation
				Parent.Behavior.PlayActiveActing(Parent.VehicleComponent.GetSceneLeaveAnimName(), false, 0);
			}
            LSSingleton<CameraManager>.Instance.FreezeCameraYAxis(false);
        }

        private void CatchBegain(XplActTemplate.StructActTemplate.FrameData.Event.CatchBegin param)
        {
            if (Parent.VehicleComponent != null)
            {
                // If the speak animation can play, CatchBegin waits for its callback; otherwise it
                // runs at once.
                if (Parent.VehicleComponent.TryPlayAnim((LSAniEventType.MonsterSpeak), () =>
                {
                    Parent.VehicleComponent.CatchBegin();
                }))
                {
                }
                else
                {
                    Parent.VehicleComponent.CatchBegin();
                }
            }
        }

        public void OnCatchRelease()
        {
            if (Parent.VehicleComponent != null)
            {
                Parent.VehicleComponent.CatchEnd();
            }
        }
        /// <summary>
        /// The event index is ignored; any path event completes the leave.
        /// </summary>
        private void OnAnimationEvent(int index)
        {
            GoIdle();
        }
        public override void OnAnimateEnd(string strName)
        {
            base.OnAnimateEnd(strName);
            GoIdle();
        }

        void GoIdle()
        {
            if (Parent.VehicleComponent != null)
            {
                Parent.VehicleComponent.OnEntranceDone();
            }
        }
        
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSVehicleState_Leave)
            {
                LSVehicleState_Leave source = (other as LSVehicleState_Leave);
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
	}
}
