using System;

namespace GameData
{
    /// <summary>
    /// 逻辑层小工具函数。
    /// </summary>
    public static class LSMathUtil
    {
        public static int Abs(int value)
        {
            return value < 0 ? -value : value;
        }

        public static long Abs(long value)
        {
            return value < 0 ? -value : value;
        }

        /// <summary>a + (b - a) * t，t 不截断到 [0, 1]</summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        /// <summary>
        /// 从 from 朝 to 走一步：单位方向（长 10000）逐分量乘以 step 再除以 10000。
        /// </summary>
        public static LSVector Lerp_Custom(LSVector from, LSVector to, LSVector step)
        {
            LSVector dir = (to - from).normalized;
            return from + LSVector.Scale(dir, step, LSVector.UNIT);
        }

        /// <summary>摇杆角度（度）取整并化到 [0, 360)</summary>
        public static int FormatAngle(float degree)
        {
            int angle = (int)Math.Round(degree, MidpointRounding.AwayFromZero) % 360;
            if (angle < 0)
                angle += 360;
            return angle;
        }

        /// <summary>取 64 位值的低 32 位（与小端 BitConverter.ToUInt32 相同，不依赖机器字节序）</summary>
        public static uint BitConvertUInt32(long value)
        {
            return unchecked((uint)value);
        }
    }
}
