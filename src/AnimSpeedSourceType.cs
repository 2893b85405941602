namespace BattleLogic
{
    /// <summary>The hit slow-down speed factor keys of AnimSpeedModifyType as ints.</summary>
    public static class AnimSpeedSourceType
    {
        public const int SlowDown = (int)AnimSpeedModifyType.SlowDown;
        public const int BeHitAcc = (int)AnimSpeedModifyType.HitAcc;
    }
}
