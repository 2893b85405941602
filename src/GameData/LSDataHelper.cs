/*
 * Converts between the logic layer's integer fixed-point vectors and the engine's float vectors at
 * a rate of 10000 per unit. Logic to engine divides each axis; engine to logic multiplies and
 * rounds each axis to the nearest integer.
 */
using System;

namespace GameData
{
    /// <summary>
    /// 逻辑层定点值与引擎浮点值的换算：逻辑 10000 = 引擎 1.0。
    /// 逻辑到表现的方向只用于显示；表现到逻辑四舍五入到最近的定点值。
    /// </summary>
    public static class LSDataHelper
    {
        public const int U3D_TO_LS_RATE = 10000;

        public static LVector3 LSVector2U3DVector(LSVector v)
        {
            return new LVector3((float)v.x / U3D_TO_LS_RATE, (float)v.y / U3D_TO_LS_RATE, (float)v.z / U3D_TO_LS_RATE);
        }

        public static LSVector U3DVector2LSVector(LVector3 v)
        {
            return new LSVector(U3DFloat2LSLong(v.x), U3DFloat2LSLong(v.y), U3DFloat2LSLong(v.z));
        }

        /// <summary>引擎整数值（如角度 180）换成逻辑值（1800000）</summary>
        public static int U3DInt2LSInt(int value)
        {
            // The product overflows int for values above 214748.
            return value * U3D_TO_LS_RATE;
        }

        private static long U3DFloat2LSLong(float value)
        {
            // Rounds half away from zero instead of to even. For example, 1.25f becomes 12500 and
            // -0.25f becomes -2500.
            return (long)Math.Round((double)value * U3D_TO_LS_RATE, MidpointRounding.AwayFromZero);
        }
    }
}
