namespace BattleLogic
{
    /// <summary>
    /// End-showing states of fighters; each is the LSEntityStateType id of the same state (idle, victory act, defeat act).
    /// </summary>
    public enum state_main_sub
    {
        state_main_idle = (int)GameData.LSEntityStateType.Idle,
        player_cheering_climax_repeat = (int)GameData.LSEntityStateType.EST_TSPORTS_VICACT,
        player_dead = (int)GameData.LSEntityStateType.EST_TSPORTS_LOSACT,
    }
}
