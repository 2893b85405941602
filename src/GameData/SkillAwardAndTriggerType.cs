namespace GameData
{
    /// <summary>
    /// Names of the skill trigger functions that a skill's trigger event may call.
    /// </summary>
    public static class SkillAwardAndTriggerType
    {
        public const string Disappear = "Disappear";
        public const string Die = "Die";
        public const string Skill = "Skill";
    }
}
