namespace GameData
{
    /// <summary>A unite (合体) skill of a five-element kind: the main skill, its sub skill and the waiting skill.</summary>
    public class UniteSkillData
    {
        public int MainSkillId;
        public int SubSkillId;
        public int WaitSkillId;
    }
}
