using System;

namespace BattleLogic
{
    /// <summary>
    /// What added a buff, as bit flags that combine (a skill's buff adding a buff is
    /// eAddType_Skill | eAddType_Buff).
    /// </summary>
    [Flags]
    public enum eAddType
    {
        eAddType_Skill = 1,
        eAddType_Buff = 2,
    }
}
