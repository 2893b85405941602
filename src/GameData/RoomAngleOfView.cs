namespace GameData
{
    /// <summary>
    /// How the local client sees the battle (LSBattleSeedData.selfView).
    /// </summary>
    public enum RoomAngleOfView
    {
        /// <summary>The local player plays from their own team's side.</summary>
        ForwardView = 0,
        /// <summary>First-person view of a single role.</summary>
        First = 1,
        RAOV_First = 1,
        /// <summary>Spectator.</summary>
        WatchView = 2,
        /// <summary>Role show (no fighting).</summary>
        ShowRole = 3,
    }
}
