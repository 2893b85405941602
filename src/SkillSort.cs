namespace BattleLogic
{
    /// <summary>
    /// Skill sorts (StructSkillTemplateNew.m_nSort) that behaviour code names: the exploring skill
    /// (sort 11, whose use starts exploring) and the fall attack, whose hits count as attacks on
    /// a downed target.
    /// </summary>
    public enum SkillSort
    {
        SS_EXPLORING = 11,
        SS_FALLATTACK = 12,
    }
}
