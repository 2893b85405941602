namespace GameData
{
    /// <summary>
    /// A skill slot's jump variant: the skill, and the skill used instead while jumping.
    /// </summary>
    public class JumpToSkillDefine
    {
        public int nSkill;
        public int nJumpSkill;
    }
}
