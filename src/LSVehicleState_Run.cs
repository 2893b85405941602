/*
 * Runs a vehicle's run phase and hands it to the leave phase. OnStateBegin takes an optional
 * VehicleRunParam with the animation name and freezes the camera's Y axis. It then either moves a
 * program-controlled vehicle along a path that ends at its current position or plays the named
 * acting. Catch-begin and catch-release, whether they arrive as messages or as path events, may
 * first play a speak or cry animation whose callback calls GoLeave; isWaitGoLeave then keeps the
 * end of the run acting from calling GoLeave itself. Each update plays the vehicle's run visual.
 */
using System.Collections.Generic;
using GameData;
using BattleLogic;
using UnityEngine;
using AbstractVisual;

namespace BattleLogic
{
    /// <summary>
    /// 只记录引用参数
    /// </summary>
    [DeepCopy.Snapshot]
    public partial class VehicleRunParam : GFramework.ISnapshotData
    {
        /// <summary>
        /// Holds only the animation name; Overwrite copies it from another instance.
        /// </summary>
        public string animName;
        public virtual void Overwrite(VehicleRunParam other)
        {
            if (OverwriteManager.HasOverwrite(this)) return;
            animName = other.animName;
            Overwrite_Custom(other);
        }

    }

    [DeepCopy.Snapshot]
    public class LSVehicleState_Run : LSEntityState
    {
        private VehicleRunParam m_param;
        /// <summary>
        /// True while a speak or cry animation is pending whose callback will call GoLeave.
        /// </summary>
        private bool isWaitGoLeave = false;
        public LSVehicleState_Run()
        {

        }
        public LSVehicleState_Run(LSGame game, int stateid, LSState parent) 
			: base(game, stateid, parent, null)
        {
            RegisterMsg<XplActTemplate.StructActTemplate.FrameData.Event.CatchBegin>((int)DgMsgID.CatchBegain, CatchBegain);
            RegisterMsg((int)DgMsgID.CatchRelease, CatchRelease);

        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            isWaitGoLeave = false;
            if (parameter != null && parameter.Length >= 1)
            {
                // With no parameter, m_param keeps the value from the previous entry.
                m_param = parameter[0] as VehicleRunParam;
            }
            LSSingleton<CameraManager>.Instance.FreezeCameraYAxis(true);
            PlayAnim();
        }
        private void CatchBegain(XplActTemplate.StructActTemplate.FrameData.Event.CatchBegin param)
        {
            if (Parent.VehicleComponent != null)
            {
                if (Parent.VehicleComponent.TryPlayAnim((LSAniEventType.MonsterSpeak), () =>
                {
                    Parent.VehicleComponent.CatchBegin();
                    // Here the catch begins only after the speak animation finishes, and leaving
                    // follows immediately.
                    GoLeave();
                }))
                {
                    isWaitGoLeave = true;
                }
                else
                {
                    // Without the speak animation the catch begins at once, but the vehicle does
                    // not leave here; the next acting end triggers GoLeave.
                    isWaitGoLeave = false;
                    Parent.VehicleComponent.CatchBegin();

                }
            }
        }
        private void CatchRelease()
        {
            if (Parent.VehicleComponent != null)
            {
                // The catch ends before the cry animation is tried, so release never waits on it.
                Parent.VehicleComponent.CatchEnd();
                if (Parent.VehicleComponent.TryPlayAnim((LSAniEventType.MonsterCry), () =>
                {
                    GoLeave();
                }))
                {
                    isWaitGoLeave = true;
                }
                else
                {
                    isWaitGoLeave = false;
                }
            }
        }

        public override void OnAnimationEvent(LSAniEventType type, params object[] obj)
        {
            base.OnAnimationEvent(type, obj);
            switch (type)
            {
                case LSAniEventType.MonsterSpeak:
                    // CatchBegain does not read its parameter, so null is passed.
                    CatchBegain(null);
                    break;
                case LSAniEventType.MonsterCry:
                    CatchRelease();
                    break;
            }
        }
        public void OnAnimationEvent(int index)
        {
            LSAniEventType type = LSAniEventType.MonsterSpeak;
            bool enter = Parent.VehicleComponent.mIsEnter;
            if (enter)
            {
                // Only index 1 while entering maps to MonsterCry; every other index while
                // entering, and every index while leaving, maps to MonsterSpeak.
                if (index == 1) type = LSAniEventType.MonsterCry;
            }
            OnAnimationEvent(type, null);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            LSVehicleVisual visual = Parent.GetComponent<LSVehicleVisual>();
            visual.PlayVechicleRun();

        }

        public override void OnActingNormalEnd(string ActingName)
        {
            base.OnActingNormalEnd(ActingName);
            // A pending speak or cry callback owns the call to GoLeave.
            if (isWaitGoLeave) return;
            GoLeave();
        }

        private void PlayAnim()
        {
            if (m_param != null)
            {
                PlayAnim(m_param.animName);
            }
        }
        private void PlayAnim(string animName)
        {
            LSVehiclComponent vehicleComponent = Parent.VehicleComponent;
            if (vehicleComponent.IsProgramAnim())
            {
                List<LSVector> actingParamsPos = vehicleComponent.mTplData.actingParamsPos; //进入出去的相对位置
                bool enter = vehicleComponent.mIsEnter;
                LSFrameAnimation pathAnim = Parent.GetComponent<LSFrameAnimation>();
                LSVector runEnd = Parent.Transform.Pos;
                LSVector runStart = runEnd;
                // Offsets come from index 0 when entering and 2 when leaving, and only x and y are
                // applied: from (0,0,0) with offset (-5,0,3) the vehicle runs from (-5,0,0) back
                // to (0,0,0).
                int index = enter ? 0 : 2;
                runStart.x += actingParamsPos[index].x;
                runStart.y += actingParamsPos[index].y;
                ControllerParams controllerParams = new ControllerParams()
                {
                    distanceSpeed = vehicleComponent.mTplData.actingParamsSpeed       //匀速移动速度
                };

                pathAnim.SetPath(new List<LSVector>() { runStart, runEnd },controllerParams);
                // While entering, no event positions are given; while leaving, the event is placed
                // at the current position, the end of the path.
                List<LSVector> pos = Parent.VehicleComponent.mIsEnter? null : new List<LSVector>() { Parent.Transform.Pos };
                pathAnim.SetEvent((eventIndex) =>
                {
                    OnAnimationEvent(eventIndex);
                }, pos);
                pathAnim.Run();
            }
            else
            {
				Parent.Behavior.PlayActiveActing(animName, false, 0);
			}
        }
        private void GoLeave()
        {
            Parent.VehicleComponent.GoLeave();
        }
        
        public override void Overwrite(LSState other)
        {
            if (HasOverwrite(this)) return;
            if (other is LSVehicleState_Run)
            {
                LSVehicleState_Run source = (other as LSVehicleState_Run);
            // m_param is overwritten into this instance's own VehicleRunParam, created when
            // missing; a null source clears it.
            if(source.m_param==null){m_param=null;}
            else{if (m_param == null) m_param = new VehicleRunParam();m_param.Overwrite(source.m_param);}
            isWaitGoLeave = source.isWaitGoLeave;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }
        
    }
}
