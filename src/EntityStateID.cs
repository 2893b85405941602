namespace BattleLogic
{
    /// <summary>
    /// End-showing states of offline PK fighters; each is the LSEntityStateType id of the same state.
    /// </summary>
    public enum EntityStateID
    {
        STATE_PREPARE_WIN = (int)GameData.LSEntityStateType.Idle,
        STATE_VICTORYACT = (int)GameData.LSEntityStateType.EST_TSPORTS_VICACT,
        STATE_VICTORYDEAD = (int)GameData.LSEntityStateType.EST_TSPORTS_LOSACT,
    }
}
