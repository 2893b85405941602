using BattleLogic;

namespace GameData
{
    /// <summary>
    /// A hero's explode (爆气) state: how long it lasts, the buff it adds, and the speed, attack
    /// and slow-down ratios while it lasts.
    /// </summary>
    public class CExplodeData
    {
        public FrameCast keepTime = new FrameCast();
        public int buffID;
        public int nWalkSpeedRation;
        public int nJumpSpeedRation;
        public int commonAckAddRation;
        public int skillAckAddRation;
        public int nSlowDownTimeRatio;
        public int nSlowDownTime_TargetRatio;

        public void Overwrite(CExplodeData other)
        {
            keepTime = other.keepTime;
            buffID = other.buffID;
            nWalkSpeedRation = other.nWalkSpeedRation;
            nJumpSpeedRation = other.nJumpSpeedRation;
            commonAckAddRation = other.commonAckAddRation;
            skillAckAddRation = other.skillAckAddRation;
            nSlowDownTimeRatio = other.nSlowDownTimeRatio;
            nSlowDownTime_TargetRatio = other.nSlowDownTime_TargetRatio;
        }
    }
}
