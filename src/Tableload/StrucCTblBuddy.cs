namespace Tableload
{
    /// <summary>
    /// One row of the Buddy table.
    /// </summary>
    public class StrucCTblBuddy
    {
        public string m_strAIbehavior;
        public int m_nNPCtype;
    }
}
