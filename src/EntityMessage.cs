namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, sent through the messengers and, as numbers, on the message pipes.
    /// Numbers from 120000, apart from the other message id sets; the entity commands that other
    /// states register under MsgType carry MsgType's numbers, so both reach the same handlers.
    /// </summary>
    public enum EntityMessage
    {
        EntityCommand_DoLay = 120000,
        EntityCommand_DropOnGround = MsgType.DropOnGround,
        PlayerAdd = 120002,
        PlayerRemove,
        MonsterUpdate,
        MonsterAdd,
        MonsterRemove,
        DropedItemAdd,
        DropedItemRemove,
        EntityCommand_KeepSlowDown = MsgType.KEEP_SLOW_ANIMATION,
        EntityCommand_BeAttackToBlock = MsgType.BEATTACK_TO_BLOCK,
    }
}
