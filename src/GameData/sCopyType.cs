namespace GameData
{
    /// <summary>
    /// Copy (dungeon) types.
    /// </summary>
    public enum sCopyType
    {
        PVP = 0,
        SoulSpace = 1,
        PVE_TEAM_OFF = 2,
    }
}
