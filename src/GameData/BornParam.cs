using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// A configured step of how an entity enters or leaves the scene (stage placements, doors,
    /// named positions). Entities run it as an EntranceParam.
    /// </summary>
    public class BornParam
    {
        /// <summary>An effect played when the entity leaves: id, delay (ms) and offset.</summary>
        public class LeaveEffectParam
        {
            public string effectId;
            public int delayTime;
            public LVector3 effectPos;
        }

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
        public LeaveEffectParam leaveEffectParam;
        /// <summary>Start positions by seat index.</summary>
        public List<LSVector> listStartPos = new List<LSVector>();
        /// <summary>End positions by seat index.</summary>
        public List<LSVector> listEndPos = new List<LSVector>();
        /// <summary>Where the entity walks or moves to (Zero: nowhere).</summary>
        public LSVector VecEndPos;

        /// <summary>Copies other's values; the position lists are copied, the rest is read only.</summary>
        public virtual void Overwrite(BornParam other)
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
            VecEndPos = other.VecEndPos;
        }
    }
}
