using System;

namespace GameData
{
    /// <summary>
    /// A hero talent as the battle uses it: the skill it triggers with its buff, or the buff it
    /// adds on its own.
    /// </summary>
    [Serializable]
    public class LSTalenSeed
    {
        public int talenID;
        public int skillID;
        public int buffID;
        public int autoBuffID;
    }
}
