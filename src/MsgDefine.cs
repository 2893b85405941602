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
        public const int GameOverMobaTimeOver = 158002;
        public const int GameOverMobaPitKill = 158003;
        public const int GameOverCheckPlayerDead = 158004;
        public const int GameOverMonsterDead = 158005;
    }
}
