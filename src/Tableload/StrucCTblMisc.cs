namespace Tableload
{
    /// <summary>
    /// One row of the Misc table.
    /// </summary>
    public class StrucCTblMisc
    {
        public string m_strValue;
    }
}
