/*
 * Plays a vehicle entrance or exit. On begin it resets the main state to Normal and creates a
 * vehicle entity at the driver's position. It adds the vehicle to the world, assigns the driver,
 * starts the SceneOut or SceneEnter sequence and blocks input for the local player. When the
 * vehicle's animation event arrives, a flag is set; the next OnUpdate then dispatches
 * msg_ReadyToDie to the entity and, for exits, also broadcasts leave-done. The vehicle lives only
 * while the state is active, because OnStateEnd destroys it.
 */
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    public class LSHeroEntranceState_Vehicle : LSEntityEntranceState
    {
        /// <summary>
        /// Vehicle created in OnStateBegin and destroyed in OnStateEnd; it stays null when there
        /// are no entrance settings.
        /// </summary>
        private LSEntity vehicleEntity;
        private bool isLoadDone = false;
        private EntranceParam m_entranceParam;
        private eVehicleEntranceType m_entranceType;
        /// <summary>
        /// Set by the animation event handler and cleared by the next OnUpdate, so the follow-up
        /// messages go out once, in the update after the event.
        /// </summary>
        private bool m_waitAnimEvent = false;

        public LSHeroEntranceState_Vehicle()
        {
        }
        public LSHeroEntranceState_Vehicle(LSGame game, int stateid, LSState parent)
            : base(game, stateid, parent)
        {

        }

        protected override void OnStateInit()
        {
            base.OnStateInit();
            m_waitAnimEvent = false;
            RegisterMsg(BuffMsg.msg_VehicleAnimationEvent, OnVehicleEntranceDone);
        }

        protected override void OnStateBegin(object[] parameter)
        {
            base.OnStateBegin(parameter);
            // A first parameter that is not an EntranceParam becomes null, and a missing one
            // leaves the field as it was. A missing second parameter likewise leaves
            // m_entranceType unchanged, while a second parameter of another type makes the direct
            // cast throw.
            if (parameter.Length >= 1)
            {
                m_entranceParam = parameter[0] as EntranceParam;
            }

            if (parameter.Length >= 2)
            {
                m_entranceType = (eVehicleEntranceType)parameter[1];
            }

            Parent.Behavior.StateMain.GotoSubState((int)LSEntityMainStateType.Normal);

            if (m_entranceParam != null)
            {
                ObjInfo objInfo = new ObjInfo();
                objInfo.nTemplateID = m_entranceParam.vehicleID;
                objInfo.vecPos = Parent.Transform.Pos;
                // The vehicle is created by logic with NoCreate and added to the world by hand
                // just below. Each world makes its own; the world's next id (the same in both)
                // lets a rollback match the predict world's vehicle to the main world's.
                vehicleEntity = LSEntityFactory.CreateVehicle(Parent.EntityWorld, objInfo, PredictCreateOption.NoCreate);
                vehicleEntity.BuddyID = Parent.EntityWorld.m_GuidMaker.GUID;
                vehicleEntity.bVisual = Parent.bVisual;    //同步人物visual模式
                Parent.EntityWorld.AddEntity(vehicleEntity);
                if (vehicleEntity.VehicleComponent != null)
                {
                    vehicleEntity.VehicleComponent.SetDriver(Parent);

                    if (m_entranceType == eVehicleEntranceType.Leave)
                    {
                        LSVector driverPos = Parent.Transform.Pos;
                        // For an exit, the vehicle is sent out at the height GroundPickManager
                        // computes for the driver's point, not at the driver's own height.
                        driverPos.y = game.GroundPickManager.CalculatePointHeight(ref driverPos);
                        vehicleEntity.VehicleComponent.SceneOut(driverPos);
                    }
                    else
                    {
                        vehicleEntity.VehicleComponent.SceneEnter(Parent.Transform.Pos);
                    }
                }
            }

            if (Parent.IsLocalPlayer)
            {
                game.EnableInputCommand = false;
                game.EntranceInputState = false;
            }
        }

        protected override void OnStateEnd()
        {
            base.OnStateEnd();
            // Destroying the vehicle here ties its life to this state, however the state is left.
            if (vehicleEntity != null)
                vehicleEntity.Destroy();
            vehicleEntity = null;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_waitAnimEvent)
            {
                m_waitAnimEvent = false;
                // This is the same message that LSHeroEntranceState_Leave registers for
                // OnEnAndExOK.
                Parent.ProcessMsg(BuffMsg.msg_ReadyToDie, MsgDispatchDir.DispatchSelf);

                if (m_entranceType == eVehicleEntranceType.Leave)
                {
                    Broadcast(DgMsgID.NOTICE_BATTLE_VEHICLE_LEAVE_DONE, Parent);
                }
            }
        }

        private void OnVehicleEntranceDone()
        {
            m_waitAnimEvent = true;
        }

        public override void Overwrite(LSState other)
        {
            if (LSBase.HasOverwrite(this)) return;
            if (other is LSHeroEntranceState_Vehicle)
            {
                LSHeroEntranceState_Vehicle o = other as LSHeroEntranceState_Vehicle;
                // The vehicle reference is resolved through SnapshotHelper.Overwrite_LSEntity, and
                // the entrance settings are copied into a separate object rather than shared.
                vehicleEntity = SnapshotHelper.Overwrite_LSEntity(vehicleEntity, o.vehicleEntity);
                isLoadDone = o.isLoadDone;
                if (o.m_entranceParam == null) m_entranceParam = null;
                else
                {
                    if (m_entranceParam == null) m_entranceParam = new EntranceParam();
                    m_entranceParam.Overwrite(o.m_entranceParam);
                }
                m_entranceType = o.m_entranceType;
                m_waitAnimEvent = o.m_waitAnimEvent;
            }
            base.Overwrite(other);
            this.Overwrite_Custom(other);
        }

    }
}
