namespace GameData
{
    /// <summary>
    /// One copy word (词缀): a buff for heroes or monsters, and/or a skill cast every
    /// useSkillInterval ms for the camp.
    /// </summary>
    public class CopyWordInfo
    {
        public int wordId;
        public EnAffixType affixType;
        public int buffId;
        public int skillId;
        public int camp;
        public int useSkillInterval;
    }
}
