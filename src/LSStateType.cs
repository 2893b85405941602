/*
 * Four state kinds, with Main as the default value zero.
 */
namespace BattleLogic
{
    public enum LSStateType
    {
        Main,
        BossSpecial,
        HeroSpecial,
        Entrance,
    }
}
