/*
 * Exposes four EM_BehaviorData slots as int constants, so callers that take an int slot index can
 * pass them without casting.
 */
namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class LSBehaviorDataType
    {
        public const int Catch = (int)EM_BehaviorData.BehaviorData_Catch;
        public const int LSBehaviorData_HurtDisappear = (int)EM_BehaviorData.BehaviorData_HurtDisappear;
        public const int LSBehaviorData_SlowDown = (int)EM_BehaviorData.BehaviorData_SlowDown;
        public const int LSBehaviorData_Visual = (int)EM_BehaviorData.BehaviorData_Visual;
    }
}
