namespace GameData
{
    /// <summary>Keys of the loose integer settings in GameConfigData (GetAttrById).</summary>
    public enum eGameConfig
    {
        eGameConfig_3Type = 3,
        eGameConfig_4Type = 4,
        eGameConfig_5Type = 5,
        eGameConfig_6Type = 6,
        PLAYER_CURSOR_SHOW_TIME = 100,
        PLAYER_CURSOR_REFRESH_TIME = 101,
    }
}
