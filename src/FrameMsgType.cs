namespace BattleLogic
{
    /// <summary>
    /// Message ids of this name, registered and sent on the message pipes.
    /// Numbers from 124000, apart from the other message id sets.
    /// </summary>
    public static class FrameMsgType
    {
        public const int FM_PVM_OVER = 124000;
        public const int FM_ENTER = 124001;
        public const int FM_STOP_ALL_AI = 124002;
        public const int FM_REFRESH_PLAYERS_COMPLETE = 124003;
        public const int FM_MOSTER_DEAD = 124004;
        public const int FT_GOTO_COPY_STATE = 124005;
        public const int FM_PAUSEACTION_CAMERAEND = 124006;
        public const int FT_GOTO_SCENE_STATE = 124007;
    }
}
