namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 150000, apart from the other message id sets.
    /// </summary>
    public static class LSSceneMsgType
    {
        /// <summary>
        /// A hero has entered (LSKofScene_Ready, LSKofScene_RoundReady): the bare 19 of
        /// LSDelegateStatic.cs:122.
        /// </summary>
        public const int MSG_SCENE_AUDIENCE_ENTER_FINISHED = (int)DgMsgID.HeroEnterFinished;
    }
}
