namespace BattleLogic
{
    /// <summary>
    /// Main entity state a scene returns players to; the LSEntityStateType id of idle.
    /// </summary>
    public enum L_BEHAVIOR_MAIN_STATE
    {
        IDLE = (int)GameData.LSEntityStateType.Idle,
    }
}
