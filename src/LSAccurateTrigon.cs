/*
 * Integer-degree sine, cosine and direction-to-angle conversion, scaled by 10000, built on one
 * quarter-wave table so every lockstep peer gets the same results. Sin folds any angle into 0..90
 * by symmetry, Cos shifts by 90 degrees, and CalAngle searches the same table to invert the
 * direction convention.
 */
namespace BattleLogic
{
    /// <summary>
    /// 定点三角函数：角度为整数度，结果乘以 TRIGON_BASE（10000）。查固定表，不用浮点，各机器结果一致。
    /// 方向约定与摇杆命令一致：角度 a 对应方向 (-Cos(a), 0, -Sin(a))，CalAngle 是它的反函数。
    /// </summary>
    public static class LSAccurateTrigon
    {
        public const int TRIGON_BASE = 10000;

        /// <summary>sin(0°..90°) × 10000，四舍五入</summary>
        private static readonly int[] s_sinTable = new int[]
        {
            0, 175, 349, 523, 698, 872, 1045, 1219, 1392, 1564,
            1736, 1908, 2079, 2250, 2419, 2588, 2756, 2924, 3090, 3256,
            3420, 3584, 3746, 3907, 4067, 4226, 4384, 4540, 4695, 4848,
            5000, 5150, 5299, 5446, 5592, 5736, 5878, 6018, 6157, 6293,
            6428, 6561, 6691, 6820, 6947, 7071, 7193, 7314, 7431, 7547,
            7660, 7771, 7880, 7986, 8090, 8192, 8290, 8387, 8480, 8572,
            8660, 8746, 8829, 8910, 8988, 9063, 9135, 9205, 9272, 9336,
            9397, 9455, 9511, 9563, 9613, 9659, 9703, 9744, 9781, 9816,
            9848, 9877, 9903, 9925, 9945, 9962, 9976, 9986, 9994, 9998,
            10000,
        };

        /// <summary>把任意整数角度化到 [0, 360)</summary>
        private static int FormatDegree(int angle)
        {
            // C# remainder keeps the dividend's sign: -30 % 360 is -30, which the next step lifts
            // to 330.
            angle %= 360;
            if (angle < 0)
                angle += 360;
            return angle;
        }

        public static int Sin(int angle)
        {
            int a = FormatDegree(angle);
            if (a <= 90)
                return s_sinTable[a];
            // Example: Sin(150) reads table[30] = 5000; Sin(200) gives -table[20] = -3420.
            if (a <= 180)
                return s_sinTable[180 - a];
            if (a <= 270)
                return -s_sinTable[a - 180];
            return -s_sinTable[360 - a];
        }

        public static int Cos(int angle)
        {
            // Example: Cos(0) = Sin(90) = 10000.
            return Sin(FormatDegree(angle) + 90);
        }

        /// <summary>
        /// 水平方向 (x, z) 的整数角度 [0, 360)，取最近的整度；零向量返回 0。
        /// 例：CalAngle((-Cos(a), 0, -Sin(a))) == a。
        /// </summary>
        public static int CalAngle(LSVector dir)
        {
            // Negating undoes the (-cos, -sin) convention, so dx and dz carry cos and sin of the
            // wanted angle.
            long dx = -dir.x;
            long dz = -dir.z;
            if (dx == 0 && dz == 0)
                return 0;
            long ax = dx < 0 ? -dx : dx;
            long az = dz < 0 ? -dz : dz;

            // 第一象限内找 tan(t) 最接近 az/ax 的整度 t：az·cos t − ax·sin t 随 t 递减
            int t = 0;
            long best = long.MaxValue;
            for (int i = 0; i <= 90; i++)
            {
                // Comparing az·cos i with ax·sin i avoids division; strict less-than keeps the
                // lower degree on ties.
                long diff = az * s_sinTable[90 - i] - ax * s_sinTable[i];
                if (diff < 0)
                    diff = -diff;
                if (diff < best)
                {
                    best = diff;
                    t = i;
                }
            }

            int angle;
            // Example: dx = 0, dz = 10000 gives t = 90 and angle 90.
            if (dx >= 0)
                angle = dz >= 0 ? t : 360 - t;
            else
                angle = dz >= 0 ? 180 - t : 180 + t;
            // Turns 360 (t = 0 with dz < 0) into 0.
            return FormatDegree(angle);
        }
    }
}
