namespace BattleLogic
{
    /// <summary>
    /// Keys of animation speed factors in LSModel (ModifyAnimSpeed / ClearAnimSpeed). Code also
    /// uses the plain keys 0, 1, 2, 5 and 6; the named keys start at 10 so they never share a
    /// factor with those.
    /// </summary>
    public enum AnimSpeedModifyType
    {
        /// <summary>Slow down of a hit (BehaviorData_SlowDown).</summary>
        SlowDown = 10,
        /// <summary>Speed-up while being hit repeatedly.</summary>
        HitAcc = 11,
    }
}
