namespace BattleLogic
{
    /// <summary>
    /// Drop commands raised by the logic itself; the same values as OneTimeCommandType.DropItemStart
    /// and DropItem.
    /// </summary>
    public enum eCmdType : byte
    {
        ServerFrameAlertDropParam = 14,
        ServerFrameAlertDropItem = 15,
    }
}
