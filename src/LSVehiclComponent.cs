/*
 * Vehicle logic component that carries a driver entity. Init and InitOnGetFromPool load the
 * VehicleTplData template. SetDriver records the driver and the model's "TargetPos" box, and
 * CatchBegin/CatchEnd toggle whether Update pins the driver to that box each frame. SceneEnter and
 * SceneOut place the vehicle and start its Run substate with the template's enter or out
 * animation. TryPlayAnim sends the driver into JumpIn or JumpOut and stores a callback that
 * OnJumpAnimFinish runs once on the JumpAnimFinish message.
 */
using System;
using GameData;
using DeepCopy;
using AbstractVisual;

namespace BattleLogic
{
    [Snapshot]
    public class LSVehiclComponent : LSLogicComponent
    {
        public VehicleTplData mTplData;

        public LSEntity driver { get; private set; }

        public LSVehicleBehavior m_vehicleBehavior;
        private bool m_isCatchDriver;
        /// <summary>
        /// Not captured in snapshots. Overwrite_Custom re-fetches it from this component's own
        /// model instead.
        /// </summary>
        [IgnoreSnapshot]
        private LSBox m_targetPos;
        /// <summary>
        /// Extra offset that TryPlayAnim sets and UpdateFollow adds to the driver's position.
        /// </summary>
        private LSVector mUpHeight;
        public override void Init(LSGame game, object obj)
        {
            base.Init(game, obj);
            m_vehicleBehavior = Parent.Behavior as LSVehicleBehavior;
            RegisterMsg((int)eLSEntityMessage.JumpAnimFinish, OnJumpAnimFinish);
            // With TemplateID 0 the template is not loaded, so members that read mTplData need a
            // template set some other way.
            if (Parent.TemplateID == 0)
                return;
            this.mTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as VehicleTplData;
            // Cleared so that the first follow frame makes the driver visible and rendered again.
            this.hasSetTrue = false;
        }

        public override void InitOnGetFromPool(object param)
        {
            this.mTplData = DataLayer.Instance.entityTempData.GetEntityTempByID(Parent.TemplateID) as VehicleTplData;
            this.hasSetTrue = false;
        }

        public override void ResetOnRecycleByPool()
        {
           
        }

        public void SetDriver(LSEntity driver)
        {
            this.driver = driver;
            if (Parent.Model != null)
            {
                // The box is only looked up when a model exists. UpdateFollow reads
                // m_targetPos._center, so CatchBegin needs a driver set with a model present.
                m_targetPos = Parent.Model.GetAttackBox("TargetPos");
            }
        }

        public void CatchBegin()
        {
            m_isCatchDriver = true;
            if (!string.IsNullOrEmpty(mTplData.driverAnim))
            {
                // The current acting is cleared before the template's driver animation is played.
                driver.BehaviorData.CurActing = null;
                driver.Behavior.PlayAnim(mTplData.driverAnim,1000);
            }

            // The driver's foot halo stays hidden while caught, and CatchEnd turns it back on.
            driver.GetComponent<LSShadowComp>().SetFootHaloActice(false);
        }

        public void CatchEnd()
        {
            if (driver == null)
                return;
            m_isCatchDriver = false;
            driver.Behavior.StateMain.GotoSubState((int)eLSEntityStateType.Stand);
            driver.GetComponent<LSShadowComp>().SetFootHaloActice(true);
        }

        public bool mIsEnter = false;

        public void SceneEnter(LSVector pos)
        {
          
            mIsEnter = true;
            // The template offset is subtracted here. UpdateFollow adds the same offset back when
            // placing the driver.
            Parent.Transform.SetPos(pos - mTplData.vecPosOffset);
            GoRunState(GetSceneEnterAnimName());
        }

        public void SceneOut(LSVector pos)
        {
           
            mIsEnter = false;
            Parent.Transform.SetPos(pos - mTplData.vecPosOffset);
            GoRunState(GetSceneOutAnimName());
        }

        /// <summary>
        /// Releases the driver, notifies it with EnterVehicleDone dispatched toward its parent, and
        /// then destroys the vehicle entity.
        /// </summary>
        public void OnEntranceDone()
        {
            CatchEnd();

            if (driver != null)
            {
                driver.ProcessMsg((int)eLSEntityMessage.EnterVehicleDone, MsgDispatchDir.TO_PARENT);
            }

            Parent.Destroy();
        }


        private void GoRunState(string animName)
        {
            // Does nothing when the parent's behavior is not an LSVehicleBehavior.
            if (m_vehicleBehavior != null)
            {
                VehicleRunParam param = new VehicleRunParam();
                param.animName = animName;
                m_vehicleBehavior.StateMain.GotoSubState((int)eLSVehicleSubStateType.Run, param);
            }
        }

        public void GoLeave()
        {
            m_vehicleBehavior.StateMain.GotoSubState((int)eLSVehicleSubStateType.Leave);
        }

        public bool IsProgramAnim()
        {
            return mTplData.actingParamsSpeed > 0;
        }

