namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class eBehaviorDataType
    {
        public const int LockPath = (int)EM_BehaviorData.BehaviorData_LockPath;
        public const int Restricted = (int)EM_BehaviorData.BehaviorData_Restricted;
    }
}
