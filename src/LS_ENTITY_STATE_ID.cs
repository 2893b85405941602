namespace BattleLogic
{
    /// <summary>
    /// Character state ids as ints, as skills use them; each is the LSEntityStateType id of the same
    /// state (stand is idle, normal fly is being in the air, dodge is the roll).
    /// </summary>
    public static class LS_ENTITY_STATE_ID
    {
        public const int LSStateStand = (int)GameData.LSEntityStateType.Idle;
        public const int LSStateStandUp = (int)GameData.LSEntityStateType.StandUp;
        public const int LSStateRun = (int)GameData.LSEntityStateType.Run;
        public const int LSStateNormalFly = (int)GameData.LSEntityStateType.Behavior_InAir;
        public const int LSStateDodge = (int)GameData.LSEntityStateType.Roll;
    }
}
