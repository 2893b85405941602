/*
 * Buff and attribute inputs held in one struct: buff id, level, attribute data, the using entity,
 * trigger id and damage counts.
 */
using GFramework;

namespace BattleLogic
{
    public struct SAttrContext
    {
        public int nBuffID;
        public GameData.eAttrParType type;
        public int nLevel;
        public GameData.AttrCube attr;
        public LSEntity useEntity;
        public long triggerNetID;
        public int nBuffDamageFromSkill;
        public int nBuffCount;
        public int nOrgAllDamage;
    }
}
