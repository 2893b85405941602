namespace BattleLogic
{
    /// <summary>
    /// Commands that are sent once for an event (drops, scenario performance); the same numbering as
    /// CommandType, so DropItemStart is CommandType.CopyItemSpawn and DropItem is CopyItemPick.
    /// </summary>
    public enum OneTimeCommandType : uint
    {
        DropItemStart = 14,
        DropItem = 15,
        PvpDropItem = 28,
        ScenaePerformOk = 29,
        ScenaePerformSkip = 30,
    }
}
