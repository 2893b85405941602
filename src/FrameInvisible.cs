namespace BattleLogic
{
    /// <summary>
    /// The invisibility frame event of an acting (InvisibleData).
    /// </summary>
    public static class FrameInvisible
    {
        /// <summary>
        /// Kinds of the event (m_nInvisibleType): 1 starts invisibility that lasts until the skill
        /// ends; 2 clears it.
        /// </summary>
        public enum InvisibleType
        {
            OnSkillEnd = 1,
        }
    }
}
