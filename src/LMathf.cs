/// <summary>
/// 逻辑层常用的小数学函数（整数版本用于逻辑，浮点版本只用于表现相关的判断）。
/// </summary>
public static class LMathf
{
    public static int Abs(int value)
    {
        // In an unchecked context int.MinValue negates to itself, so the result stays negative.
        return value < 0 ? -value : value;
    }

    public static float Abs(float value)
    {
        return value < 0f ? -value : value;
    }

    /// <summary>
    /// min is tested first: Clamp(5, 10, 3) returns 10.
    /// </summary>
    public static int Clamp(int value, int min, int max)
    {
        if (value < min)
            return min;
        if (value > max)
            return max;
        return value;
    }
}
