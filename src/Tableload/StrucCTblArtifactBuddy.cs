namespace Tableload
{
    /// <summary>
    /// One row of the ArtifactBuddy table.
    /// </summary>
    public class StrucCTblArtifactBuddy
    {
        public int m_nArtifactId;
        public int m_nSkillId;
        public int m_nSprintSkillId;
    }
}
