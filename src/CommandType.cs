namespace BattleLogic
{
    /// <summary>
    /// Kinds of GameData.Command. EntityActorCommandType, GameData.eCommandType, OneTimeCommandType
    /// and eCmdType use the same numbering, so equal values mean the same command:
    /// 1 key/joystick, 2 keyboard, 3-9 entity actions, 10-18 and 21-30 game commands, 19 heart beat,
    /// 20 moba ability, 31-32 copy item use and auto fight, 200 lost-rate test.
    /// </summary>
    public enum CommandType : uint
    {
        Joystick = 1,
        GameOver = 10,
        PlayerOnlineStatus = 11,
        ScenarioAction = 12,
        SkipScenario = 13,
        CopyItemSpawn = 14,
        CopyItemPick = 15,
        MagicInput = 16,
        MagicEquipChange = 17,
        MagicDirectEquip = 18,
        MagicClickSelectDirect = 21,
        ReviveTeamMatePath = 22,
        ReviveTeamMateStart = 23,
        ReviveTeamMateFailure = 24,
        ReviveTeamMateSuccess = 25,
        GoldReviveSuccess = 26,
        GoldReviveGiveUp = 27,
    }
}
