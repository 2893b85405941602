namespace BattleLogic
{
    /// <summary>
    /// Battle types by the numbers of LSBattleSeedData.type (CopyAndSceneType), for the checks that
    /// name them differently.
    /// </summary>
    public enum BattleType
    {
        GuideBattleType = CopyAndSceneType.newbie,
        Kalpa = CopyAndSceneType.team_mythic,
        KalpaArena = CopyAndSceneType.team_mythic_elimit,
        CreateRoomBattleType = 37,
    }
}
