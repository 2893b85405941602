namespace GameData
{
    /// <summary>
    /// 对局当前所处的状态；0 为正常进行。
    /// </summary>
    public enum GameStateType
    {
        GAME_STATE_FAILED = 1,
        PlayingCutscene = 2,
        PractiseVsAsync = 3,
    }
}
