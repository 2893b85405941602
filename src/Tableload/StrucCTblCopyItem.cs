namespace Tableload
{
    /// <summary>
    /// One row of the CopyItem table.
    /// </summary>
    public class StrucCTblCopyItem
    {
    }
}
