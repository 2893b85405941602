namespace BattleLogic
{
    /// <summary>Restriction timers of BehaviorData_Restricted under the behaviour's names (values of RestrictDefine).</summary>
    public enum ERestricted
    {
        /// <summary>立项: stunned.</summary>
        LiXiang = RestrictDefine.Stun,
        /// <summary>硬直: halted.</summary>
        YingZhi = RestrictDefine.Halt,
    }
}
