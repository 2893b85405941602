/*
 * Only None is numbered; the rest take 1 to 8 in order.
 */
namespace GameData
{
    /// <summary>
    /// 追踪时可锁定的目标类别。
    /// </summary>
    public enum eTraceLockType
    {
        None = 0,
        Self,
        Character,
        Monster,
        Boss,
        LittleBoss,
        Pit,
        NODE,
        ENEMYORALL,
    }
}
