namespace GameData
{
    /// <summary>
    /// Settings the game can change without a new client (hot misc values).
    /// </summary>
    public enum GameHotMiscType
    {
        /// <summary>Above 0: players' heroes get AI too, not only robots.</summary>
        IS_OPEN_PLAYER_AI,
        /// <summary>Battle log arguments, a text.</summary>
        UI_HOTTIP_FUNCTION_BATTLE_PARAMS,
        /// <summary>Above 0: write the lockstep debug logs.</summary>
        HMT_PRINT_DEBUG_LOG,
        /// <summary>Above 0: log and report pings.</summary>
        HMT_Log_ping,
    }
}
