namespace BattleLogic
{
    /// <summary>
    /// How an acting slows things down: the entity's own animation (SlowDown), the acting player's
    /// heroes (LocalTimeScale) or the whole world (GlobalTimeScale). TYPE_PLAYER and TYPE_WORLD are
    /// the names LSEntityWorld.StartTimeScale uses for the last two.
    /// </summary>
    public enum SlowDownType
    {
        SlowDown = 0,
        LocalTimeScale = 1,
        GlobalTimeScale = 2,

        TYPE_PLAYER = LocalTimeScale,
        TYPE_WORLD = GlobalTimeScale,
    }
}
