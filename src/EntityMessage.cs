namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 120000, apart from the other message id sets.
    /// </summary>
    public enum EntityMessage
    {
        EntityCommand_DoLay = 120000,
        EntityCommand_DropOnGround,
        PlayerAdd,
        PlayerRemove,
        MonsterUpdate,
        MonsterAdd,
        MonsterRemove,
        DropedItemAdd,
        DropedItemRemove,
        EntityCommand_KeepSlowDown,
        EntityCommand_BeAttackToBlock,
    }
}
