namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 158000, apart from the other message id sets.
    /// </summary>
    public static class MsgDefine
    {
        public const int TeamReborn = 158000;
        public const int TurnOverReceiveFire = 158001;
        /// <summary>
        /// The fight clock ran out, registered by LSMobaCopyOverCondition: the bare 219 of
        /// LSMatchFightTimer.
        /// </summary>
        public const int GameOverMobaTimeOver = (int)DgMsgID.TimeOver;
        /// <summary>
        /// A pit died (pit, killer), registered by LSMobaCopyOverCondition: the bare 167.
        /// </summary>
        public const int GameOverMobaPitKill = (int)DgMsgID.LSPitDead;
        public const int GameOverCheckPlayerDead = 158004;
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSMobaCopyOverCondition: the bare 165.
        /// </summary>
        public const int GameOverMonsterDead = (int)DgMsgID.LSMonsterDead;
    }
}
