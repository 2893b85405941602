namespace BattleLogic
{
    /// <summary>Behaviour data slots (see EM_BehaviorData) as ints for GetBehaviorData.</summary>
    public static class BehaviorDataId
    {
        public const int Catch = (int)EM_BehaviorData.BehaviorData_Catch;
        public const int Restricted = (int)EM_BehaviorData.BehaviorData_Restricted;
        public const int Visual = (int)EM_BehaviorData.BehaviorData_Visual;
    }
}
