namespace Tableload
{
    /// <summary>
    /// One row of the CopyLevelReplace table.
    /// </summary>
    public class StrucCTblCopyLevelReplace
    {
    }
}
