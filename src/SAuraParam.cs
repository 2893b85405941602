/*
 * Plain holder bundling a position, a target object, an aura ID and aura data.
 */
using GameData;

namespace BattleLogic
{
    public class SAuraParam
    {
        public LSVector vecPos;
        public object target;
        public int auraId;
        public AuraDataDisc auraDataDisc;

    }
}
