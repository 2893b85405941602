namespace GameData
{
    /// <summary>
    /// When the skill of sort nSkillSort finishes, guide event nEventID is sent.
    /// </summary>
    public class SkillFinishTriggerData
    {
        public int nSkillSort;
        public int nEventID;
    }
}
