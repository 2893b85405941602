namespace Tableload
{
    /// <summary>
    /// One row of the Buddy table.
    /// </summary>
    public class StrucCTblBuddy
    {
    }
}
