namespace BattleLogic
{
    /// <summary>
    /// LSDefine's frame rate as older state code names it.
    /// </summary>
    public static class LSDefineBridge
    {
        public const int LS_FRAME_RATE = LSDefine.LS_FRAME_RATE;
    }
}