        private bool hasSetTrue = false;

        public override void Update()
        {
            base.Update();

            if (driver == null)
                return;

            UpdateFollow();
          
        }

        // 跟随马车移动
        private void UpdateFollow()
        {
            if (!m_isCatchDriver)
                return;
            // Driver position is the box center plus the template offset plus mUpHeight. With an
            // out acting set, mUpHeight cancels the vertical offset: offset (0,2,0) gives 2 + -2 =
            // 0 on y.
            driver.Transform.SetPos(m_targetPos._center + mTplData.vecPosOffset + mUpHeight, true);
            if (!hasSetTrue)
            {
                hasSetTrue = true;
                driver.Visual.SetActive(true);
                driver.SetRender(true);
            }
        }

        private Action mAnimFinishCall;

        public bool TryPlayAnim(LSAniEventType lsAniEventType, Action animFinishCall = null)
        {

            // Computed before any early return, so mUpHeight changes even when the call returns
            // false.
            if (!string.IsNullOrEmpty(mTplData.driverOutActing))
                mUpHeight = new LSVector(0, -mTplData.vecPosOffset.y, 0);
            else
                mUpHeight = LSVector.Zero;

            // Once the vehicle has entered, further JumpIn requests are refused.
            if (mIsEnter && lsAniEventType == LSAniEventType.JumpIn)
            {
                return false;
            }

            // The callback is replaced before the animation name is checked, so a call that then
            // fails on an empty name still overwrites any earlier callback.
            mAnimFinishCall = animFinishCall;
            string animName = null;
            if (lsAniEventType == LSAniEventType.JumpIn)
            {
                if (!string.IsNullOrEmpty(mTplData.driverJumpInActing))
                    animName = mTplData.driverJumpInActing;
            }
            else if (lsAniEventType == LSAniEventType.JumpOut)
            {
                if(!string.IsNullOrEmpty(mTplData.driverOutActing))
                   animName = mTplData.driverOutActing;
            }

            if (string.IsNullOrEmpty(animName))
                return false;

            if (LSAniEventType.JumpOut == lsAniEventType)
            {
                driver.Behavior.GotoSubState(LSEntityStateType.JumpOut, Parent, animName);
            }
            else
            {
                driver.Behavior.GotoSubState(LSEntityStateType.JumpIn, Parent, animName);
            }
            return true;
        }


        public string GetSceneEnterAnimName()
        {
            return mTplData.VehicleEnterToCarryEntityEnterAct;
        }

        public string GetSceneOutAnimName()
        {
            return mTplData.VehicleEnterBeforeCarryEntityLeaveAct;
        }

        public string GetSceneLeaveAnimName()
        {
            // Picks the leave animation by whether the vehicle is entering or leaving the scene.
            return mIsEnter ? mTplData.VehicleLeaveAfterCarryEntityEnterAct : mTplData.VehicleLeaveToCarryEntityLeaveAct;
        }

        public void OnJumpAnimFinish()
        {
            driver.Transform.SetFaceRight(new LSVector(-1, 0, 0));
            if (mAnimFinishCall != null)
            {
                // The driver is forced to Stand if needed, then the stored callback runs once and
                // is cleared.
                if (driver.Behavior.StateMain.GetSubStateID() != (int)eLSEntityStateType.Stand)
                {
                    driver.Behavior.StateMain.GotoSubState((int)eLSEntityStateType.Stand);
                }
                mAnimFinishCall();
                mAnimFinishCall = null;
            }
        }

        public override void Overwrite_Custom(LSComponent other)
        {
            base.Overwrite_Custom(other);
            LSVehiclComponent vehilComp = other as LSVehiclComponent;
            // The box reference is rebuilt from this component's own model rather than copied from
            // the other component.
            if (vehilComp.m_targetPos == null)
                m_targetPos = null;
            else
                m_targetPos = Parent.Model.GetAttackBox("TargetPos");
           
        }

        public override void Overwrite(LSComponent other)
        {
            if (LSBase.HasOverwrite(this))
                return;

            if (other is LSVehiclComponent)
            {
                var p = other as LSVehiclComponent;
                this.mTplData = p.mTplData;

                if (p.m_vehicleBehavior == null)
                    this.m_vehicleBehavior = null;
                else
                {
                    // The behavior is overwritten in place, or created first when this component
                    // has none.
                    if (this.m_vehicleBehavior == null)
                        this.m_vehicleBehavior = new LSVehicleBehavior();
                    this.m_vehicleBehavior.Overwrite(p.m_vehicleBehavior);
                }

                this.driver = SnapshotHelper.Overwrite_LSEntity(this.driver, p.driver);
                this.m_isCatchDriver = p.m_isCatchDriver;
                this.mIsEnter = p.mIsEnter;
                this.mUpHeight = mUpHeight.Overwrite(p.mUpHeight);
                this.hasSetTrue = p.hasSetTrue;
            }
            base.Overwrite(other);
            Overwrite_Custom(other);
        }

        public LSVehiclComponent()
            : base()
        {
        }
    }

}
