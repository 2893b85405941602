namespace BattleLogic
{
    /// <summary>
    /// Which frame loop (LSFramework) runs the battle; LSGameModel.CurFrameworkType holds it as an int.
    /// LSGame.StartGame opens the relay's status, network and prediction for 1 and the replay log
    /// files for 2 and 4.
    /// </summary>
    public enum LS_FRAMEWORK_TYPE
    {
        /// <summary>No framework chosen yet (the model's default).</summary>
        LFT_NONE = 0,
        /// <summary>Online lockstep: frames come from the relay server.</summary>
        LFT_RELAY = 1,
        /// <summary>Replay of a recorded battle.</summary>
        LFT_VIDEO = 2,
        /// <summary>Player against the system, run on this machine with no relay (LSLocalFramework).</summary>
        LFT_PVS = 3,
        /// <summary>Tower challenge, checked afterwards from its record.</summary>
        LFT_TOWER = 4,
    }
}
