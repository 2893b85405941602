namespace BattleLogic
{
    /// <summary>
    /// Pit state ids as ints: idle, and the fight (skill) state.
    /// </summary>
    public static class LSDef
    {
        public const int STATE_ENTITY_IDLE = (int)GameData.LSEntityStateType.Idle;
        public const int STATE_ENTITY_FIGHT1 = (int)GameData.LSEntityStateType.DestWarpSkill;
    }
}
