namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 123000, apart from the other message id sets.
    /// </summary>
    public static class FFMsgDefine
    {
        public const int MSG_ID_BOSSENEMYBREAK = 123000;
        public const int MSG_ID_BOSSENEMYBREAKEND = 123001;
        public const int MSG_ID_ENDSHOWINGEND = 123002;
        public const int MSG_ID_COPYOVER_LEAVEEND = 123003;
        public const int MSG_ID_PVM_ENEMY_NEXTROUND = 123004;
        public const int MSG_ID_PVM_ENEMY_ALLDIE = 123005;
        public const int MSG_ID_SLOWCAMERAEND = 123006;
        public const int MSG_ID_SLOWCAMERAEND_GOBREAK = 123007;
        public const int MSG_ID_SCENARIOACTIVE = 123008;
        public const int MSG_ID_PAUSEACTIONCAMERAEND = 123009;
    }
}
