namespace GameData
{
    /// <summary>
    /// Door condition progress: how many more times monster pid must get buff buffId, within a time limit.
    /// </summary>
    public class MonsterGetBuffParam
    {
        public int pid;
        public int buffId;
        public int count;
        public int limitTime;
    }
}
