namespace Tableload
{
    /// <summary>
    /// One row of the ArtifactBuddy table.
    /// </summary>
    public class StrucCTblArtifactBuddy
    {
    }
}
