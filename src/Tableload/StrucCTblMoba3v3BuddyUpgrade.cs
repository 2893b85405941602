namespace Tableload
{
    /// <summary>
    /// One row of the Moba3v3BuddyUpgrade table.
    /// </summary>
    public class StrucCTblMoba3v3BuddyUpgrade
    {
        public int m_nunlockskill;
        public int m_nexp;
        public int m_nlevel;
        public string m_strpost;
        public string m_strbuffs;
        public string m_strabilities;
    }
}
