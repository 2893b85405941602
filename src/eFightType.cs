/*
 * Fight mode codes; FT_INVAILD is -1, and the usable modes run 0 to 2.
 */
namespace BattleLogic
{
    public enum eFightType
    {
        FT_INVAILD = -1,
        FT_MAIN = 0,
        FT_ALERT = 1,
        FT_REST = 2,
    }
}
