/*
 * Tests two oriented fixed-point boxes for overlap: on each of 15 axes the projected center gap is
 * set against both boxes' projected half sizes, and a larger gap proves them apart.
 */
namespace BattleLogic
{
    /// <summary>
    /// 两个定点 OBB 的分离轴测试（15 条轴：两盒各 3 条面轴，加 9 条边轴叉积），不保存任何状态。
    /// 轴长 10000；中心差乘 10000 后与“半尺寸 × 轴”在同一比例下比较，只碰到一点也算相交，
    /// 与 CollisionDetect 的结果一致。
    /// </summary>
    public static class LSBoxIntersects
    {
        const long ScaleFactor = 10000;

        /// <summary>
        /// 相交返回 true。不相交时 info 写入分离轴的序号（1..15），相交时写入空串。
        /// </summary>
        public static bool Intersects(ref LSVector centerA, ref LSVector xAxisA, ref LSVector yAxisA, ref LSVector zAxisA, ref LSVector extentsA,
            ref LSVector centerB, ref LSVector xAxisB, ref LSVector yAxisB, ref LSVector zAxisB, ref LSVector extentsB,
            ref string info)
        {
            LSVector[] axesA = { xAxisA, yAxisA, zAxisA };
            LSVector[] axesB = { xAxisB, yAxisB, zAxisB };
            LSVector[] halfA = { xAxisA * extentsA.x, yAxisA * extentsA.y, zAxisA * extentsA.z };
            LSVector[] halfB = { xAxisB * extentsB.x, yAxisB * extentsB.y, zAxisB * extentsB.z };
            // Half vectors carry the axis length 10000 as a factor, so the center gap is scaled
            // alike to compare them in one unit.
            LSVector t = (centerA - centerB) * ScaleFactor;

            for (int i = 1; i <= 15; i++)
            {
                LSVector dir;
                if (i <= 3)
                    dir = axesA[i - 1];
                else if (i <= 6)
                    dir = axesB[i - 4];
                else
                    dir = LSVector.Cross(axesA[(i - 7) / 3], axesB[(i - 7) % 3]) / ScaleFactor;

                long sum = 0;
                for (int k = 0; k < 3; k++)
                {
                    sum += AbsDot(halfA[k], dir);
                    sum += AbsDot(halfB[k], dir);
                }
                // Strictly greater, so boxes that only touch count as intersecting; parallel edges
                // give a zero axis, which can never separate.
                if (AbsDot(t, dir) > sum)
                {
                    info = "separating axis " + i;
                    return false;
                }
            }
            info = string.Empty;
            return true;
        }

        static long AbsDot(LSVector a, LSVector b)
        {
            long d = LSVector.Dot(a, b);
            return d < 0 ? -d : d;
        }
    }
}
