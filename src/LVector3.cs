/*
 * Float vector for display positions in engine units. It converts from the fixed-point LSVector by
 * dividing each component by UNIT and offers distance, addition and scaling, while Overwrite hands
 * back the other value for snapshot rollback.
 */
using System;

/// <summary>
/// 表现层浮点向量（引擎单位，1.0 = 逻辑层 10000）。只用于特效、镜头等表现，不参与逻辑运算。
/// </summary>
public struct LVector3
{
    public float x;
    public float y;
    public float z;

    public LVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>z 为 0</summary>
    public LVector3(float x, float y)
    {
        this.x = x;
        this.y = y;
        this.z = 0f;
    }

    public static LVector3 zero { get { return new LVector3(0f, 0f, 0f); } }

    public static LVector3 up { get { return new LVector3(0f, 1f, 0f); } }

    public static float Distance(LVector3 a, LVector3 b)
    {
        // Takes the square root of the float squared distance in double and casts it back to
        // float.
        return (float)Math.Sqrt(Distance_squared(a, b));
    }

    public static float Distance_squared(LVector3 a, LVector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        float dz = a.z - b.z;
        return dx * dx + dy * dy + dz * dz;
    }

    public static LVector3 operator +(LVector3 a, LVector3 b)
    {
        return new LVector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static LVector3 operator *(LVector3 a, float d)
    {
        return new LVector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>逻辑定点向量转表现向量（÷10000），同 LSDataHelper.LSVector2U3DVector</summary>
    public static implicit operator LVector3(LSVector v)
    {
        // Example: LSVector (15000, 0, -5000) becomes (1.5, 0, -0.5). Casting to float before
        // dividing keeps the fraction.
        return new LVector3((float)v.x / LSVector.UNIT, (float)v.y / LSVector.UNIT, (float)v.z / LSVector.UNIT);
    }

    /// <summary>快照回滚：直接取另一份的值（结果需赋回字段）</summary>
    public LVector3 Overwrite(LVector3 other)
    {
        return other;
    }

    public override string ToString()
    {
        // Prints each component with two decimals.
        return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }
}
