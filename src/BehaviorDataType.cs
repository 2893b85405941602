/*
 * Most slots appear here under two names, the full EM_BehaviorData name and a short one, and both
 * give the same number.
 */
namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class BehaviorDataType
    {
        public const int BehaviorData_Catch = (int)EM_BehaviorData.BehaviorData_Catch;
        public const int BehaviorData_HurtDisappear = (int)EM_BehaviorData.BehaviorData_HurtDisappear;
        /// <summary>
        /// Carries the SlowDown slot's number, so it reaches the same data as BehaviorData_SlowDown
        /// and SlowDown below.
        /// </summary>
        public const int BehaviorData_LimitMoveSpeed = (int)EM_BehaviorData.BehaviorData_SlowDown;
        public const int BehaviorData_Restricted = (int)EM_BehaviorData.BehaviorData_Restricted;
        public const int BehaviorData_Visual = (int)EM_BehaviorData.BehaviorData_Visual;
        public const int Catch = (int)EM_BehaviorData.BehaviorData_Catch;
        public const int HurtDisappear = (int)EM_BehaviorData.BehaviorData_HurtDisappear;
        public const int SlowDown = (int)EM_BehaviorData.BehaviorData_SlowDown;
    }
}
