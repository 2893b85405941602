/*
 * Pairs a missile ID with the entity created for it.
 */
namespace BattleLogic
{
    public struct CreatedMissile
    {
        public int missileID;
        public LSEntity entity;
    }
}
