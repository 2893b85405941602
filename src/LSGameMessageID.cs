namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 141000, apart from the other message id sets.
    /// </summary>
    public static class LSGameMessageID
    {
        public const int LSGameMessage_HeroEnterFinished = 141000;
        public const int LSGameMessage_SceneChange = 141001;
    }
}
