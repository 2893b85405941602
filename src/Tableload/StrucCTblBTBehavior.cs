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
        /// <summary>
        /// The combos after prime skills, "primeskillid;skillid,skillid|...": the skills that
        /// follow the prime skill, in order (LSBehaviorDirector.CheckComboAction).
        /// </summary>
        public string m_strComboSkills;
    }
}
