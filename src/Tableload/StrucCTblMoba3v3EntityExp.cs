namespace Tableload
{
    /// <summary>
    /// One row of the Moba3v3EntityExp table.
    /// </summary>
    public class StrucCTblMoba3v3EntityExp
    {
        public int m_nexp;
    }
}
