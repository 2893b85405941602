namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 108000, apart from the other message id sets.
    /// </summary>
    public static class DgGfMsgID
    {
        public const int MSG_SCENE_ItemUpdate = 108000;
    }
}
