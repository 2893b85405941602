namespace Tableload
{
    /// <summary>
    /// One row of the Stage table.
    /// </summary>
    public class StrucCTblStage
    {
        public int m_nIsBiSha;
        public string m_strTitle;
    }
}
