using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// The template of a vehicle: where the driver sits, the actings of getting in and out, and their offsets and speed.
    /// </summary>
    public class VehicleTplData : EntityTplData
    {
        public List<LSVector> actingParamsPos;
        public int actingParamsSpeed;
        public string driverAnim;
        public string driverJumpInActing;
        public string driverOutActing;
        public LSVector vecPosOffset;
        public string VehicleEnterBeforeCarryEntityLeaveAct;
        public string VehicleEnterToCarryEntityEnterAct;
        public string VehicleLeaveAfterCarryEntityEnterAct;
        public string VehicleLeaveToCarryEntityLeaveAct;
    }
}
