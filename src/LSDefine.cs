/// <summary>
/// Constants of the battle logic. Rates are fixed-point scales (10000 = 100%, 1000 = 100%,
/// 100 = 100%); positions use 10000 per engine unit (see LSVector).
/// </summary>
public static class LSDefine
{
    /// <summary>
    /// Logic frames per second.
    /// </summary>
    public const int LS_FRAME_RATE = libLockstep.Config.FRAME_RATE;

    public const int LS_TEN_THOUSAND_RATE = 10000;
    public const int LS_THOUSAND_RATE = 1000;
    public const int LS_PERCENT_RATE = 100;

    /// <summary>
    /// Default gravity scale (10000 = 1x), used when an acting or template gives 0.
    /// </summary>
    public const int GravityDef = 10000;

    /// <summary>
    /// Gravity, 10 per second squared in fixed point (10 x 10000). LSTransformData turns a scale
    /// into a per-frame acceleration with it: GravityDef gives 10000 * 10 * 100000 / 10^8 = 100
    /// per frame squared at 30 frames a second.
    /// </summary>
    public const int PhysicsGravity = 100000;

    /// <summary>
    /// Most hits one attack can count (size of the per-hit flags of a damage).
    /// </summary>
    public const int MAX_ATTACK_COUND = 32;

    /// <summary>
    /// Half the camera's width in engine units; scene bounds keep players within it.
    /// </summary>
    public const int CAMERA_WIDTH_HALF = 1;

    public const int CAMERA_WIDTH = CAMERA_WIDTH_HALF * 2;

    /// <summary>
    /// Seconds to logic frames: 3 gives 90.
    /// </summary>
    public static int TimeToFrame(int seconds)
    {
        return seconds * LS_FRAME_RATE;
    }

    /// <summary>
    /// Fractional seconds to logic frames, truncated: 2.0 gives 60, 0.5 gives 15.
    /// </summary>
    public static int TimeToFrame(float seconds)
    {
        return (int)(seconds * LS_FRAME_RATE);
    }

    /// <summary>
    /// Milliseconds to logic frames, rounded down: 700 gives 21.
    /// </summary>
    public static int MilliSecondToFrame(int milliSeconds)
    {
        return milliSeconds * LS_FRAME_RATE / 1000;
    }
}
