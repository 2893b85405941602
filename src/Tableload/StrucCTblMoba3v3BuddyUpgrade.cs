namespace Tableload
{
    /// <summary>
    /// One row of the Moba3v3BuddyUpgrade table.
    /// </summary>
    public class StrucCTblMoba3v3BuddyUpgrade
    {
    }
}
