namespace GameData
{
    /// <summary>Settings of the asynchronous (offline) PK copy: PassTime is the fight length in seconds.</summary>
    public class AsyncCopyInfo
    {
        public int PassTime;
    }
}
