namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 150000, apart from the other message id sets.
    /// </summary>
    public static class LSSceneMsgType
    {
        public const int MSG_SCENE_AUDIENCE_ENTER_FINISHED = 150000;
    }
}
