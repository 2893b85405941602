using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// One step of how an entity enters or leaves the scene, as the entity runs it: a copy of a
    /// configured BornParam (the action, where it starts and ends, the delay before it, and the
    /// skill, speed or acts the action uses).
    /// </summary>
    public class EntranceParam
    {
        public BornType typeBorn;
        public BornAction actBorn;
        public LeaveAction actLeave;
        /// <summary>Frames to wait before the step.</summary>
        public int delayTime;
        public int jumpSpeed;
        public int skillID;
        public int vehicleID;
        public int nProvokeTimes;
        public string strSleepAct;
        public string strWakeUpAct;
        public BornParam.LeaveEffectParam leaveEffectParam;
        /// <summary>Start positions by seat index.</summary>
        public List<LSVector> listStartPos = new List<LSVector>();
        /// <summary>End positions by seat index.</summary>
        public List<LSVector> listEndPos = new List<LSVector>();
        /// <summary>End position of a leave move, relative to the entity.</summary>
        public LSVector vecEndPos;

        public EntranceParam()
        {
        }

        /// <summary>A runtime copy of a configured step; a null src gives the defaults.</summary>
        public EntranceParam(BornParam src)
        {
            if (src == null)
                return;
            typeBorn = src.typeBorn;
            actBorn = src.actBorn;
            actLeave = src.actLeave;
            delayTime = src.delayTime;
            jumpSpeed = src.jumpSpeed;
            skillID = src.skillID;
            vehicleID = src.vehicleID;
            nProvokeTimes = src.nProvokeTimes;
            strSleepAct = src.strSleepAct;
            strWakeUpAct = src.strWakeUpAct;
            leaveEffectParam = src.leaveEffectParam;
            if (src.listStartPos != null) listStartPos = new List<LSVector>(src.listStartPos);
            if (src.listEndPos != null) listEndPos = new List<LSVector>(src.listEndPos);
            vecEndPos = src.VecEndPos;
        }

        /// <summary>The start position of a seat; the first one when the seat has none.</summary>
        public LSVector GetStartPos(int index = 0)
        {
            return PickPos(listStartPos, index, LSVector.Zero);
        }

        /// <summary>The end position of a seat; vecEndPos when there are none.</summary>
        public LSVector GetEndPos(int index = 0)
        {
            return PickPos(listEndPos, index, vecEndPos);
        }

        private static LSVector PickPos(List<LSVector> list, int index, LSVector fallback)
        {
            if (list == null || list.Count == 0)
                return fallback;
            if (index < 0 || index >= list.Count)
                return list[0];
            return list[index];
        }

        public void Overwrite(EntranceParam other)
        {
            typeBorn = other.typeBorn;
            actBorn = other.actBorn;
            actLeave = other.actLeave;
            delayTime = other.delayTime;
            jumpSpeed = other.jumpSpeed;
            skillID = other.skillID;
            vehicleID = other.vehicleID;
            nProvokeTimes = other.nProvokeTimes;
            strSleepAct = other.strSleepAct;
            strWakeUpAct = other.strWakeUpAct;
            leaveEffectParam = other.leaveEffectParam;
            listStartPos = other.listStartPos == null ? null : new List<LSVector>(other.listStartPos);
            listEndPos = other.listEndPos == null ? null : new List<LSVector>(other.listEndPos);
            vecEndPos = other.vecEndPos;
        }
    }
}
