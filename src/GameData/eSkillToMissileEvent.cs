/*
 * Values run 0, 1, 2 in declaration order; inserting a member renumbers the later ones.
 */
namespace GameData
{
    /// <summary>
    /// 动作事件发给子弹的指令。
    /// </summary>
    public enum eSkillToMissileEvent
    {
        DestoryMissle = 0,
        MmissileMove,
        Skill_End,
    }
}
