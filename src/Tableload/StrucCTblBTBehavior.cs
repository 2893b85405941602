namespace Tableload
{
    /// <summary>
    /// One row of the BTBehavior table.
    /// </summary>
    public class StrucCTblBTBehavior
    {
        public string m_strBehavior;
        public string m_strPowerfulSkills;
        public string m_strPrimeSkills;
    }
}
