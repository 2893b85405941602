namespace GameData
{
    /// <summary>
    /// Names of LSBattleSeedData.selfView values from the team's side.
    /// </summary>
    public static class BattleSelfView
    {
        /// <summary>Playing in one's own team.</summary>
        public const RoomAngleOfView Team = RoomAngleOfView.ForwardView;
    }
}
