using System.Collections.Generic;

namespace GameData
{
    /// <summary>
    /// One stage of a guild challenge boss: reached when the boss's accumulated hurt reaches
    /// targetHp; it sets the boss's attributes, behaviour and AI, and gives its drop when passed.
    /// </summary>
    public class GuildChallConfigCell
    {
        public int level;
        public long targetHp;
        /// <summary>Drop id as text; empty for none.</summary>
        public string drop = "";
        public Dictionary<AttrID, int> attrs = new Dictionary<AttrID, int>();
        public int behaviorId;
        public string aiKind;
    }
}
