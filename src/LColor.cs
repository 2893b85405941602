/// <summary>
/// 颜色（r, g, b, a 取 0..1），只用于表现层（霸体、描边、菲涅尔等）。默认值全 0，用作“清除颜色”。
/// </summary>
public struct LColor
{
    public float r;
    public float g;
    public float b;
    public float a;

    /// <summary>
    /// Stores the four channels exactly as given; nothing clamps them into 0..1.
    /// </summary>
    public LColor(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    /// <summary>
    /// Opaque, with alpha 1, unlike the all-zero default value.
    /// </summary>
    public static LColor black { get { return new LColor(0f, 0f, 0f, 1f); } }

    public static LColor white { get { return new LColor(1f, 1f, 1f, 1f); } }

    public static LColor red { get { return new LColor(1f, 0f, 0f, 1f); } }

    public override string ToString()
    {
        // Each channel prints with three decimals, so white gives "RGBA(1.000, 1.000, 1.000,
        // 1.000)".
        return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }
}
