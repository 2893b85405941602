namespace BattleLogic
{
    /// <summary>
    /// Names for the behaviour-data slots of LSBehaviorComponentData, as used by the acting events
    /// of GameData.
    /// </summary>
    public static class IBehaviorData
    {
        /// <summary>Slot indices for GetBehaviorData.</summary>
        public static class EBehaviorDataType
        {
            public const int Restricted = (int)EM_BehaviorData.BehaviorData_Restricted;
        }
    }
}
