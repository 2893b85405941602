using System.Collections.Generic;
using BattleLogic;

namespace GameData
{
    /// <summary>
    /// Boss armor by level: the armor value and how long the boss is weak after it breaks.
    /// </summary>
    public class ArmorData
    {
        /// <summary>One armor level.</summary>
        public class ArmorLevel
        {
            public int Armor;
            public FrameCast WeakTime = new FrameCast();
        }

        public List<ArmorLevel> Level = new List<ArmorLevel>();

        /// <summary>Levels are config data and shared; the list itself is copied.</summary>
        public void Overwrite(ArmorData other)
        {
            Level = new List<ArmorLevel>(other.Level);
        }
    }
}
