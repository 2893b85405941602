namespace Tableload
{
    /// <summary>
    /// One row of the CopyItem table.
    /// </summary>
    public class StrucCTblCopyItem
    {
        public int m_nUseValue;
        public int m_nTakeOut;
    }
}
