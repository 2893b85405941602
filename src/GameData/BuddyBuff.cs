using System;

namespace GameData
{
    /// <summary>
    /// A buff a buddy carries over a reconnect: buff id, layers and remaining time.
    /// </summary>
    [Serializable]
    public class BuddyBuff
    {
        public int buffid;
        public int layer;
        public int time;
    }
}
