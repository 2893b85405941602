namespace BattleLogic
{
    /// <summary>Speed factor key (see AnimSpeedModifyType) of the slow-down when a steady shield breaks.</summary>
    public enum eAnimSpeedModifyReasons
    {
        /// <summary>背击: the shield broke.</summary>
        BeiJi = 13,
    }
}
