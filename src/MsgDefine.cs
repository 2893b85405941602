namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 158000, apart from the other message id sets.
    /// </summary>
    public static class MsgDefine
    {
        /// <summary>
        /// A fallen hero gave up its revive, so the mythic team copy checks whether all are dead and gave
        /// up: LSTeamReviveComp.cs:404 sends it as MsgID.TeamReviveGiveUp.
        /// </summary>
        public const int TeamReborn = MsgID.TeamReviveGiveUp;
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
        /// <summary>
        /// A hero died (hero, killer), registered by LSMobaCopyOverCondition: LSPlayerBehavior.cs:153 sends
        /// it as DgMsgID.LSHeroDead.
        /// </summary>
        public const int GameOverCheckPlayerDead = (int)DgMsgID.LSHeroDead;
        /// <summary>
        /// A monster died (monster, killer, DeadType), registered by LSMobaCopyOverCondition: the bare 165.
        /// </summary>
        public const int GameOverMonsterDead = (int)DgMsgID.LSMonsterDead;
    }
}
