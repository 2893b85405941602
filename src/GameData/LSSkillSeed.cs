using System;

namespace GameData
{
    /// <summary>
    /// A skill of a hero seed with its level and remaining cool-down.
    /// </summary>
    [Serializable]
    public struct LSSkillSeed
    {
        public int id;
        public int level;
        public int cd;
    }
}
