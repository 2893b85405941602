/*
 * Fixed-point 3D vector whose lengths all come from Sqrt, which corrects a floating-point guess
 * with integer steps. Normalize and RotateAroundAxis build on it. Dot and Cross return raw
 * products at the squared scale and leave the division by UNIT to the caller. Overwrite and
 * VerifyOverwrite let snapshot rollback copy the value and record any difference.
 */
using System;

/// <summary>
/// 逻辑层定点向量。分量为 long，1 个引擎单位 = 10000（位置、缩放、方向都用这个比例）；
/// 单位方向向量的长度为 10000，LSVector.One 为 1 倍缩放。只用整数运算，所以各机器结果一致。
/// </summary>
public struct LSVector : IEquatable<LSVector>
{
    /// <summary>1 个引擎单位对应的定点值</summary>
    public const long UNIT = 10000;

    public long x;
    public long y;
    public long z;

    public LSVector(long x, long y, long z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static LSVector Zero { get { return new LSVector(0, 0, 0); } }

    /// <summary>每个分量都是 1 倍（10000）</summary>
    public static LSVector One { get { return new LSVector(UNIT, UNIT, UNIT); } }

    /// <summary>长度（向下取整的整数平方根）</summary>
    public long magnitude { get { return Sqrt(x * x + y * y + z * z); } }

    public long sqrMagnitude { get { return x * x + y * y + z * z; } }

    /// <summary>同方向、长度为 10000 的向量；零向量返回零向量</summary>
    public LSVector normalized
    {
        get
        {
            // Works on a copy of this struct so the original vector keeps its length.
            LSVector v = this;
            v.Normalize(UNIT);
            return v;
        }
    }

    /// <summary>缩放到给定长度（如 10000）；零向量不变</summary>
    public void Normalize(long length)
    {
        long mag = magnitude;
        // A zero vector has no direction, so it is left as zero rather than divided by zero.
        if (mag == 0)
            return;
        // 分量很小时（如摇杆的 ±100 方向）整数平方根误差很大，先放大到约 10^6 再求长度
        long up = mag < 1000000 ? 1000000 / mag : 1;
        // Example: (100,0,0) has mag 100, so up is 10000. The scaled length is Sqrt(10^12) =
        // 1000000, and x becomes 100*10000*10000/1000000 = 10000. A mag of 1000000 or more gives
        // up 1, which is the plain length.
        mag = Sqrt(x * up * x * up + y * up * y * up + z * up * z * up);
        x = x * up * length / mag;
        y = y * up * length / mag;
        z = z * up * length / mag;
    }

    public bool IsZero()
    {
        return x == 0 && y == 0 && z == 0;
    }

    public static long Magnitude(LSVector v)
    {
        return v.magnitude;
    }

    public static long SqrMagnitude(LSVector v)
    {
        return v.sqrMagnitude;
    }

    public static long Distance(LSVector a, LSVector b)
    {
        // Length of the difference, rounded down like magnitude.
        return (a - b).magnitude;
    }

    /// <summary>点积，不除比例：两个长度 10000 的同向向量得 100000000</summary>
    public static long Dot(LSVector a, LSVector b)
    {
        return a.x * b.x + a.y * b.y + a.z * b.z;
    }

    /// <summary>叉积，不除比例，调用方自行除以 10000</summary>
    public static LSVector Cross(LSVector a, LSVector b)
    {
        return new LSVector(
            a.y * b.z - a.z * b.y,
            a.z * b.x - a.x * b.z,
            a.x * b.y - a.y * b.x);
    }

    /// <summary>逐分量相乘后除以 divisor，例如 Scale(v, t, 10000)</summary>
    public static LSVector Scale(LSVector a, LSVector b, long divisor)
    {
        // Example: Scale(v, (20000,10000,10000), 10000) doubles x and keeps y and z.
        return new LSVector(a.x * b.x / divisor, a.y * b.y / divisor, a.z * b.z / divisor);
    }

    /// <summary>按 delta/total 在 a、b 间线性插值（整数除法向零截断）</summary>
    public static LSVector Lerp(ref LSVector a, ref LSVector b, long delta, long total)
    {
        // A zero total would divide by zero, so the end point b is returned. Example: a.x 0, b.x
        // 100, delta 1 and total 3 give x 33.
        if (total == 0)
            return b;
        return new LSVector(
            a.x + (b.x - a.x) * delta / total,
            a.y + (b.y - a.y) * delta / total,
            a.z + (b.z - a.z) * delta / total);
    }

    /// <summary>
    /// 把 v 绕 axis 旋转 angle 度（右手定则，Rodrigues 公式）。axis 只取方向；
    /// 三角值取自 LSAccurateTrigon 的整数表。
    /// </summary>
    public static LSVector RotateAroundAxis(LSVector v, LSVector axis, int angle)
    {
        LSVector k = axis.normalized;
        // An axis with no direction leaves the vector unrotated.
        if (k.IsZero())
            return v;
        long cos = BattleLogic.LSAccurateTrigon.Cos(angle);
        long sin = BattleLogic.LSAccurateTrigon.Sin(angle);
        long b = BattleLogic.LSAccurateTrigon.TRIGON_BASE;

        // k has length 10000, so the cross and dot products are divided by UNIT once to bring them
        // back to v's scale. along is the part of v parallel to the axis.
        LSVector kxv = Cross(k, v) / UNIT;
        long kv = Dot(k, v) / UNIT;
        LSVector along = k * kv / UNIT;
        // v·cos + (k×v)·sin + k(k·v)·(1−cos), with the table's cos and sin scaled by b and divided
        // back out. Each term is truncated separately.
        return v * cos / b + kxv * sin / b + along * (b - cos) / b;
    }

    /// <summary>快照回滚：值类型，直接取另一份的值（结果需赋回字段）</summary>
    public LSVector Overwrite(LSVector other)
    {
        return other;
    }

    /// <summary>回滚校验：不相等时记一条差异</summary>
    public void VerifyOverwrite(string path, LSVector other)
    {
        // Compares all three components through operator == and, on a difference, records both
        // printed values under path.
        if (this != other)
            BattleLogic.OverwriteManager.PushErrorOverwrite(path, GetPrintString(), other.GetPrintString());
    }

    /// <summary>调试输出用</summary>
    public string GetPrintString()
    {
        return string.Format("({0},{1},{2})", x, y, z);
    }

    public override string ToString()
    {
        return GetPrintString();
    }

    public bool Equals(LSVector other)
    {
        return x == other.x && y == other.y && z == other.z;
    }

    public override bool Equals(object obj)
    {
        return obj is LSVector && Equals((LSVector)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(x, y, z);
    }

    public static bool operator ==(LSVector a, LSVector b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(LSVector a, LSVector b)
    {
        return !(a == b);
    }

    public static LSVector operator +(LSVector a, LSVector b)
    {
        return new LSVector(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static LSVector operator -(LSVector a, LSVector b)
    {
        return new LSVector(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static LSVector operator -(LSVector a)
    {
        return new LSVector(-a.x, -a.y, -a.z);
    }

    public static LSVector operator *(LSVector a, long d)
    {
        return new LSVector(a.x * d, a.y * d, a.z * d);
    }

    public static LSVector operator *(long d, LSVector a)
    {
        return new LSVector(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>逐分量乘小数，按双精度计算后向零截断</summary>
    public static LSVector operator *(LSVector a, float d)
    {
        // Example: x 15000 times 0.5f gives 7500, and -3 times 0.5f gives -1, because the cast to
        // long truncates toward zero.
        return new LSVector((long)(a.x * (double)d), (long)(a.y * (double)d), (long)(a.z * (double)d));
    }

    /// <summary>逐分量整数除法，向零截断</summary>
    public static LSVector operator /(LSVector a, long d)
    {
        // Example: (-15000, 5, 9) / 10000 gives (-1, 0, 0).
        return new LSVector(a.x / d, a.y / d, a.z / d);
    }

    /// <summary>向下取整的整数平方根；负数返回 0</summary>
    public static long Sqrt(long value)
    {
        if (value <= 0)
            return 0;
        ulong n = (ulong)value;
        // Example: for value 10^12, Math.Sqrt gives 1000000. The loops then lower r while r*r
        // exceeds n and raise it while (r+1)^2 still fits, so the result is the floor root
        // whatever the double rounding.
        ulong r = (ulong)Math.Sqrt(value);
        // 浮点初值只作起点，下面用整数校正，结果与平台无关
        while (r * r > n)
            r--;
        while ((r + 1) * (r + 1) <= n)
            r++;
        return (long)r;
    }
}
