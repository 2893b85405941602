namespace GameData
{
    /// <summary>
    /// Door condition progress: the damage monster pid has taken from one element, within a time limit.
    /// </summary>
    public class MonsterBeHitFiveDamageParam
    {
        public int pid;
        public int fiveElement;
        public long damage;
        public int limitTime;
    }
}
