namespace BattleLogic
{
    /// <summary>
    /// Checksum record of one logic frame, built by LSFramework.SendFrameState to compare clients.
    /// </summary>
    public class FrameStateInfo
    {
        public long playerId;
        public long roomId;
        public long frameNo;
        public string frameKeyData;
        public string frameMD5;
        public int game_guid;
        public System.DateTime begin_time;
        public int game_type;
        public bool bGameOver;
    }
}
