namespace GameData
{
    /// <summary>
    /// The last hit an entity took: the skill, its sort and kind, the attacking owner and the
    /// entity that dealt it.
    /// </summary>
    public class BeHitData
    {
        public int nSkillID;
        public int nSkillSort;
        public eSkillKind SkillKind;
        /// <summary>Buddy id of the attack's owner.</summary>
        public long uiAttackerID;
        /// <summary>Buddy id of the entity that dealt the hit (the owner or its missile, summon, ...).</summary>
        public long uiExecutorID;

        public void Overwrite(BeHitData other)
        {
            nSkillID = other.nSkillID;
            nSkillSort = other.nSkillSort;
            SkillKind = other.SkillKind;
            uiAttackerID = other.uiAttackerID;
            uiExecutorID = other.uiExecutorID;
        }
    }
}
