/*
 * Tests two oriented boxes for overlap with a separating axis test in integer fixed-point
 * arithmetic. It also smooths an entity's shown position after a prediction rollback and
 * suppresses repeated animation, audio and effect cues. Intersects1 and Intersects2 pack their
 * vectors into CollideBox values and run one of two loops over the same fifteen candidate axes:
 * the three face axes of each box and the nine cross products of one axis from each.
 * DetectCollision_1 builds each axis vector and projects on it directly. DetectCollision_2
 * computes the axis-to-axis dot products once into static fields during steps 1 to 3 and reuses
 * them, so its steps must run in ascending order within one call. LSPredictHandler keeps the gap
 * between the shown and the corrected position across a rollback, shrinks it on each call, and
 * keeps per-frame name records for the repeat checks.
 */
using System.Collections.Generic;
using DeepCopy;
using GameData;

namespace BattleLogic
{
    [Snapshot]
    static class CollisionDetect
    {
        /// <summary>
        /// Each dot product of two axes carries two axis factors, while half sizes and the centre
        /// offset carry none. ScaleFactor and its square bring every term of one comparison to the
        /// same order.
        /// </summary>
        const long ScaleFactor = 10000;
        const long ScaleFacorSquare = ScaleFactor * ScaleFactor;

        /// <summary>
        /// Working state of DetectCollision_2, shared across its steps: t is the centre offset, and
        /// projection and tProjection are the two sides of the current test.
        /// </summary>
        static LSVector t = LSVector.Zero;
        static long tProjection = 0;
        static long projection = 0;
        /// <summary>
        /// R&lt;row&gt;&lt;col&gt; is the dot product of one axis of box a (row letter) with one
        /// axis of box b (column letter). CaculateProjection steps 1, 2 and 3 fill the x, y and z
        /// rows, and every later step reads them. Example: two aligned axes of length 10000 give
        /// Rxx = 100000000.
        /// </summary>
        static long Rxx = 0;
        static long Rxy = 0;
        static long Rxz = 0;
        static long Ryx = 0;
        static long Ryy = 0;
        static long Ryz = 0;
        static long Rzx = 0;
        static long Rzy = 0;
        static long Rzz = 0;
        /// <summary>
        /// The offset t projected on a's axes with one ScaleFactor divided out. TAz and TAy are set
        /// at step 7 and TAx at step 10; steps 8, 9 and 11 to 15 read the values left by those
        /// steps.
        /// </summary>
        static long TAz = 0;
        static long TAy = 0;
        static long TAx = 0;

        public static bool optCollisionDetect { get; private set; } = true;

        public static bool preDetect { get; private set; } = true;

        public static bool recordError { get; private set; } = true;


        /// <summary>
        /// Packs the source and destination boxes into CollideBox values and tests them with
        /// DetectCollision_1. Returns true when the boxes overlap or exactly touch.
        /// </summary>
        public static bool Intersects1(ref LSVector _center_src, ref LSVector _xAxis_src, ref LSVector _yAxis_src, ref LSVector _zAxis_src, ref LSVector _extents_src, ref LSVector _center_dst, ref LSVector _xAxis_dst, ref LSVector _yAxis_dst, ref LSVector _zAxis_dst, ref LSVector _extents_dst)
        {
            CollideBox a = new CollideBox(ref _center_src, ref _xAxis_src, ref _yAxis_src, ref _zAxis_src, ref _extents_src);
            CollideBox b = new CollideBox(ref _center_dst, ref _xAxis_dst, ref _yAxis_dst, ref _zAxis_dst, ref _extents_dst);

            //Sat
            return DetectCollision_1(ref a, ref b);
        }

        /// <summary>
        /// Takes the same inputs as Intersects1 but tests them with DetectCollision_2, which reuses
        /// axis dot products across steps instead of building each axis vector.
        /// </summary>
        public static bool Intersects2(ref LSVector _center_src, ref LSVector _xAxis_src, ref LSVector _yAxis_src, ref LSVector _zAxis_src, ref LSVector _extents_src, ref LSVector _center_dst, ref LSVector _xAxis_dst, ref LSVector _yAxis_dst, ref LSVector _zAxis_dst, ref LSVector _extents_dst)
        {
            CollideBox a = new CollideBox(ref _center_src, ref _xAxis_src, ref _yAxis_src, ref _zAxis_src, ref _extents_src);
            CollideBox b = new CollideBox(ref _center_dst, ref _xAxis_dst, ref _yAxis_dst, ref _zAxis_dst, ref _extents_dst);

            return DetectCollision_2(ref a, ref b);
        }

        /// <summary>
        /// Returns false at the first of the fifteen axes where the offset's projection exceeds the
        /// summed reach of both boxes, and true when no axis does. Steps must run in order 1 to 15
        /// because each later step reads the R and TA fields left by earlier ones. The early break
        /// does no harm because a step depends only on the steps before it.
        /// </summary>
        static bool DetectCollision_2(ref CollideBox a, ref CollideBox b)
        {
            bool isCollsion = true;
            // The offset is kept unscaled here; CaculateTP scales it per step.
            t = a.pos - b.pos;
            for (int i = 1; i <= 15; i++)
            {
                projection = CaculateProjection(i, ref a, ref b);
                tProjection = CaculateTP(i, ref t, ref a, ref b);
                // The comparison is strict: an offset exactly equal to the combined reach counts
                // as touching, so the loop goes on.
                if (tProjection > projection)
                {
                    isCollsion = false;
                    break;
                }
            }
            return isCollsion;
        }


        /// <summary>
        /// Left side of the test for the given step: |t·L| on the same scale as
        /// CaculateProjection's result. Steps 1 to 6 project t on a face axis and multiply by
        /// ScaleFactor to supply the missing second axis factor. Steps 7 to 15 use L = Ai × Bj and
        /// compute T·Al·Rkj − T·Ak·Rlj, with (i,k,l) being (x,y,z), (y,z,x) or (z,x,y), so the
        /// cross product is never built. An index outside 1..15 gives 0.
        /// </summary>
        static long CaculateTP(int index, ref LSVector t, ref CollideBox a, ref CollideBox b)
        {
            long rst = 0;
            switch (index)
            {
                case 1:
                    {
                        rst = AbsProject(ref t, ref a.xAxis) * ScaleFactor;
                        break;
                    }
                case 2:
                    {
                        rst = AbsProject(ref t, ref a.yAxis) * ScaleFactor;
                        break;
                    }
                case 3:
                    {
                        rst = AbsProject(ref t, ref a.zAxis) * ScaleFactor;
                        break;
                    }
                case 4:
                    {
                        rst = AbsProject(ref t, ref b.xAxis) * ScaleFactor;
                        break;
                    }
                case 5:
                    {
                        rst = AbsProject(ref t, ref b.yAxis) * ScaleFactor;
                        break;
                    }
                case 6:
                    {
                        rst = AbsProject(ref t, ref b.zAxis) * ScaleFactor;
                        break;
                    }
                case 7:
                    {
                        // Dividing out one axis factor means that multiplying by an R value, which
                        // carries two, ends at the same order as CaculateProjection. Example: axes
                        // of length 10000 and an offset of 3 along a.z give Dot = 30000 and TAz =
                        // 3. Integer division drops any remainder.
                        TAz = Dot(ref t, ref a.zAxis) / ScaleFactor;
                        TAy = Dot(ref t, ref a.yAxis) / ScaleFactor;
                        rst = System.Math.Abs(TAz * Ryx - TAy * Rzx);
                        break;
                    }
                case 8:
                    {
                        rst = System.Math.Abs(TAz * Ryy - TAy * Rzy);
                        break;
                    }
                case 9:
                    {
                        rst = System.Math.Abs(TAz * Ryz - TAy * Rzz);
                        break;
                    }
                case 10:
                    {
                        TAx = Dot(ref t, ref a.xAxis) / ScaleFactor;
                        rst = System.Math.Abs(TAx * Rzx - TAz * Rxx);
                        break;
                    }
                case 11:
                    {
                        rst = System.Math.Abs(TAx * Rzy - TAz * Rxy);
                        break;
                    }
                case 12:
                    {
                        rst = System.Math.Abs(TAx * Rzz - TAz * Rxz);
                        break;
                    }
                case 13:
                    {
                        rst = System.Math.Abs(TAy * Rxx - TAx * Ryx);
                        break;
                    }
                case 14:
                    {
                        rst = System.Math.Abs(TAy * Rxy - TAx * Ryy);
                        break;
                    }
                case 15:
                    {
                        rst = System.Math.Abs(TAy * Rxz - TAx * Ryz);
                        break;
                    }
            }
            return rst;
        }


        /// <summary>
        /// Right side of the test for the given step: the summed reach of both boxes along that
        /// step's axis, on the two-axis-factor scale. Steps 1 to 3 also fill one row of R each, and
        /// must run before any step that reads that row. Steps 4 to 6 read R by column. Steps 7 to
        /// 15 weight each half size by the R entry that pairs the other two axes. An index outside
        /// 1..15 gives 0.
        /// </summary>
        static long CaculateProjection(int index, ref CollideBox a, ref CollideBox b)
        {
            long rst = 0;
            switch (index)
            {
                case 1:
                    {
                        Rxx = Dot(ref a.xAxis, ref b.xAxis);
                        Rxy = Dot(ref a.xAxis, ref b.yAxis);
                        Rxz = Dot(ref a.xAxis, ref b.zAxis);
                        // a's half size along its own axis is multiplied by ScaleFacorSquare to
                        // match b's terms, which carry two axis factors through Rxx, Rxy and Rxz.
                        // Example: identical aligned boxes of half size 2 with axes of length
                        // 10000 give 2·10^8 + 2·10^8 = 4·10^8.
                        rst = a.halfSize.x * ScaleFacorSquare + System.Math.Abs(b.halfSize.x * Rxx) + System.Math.Abs(b.halfSize.y * Rxy) + System.Math.Abs(b.halfSize.z * Rxz);

                        break;
                    }
                case 2:
                    {
                        Ryx = Dot(ref a.yAxis, ref b.xAxis);
                        Ryy = Dot(ref a.yAxis, ref b.yAxis);
                        Ryz = Dot(ref a.yAxis, ref b.zAxis);
                        rst = a.halfSize.y * ScaleFacorSquare + System.Math.Abs(b.halfSize.x * Ryx) + System.Math.Abs(b.halfSize.y * Ryy) + System.Math.Abs(b.halfSize.z * Ryz);
                        break;
                    }
                case 3:
                    {
                        Rzx = Dot(ref a.zAxis, ref b.xAxis);
                        Rzy = Dot(ref a.zAxis, ref b.yAxis);
                        Rzz = Dot(ref a.zAxis, ref b.zAxis);
                        rst = a.halfSize.z * ScaleFacorSquare + System.Math.Abs(b.halfSize.x * Rzx) + System.Math.Abs(b.halfSize.y * Rzy) + System.Math.Abs(b.halfSize.z * Rzz);
                        break;
                    }
                case 4:
                    {
                        // Uses column x of R: a's half sizes weighted by how each of a's axes
                        // lines up with b.xAxis.
                        rst = System.Math.Abs(a.halfSize.x * Rxx) + System.Math.Abs(a.halfSize.y * Ryx) + System.Math.Abs(a.halfSize.z * Rzx) + b.halfSize.x * ScaleFacorSquare;

                        break;
                    }
                case 5:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Rxy) + System.Math.Abs(a.halfSize.y * Ryy) + System.Math.Abs(a.halfSize.z * Rzy) + b.halfSize.y * ScaleFacorSquare;
                        break;
                    }
                case 6:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Rxz) + System.Math.Abs(a.halfSize.y * Ryz) + System.Math.Abs(a.halfSize.z * Rzz) + b.halfSize.z * ScaleFacorSquare;
                        break;
                    }
                case 7:
                    {
                        // For the axis a.x × b.x, a's reach comes from its y and z half sizes and
                        // b's reach from its y and z half sizes. Each is weighted by the R entry
                        // of the remaining axis pair.
                        rst = System.Math.Abs(a.halfSize.y * Rzx) + System.Math.Abs(a.halfSize.z * Ryx) + System.Math.Abs(b.halfSize.y * Rxz) + System.Math.Abs(b.halfSize.z * Rxy);

                        break;
                    }
                case 8:
                    {
                        rst = System.Math.Abs(a.halfSize.y * Rzy) + System.Math.Abs(a.halfSize.z * Ryy) + System.Math.Abs(b.halfSize.x * Rxz) + System.Math.Abs(b.halfSize.z * Rxx);

                        break;
                    }
                case 9:
                    {
                        rst = System.Math.Abs(a.halfSize.y * Rzz) + System.Math.Abs(a.halfSize.z * Ryz) + System.Math.Abs(b.halfSize.x * Rxy) + System.Math.Abs(b.halfSize.y * Rxx);

                        break;
                    }
                case 10:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Rzx) + System.Math.Abs(a.halfSize.z * Rxx) + System.Math.Abs(b.halfSize.y * Ryz) + System.Math.Abs(b.halfSize.z * Ryy);

                        break;
                    }
                case 11:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Rzy) + System.Math.Abs(a.halfSize.z * Rxy) + System.Math.Abs(b.halfSize.x * Ryz) + System.Math.Abs(b.halfSize.z * Ryx);

                        break;
                    }
                case 12:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Rzz) + System.Math.Abs(a.halfSize.z * Rxz) + System.Math.Abs(b.halfSize.x * Ryy) + System.Math.Abs(b.halfSize.y * Ryx);

                        break;
                    }
                case 13:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Ryx) + System.Math.Abs(a.halfSize.y * Rxx) + System.Math.Abs(b.halfSize.y * Rzz) + System.Math.Abs(b.halfSize.z * Rzy);

                        break;
                    }
                case 14:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Ryy) + System.Math.Abs(a.halfSize.y * Rxy) + System.Math.Abs(b.halfSize.x * Rzz) + System.Math.Abs(b.halfSize.z * Rzx);

                        break;
                    }
                case 15:
                    {
                        rst = System.Math.Abs(a.halfSize.x * Ryz) + System.Math.Abs(a.halfSize.y * Rxz) + System.Math.Abs(b.halfSize.x * Rzy) + System.Math.Abs(b.halfSize.y * Rzx);

                        break;
                    }
            }
            return rst;
        }
        /// <summary>
        /// Builds each candidate axis vector explicitly and projects the offset and all six
        /// half-size vectors on it. The boxes are separate when the offset's projection exceeds
        /// that sum. This loop uses no static state, so its steps are independent of one another.
        /// </summary>
        static bool DetectCollision_1(ref CollideBox a, ref CollideBox b)
        {
            bool isCollsion = true;

            // The offset is multiplied by ScaleFactor so that its projection matches the half-size
            // vectors, which already carry one axis factor (for example a.xAxis * a.halfSize.x).
            LSVector t = (a.pos - b.pos) * ScaleFactor;

            LSVector dir = LSVector.Zero;
            LSVector temp = LSVector.Zero;
            for (int i = 1; i <= 15; i++)
            {
                // For steps 7 to 15, GetDir divides the cross product by ScaleFactor so that every
                // direction carries one axis factor. If the two axes are parallel, the cross
                // product is zero, every projection is zero and 0 > 0 is false, so that step never
                // separates the boxes.
                dir = GetDir(i, ref a, ref b);
                long tProjection = AbsProject(ref t, ref dir);
                temp = a.xAxis * a.halfSize.x;
                long aProjection1 = AbsProject(ref temp, ref dir);

                temp = a.yAxis * a.halfSize.y;
                long aProjection2 = AbsProject(ref temp, ref dir);

                temp = a.zAxis * a.halfSize.z;
                long aProjection3 = AbsProject(ref temp, ref dir);

                temp = b.xAxis * b.halfSize.x;
                long bProjection1 = AbsProject(ref temp, ref dir);

                temp = b.yAxis * b.halfSize.y;
                long bProjection2 = AbsProject(ref temp, ref dir);

                temp = b.zAxis * b.halfSize.z;
                long bProjection3 = AbsProject(ref temp, ref dir);

                long sumProjection = aProjection1 + aProjection2 + aProjection3 + bProjection1 + bProjection2 + bProjection3;

                if (tProjection > sumProjection)
                {
                    isCollsion = false;
                    break;
                }
            }

            return isCollsion;
        }

        /// <summary>
        /// Returns the absolute value of the dot product, so the side of the axis does not matter.
        /// </summary>
        static long AbsProject(ref LSVector v, ref LSVector dir)
        {
            long rst = Dot(ref v, ref dir);
            if (rst < 0)
            {
                rst = -rst;
            }
            return rst;
        }

        /// <summary>
        /// Plain integer dot product with no rescaling; callers multiply or divide by ScaleFactor
        /// to keep orders consistent.
        /// </summary>
        static long Dot(ref LSVector a, ref LSVector b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        /// <summary>
        /// Candidate axis for the given step: steps 1 to 3 are the axes of a and 4 to 6 the axes of
        /// b. Steps 7 to 15 are a's x, y and z axes, each crossed with b's x, y and z axes in that
        /// nesting order, scaled back by ScaleFactor. An index outside 1..15 gives LSVector.Zero.
        /// </summary>
        static LSVector GetDir(int index, ref CollideBox a, ref CollideBox b)
        {
            LSVector dir = LSVector.Zero;
            switch (index)
            {
                case 1:
                    {
                        dir = a.xAxis;
                        break;
                    }
                case 2:
                    {
                        dir = a.yAxis;
                        break;
                    }
                case 3:
                    {
                        dir = a.zAxis;
                        break;
                    }
                case 4:
                    {
                        dir = b.xAxis;
                        break;
                    }
                case 5:
                    {
                        dir = b.yAxis;
                        break;
                    }
                case 6:
                    {
                        dir = b.zAxis;
                        break;
                    }
                case 7:
                    {
                        dir = LSVector.Cross(a.xAxis, b.xAxis) / ScaleFactor;
                        break;
                    }
                case 8:
                    {
                        dir = LSVector.Cross(a.xAxis, b.yAxis) / ScaleFactor;
                        break;
                    }
                case 9:
                    {
                        dir = LSVector.Cross(a.xAxis, b.zAxis) / ScaleFactor;
                        break;
                    }
                case 10:
                    {
                        dir = LSVector.Cross(a.yAxis, b.xAxis) / ScaleFactor;
                        break;
                    }
                case 11:
                    {
                        dir = LSVector.Cross(a.yAxis, b.yAxis) / ScaleFactor;
                        break;
                    }
                case 12:
                    {
                        dir = LSVector.Cross(a.yAxis, b.zAxis) / ScaleFactor;
                        break;
                    }
                case 13:
                    {
                        dir = LSVector.Cross(a.zAxis, b.xAxis) / ScaleFactor;
                        break;
                    }
                case 14:
                    {
                        dir = LSVector.Cross(a.zAxis, b.yAxis) / ScaleFactor;
                        break;
                    }
                case 15:
                    {
                        dir = LSVector.Cross(a.zAxis, b.zAxis) / ScaleFactor;
                        break;
                    }
            }
            return dir;
        }
    }
    /// <summary>
    /// A box as tested here: centre pos, three axis vectors, and halfSize, whose x, y and z
    /// components are the half extents along xAxis, yAxis and zAxis.
    /// </summary>
    [Snapshot]
    struct CollideBox
    {
        public LSVector pos;
        public LSVector xAxis;
        public LSVector yAxis;
        public LSVector zAxis;
        public LSVector halfSize;
        /// <summary>
        /// Assigns the five vectors to the fields in the same order as the Intersects parameters.
        /// </summary>
        public CollideBox(ref LSVector pos, ref LSVector x, ref LSVector y, ref LSVector z, ref LSVector halfSize)
        {
            this.pos = pos;
            xAxis = x;
            yAxis = y;
            zAxis = z;
            this.halfSize = halfSize;
        }
    }
}
namespace BattleLogic
{
    /// <summary>
    /// Per-entity helper for the prediction world. It keeps the visual offset left by a rollback
    /// and per-frame records of the animations, audio and effects played.
    /// </summary>
    public class LSPredictHandler : LSLogicComponent
    {
        /// <summary>
        /// Smallest step that CalPredictLerp removes from each component of lerpLength per call.
        /// </summary>
        LSVector lerp = new LSVector(50, 50, 50);
        /// <summary>
        /// Remaining offset from the corrected position to where the entity was shown before the
        /// rollback; zero when nothing is left to smooth.
        /// </summary>
        public LSVector lerpLength;
        /// <summary>
        /// Position shown before the rollback, written by Record_Rollback_Before and read by
        /// Do_Rollback_After.
        /// </summary>
        public LSVector predictErrorPos;
        /// <summary>
        /// Maps a frame index to the animation names recorded during prediction at that frame.
        /// </summary>
        Dictionary<int, List<string>> dictAnimRecorder = new Dictionary<int, List<string>>();

        Dictionary<int, List<string>> dictAudioRecorder = new Dictionary<int, List<string>>();
        Dictionary<int, List<string>> dictEffectRecorder = new Dictionary<int, List<string>>();

        public override void InitOnGetFromPool(object param)
        {
        }
        public override void ResetOnRecycleByPool()
        {
        }
        /// <summary>
        /// Clears the animation record when the component leaves the world.
        /// </summary>
        public override void DetachFromWorld()
        {
            base.DetachFromWorld();
            dictAnimRecorder.Clear();
        }

        /// <summary>
        /// Shrinks lerpLength toward zero, component by component, and returns what remains. Each
        /// step is the larger of lerp and the magnitude of the last movement, and a component
        /// smaller than its step snaps to 0. Example: lerpLength.x 120 with lastDeltaPos.x 30 uses
        /// a step of 50, going 120 → 70 → 20 → 0 over three calls. With lastDeltaPos.x 80 the step
        /// is 80, going 120 → 40 → 0.
        /// </summary>
        public LSVector CalPredictLerp(LSVector lastDeltaPos)
        {
            long tempX = 0;
            long tempY = 0;
            long tempZ = 0;

            if (lerpLength.x != 0)
            {
                long fCompare = lerp.x;
                if (LSMathUtil.Abs(lastDeltaPos.x) > fCompare)
                    fCompare = LSMathUtil.Abs(lastDeltaPos.x);

                if (LSMathUtil.Abs(lerpLength.x) < fCompare)
                {
                    lerpLength.x = 0;
                }
                else
                {
                    // With integer division, lerpLength.x / |lerpLength.x| is ±1, so the step is
                    // taken in the sign of the remaining offset.
                    tempX = ((lerpLength.x / LSMathUtil.Abs(lerpLength.x)) * fCompare);
                    lerpLength.x -= tempX;
                }
            }
            if (lerpLength.y != 0)
            {
                long fCompare = lerp.y;
                if (LSMathUtil.Abs(lastDeltaPos.y) > fCompare)
                    fCompare = LSMathUtil.Abs(lastDeltaPos.y);

                if (LSMathUtil.Abs(lerpLength.y) < fCompare)
                {
                    lerpLength.y = 0;
                }
                else
                {
                    tempY = ((lerpLength.y / LSMathUtil.Abs(lerpLength.y)) * fCompare);
                    lerpLength.y -= tempY;
                }
            }
            if (lerpLength.z != 0)
            {
                long fCompare = lerp.z;
                if (LSMathUtil.Abs(lastDeltaPos.z) > fCompare)
                    fCompare = LSMathUtil.Abs(lastDeltaPos.z);

                if (LSMathUtil.Abs(lerpLength.z) < fCompare)
                {
                    lerpLength.z = 0;
                }
                else
                {
                    tempZ = ((lerpLength.z / LSMathUtil.Abs(lerpLength.z)) * fCompare);
                    lerpLength.z -= tempZ;
                }
            }

            return lerpLength;
        }
        /// <summary>
        /// True while any component of the offset is left to smooth.
        /// </summary>
        public bool HasPosLerp()
        {
            return (lerpLength.x != 0 || lerpLength.y != 0 || lerpLength.z != 0);
        }

        /// <summary>
        /// Must run before the rollback re-simulates. It captures where the entity is shown, its
        /// position plus any unfinished offset, and clears the offset so the new one starts from
        /// that point.
        /// </summary>
        public void Record_Rollback_Before()
        { 
            predictErrorPos = Parent.Transform.Pos + lerpLength;
            lerpLength = LSVector.Zero;
            if (Parent.bPredict_Visual_Log)
            {

                LSLog.LogFormat(LSLogTag.Default, "frame:{0} buddyName:{1} Record_Rollback_Before predictErrorPos:{2} pos:{3} lerpLength:{4}", Parent.EntityWorld.GetFrameIndex(), Parent.GetBuddyName(),
         predictErrorPos, Parent.Transform.Pos, Parent.PredictHandler.lerpLength);

            }

        }
        /// <summary>
        /// Runs after the rollback: lerpLength becomes the shown position minus the corrected one,
        /// and CalPredictLerp then reduces it over later calls. Example: shown at (100,0,0) and
        /// corrected to (40,0,0) gives lerpLength (60,0,0).
        /// </summary>
        public void Do_Rollback_After()
        {
            lerpLength = predictErrorPos - Parent.Transform.Pos;

            // Frame gap between the predict and main worlds; it is used only in the log line.
            int delata = game.Predict_EntityWorld.GetFrameIndex() - game.Main_EntityWorld.GetFrameIndex();
            if (Parent.bPredict_Visual_Log) 
                LSLog.LogFormat(LSLogTag.Default, "frame:{0} buddyName:{1} Do_Rollback_After predictErrorPos:{2} pos:{3} lerpLength:{4} lerp({5},{6},{7}) deltaFrame:{8}", Parent.EntityWorld.GetFrameIndex(), Parent.GetBuddyName(),
                    predictErrorPos, Parent.Transform.Pos, Parent.PredictHandler.lerpLength, lerp.x, lerp.y, lerp.z, delata);

        }


        /// <summary>
        /// Returns true only in the prediction world and within rollback range, when animName was
        /// already recorded at this frame or either of the next two. Records at later frame numbers
        /// exist when the world re-simulates from an earlier frame. Example: a name recorded at 105
        /// is found again when frame 103 checks 103 to 105.
        /// </summary>
        public bool CheckAnimRepeat(string animName)
        {
            if (!Parent.IsPrediction())
            {
                //不是预测帧
                return false;
            }
            if (!game.IsInRollbackRange())
            {
                //不在回滚范围
                return false;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            for (int i = frame; i < frame + 3; i++)
            {
                List<string> listAnimName;
                if (dictAnimRecorder.TryGetValue(i, out listAnimName))
                {
                    if (listAnimName.Contains(animName))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Records animName under the current frame, once per frame, only in the prediction world;
        /// the lists are kept until DetachFromWorld.
        /// </summary>
        public void DoRecordAnim(string animName)
        {
            if (!Parent.IsPrediction())
            {
                return;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            List<string> listAnimName;
            if (!dictAnimRecorder.TryGetValue(frame, out listAnimName))
            {
                listAnimName = new List<string>();
                dictAnimRecorder.Add(frame, listAnimName);
            }
            if (!listAnimName.Contains(animName))
            {
                listAnimName.Add(animName);
            }
        }


        /// <summary>
        /// Works like CheckAnimRepeat, but the window is five frames: the current one and the next
        /// four.
        /// </summary>
        public bool CheckAudioRepeat(string strAudioID)
        {
            if (!Parent.IsPrediction())
            {
                //不是预测帧
                return false;
            }
            if (!game.IsInRollbackRange())
            {
                //不在回滚范围
                return false;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            for (int i = frame; i < frame + 5; i++)
            {

                List<string> listAudioName;
                if (dictAudioRecorder.TryGetValue(i, out listAudioName))
                {
                    if (listAudioName.Contains(strAudioID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Records an audio id under the current frame, once per frame, only in the prediction
        /// world.
        /// </summary>
        public void DoRecordAudio(string strAudioID)
        {
            if (!Parent.IsPrediction())
            {
                return;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            List<string> listAudioName;
            if (!dictAudioRecorder.TryGetValue(frame, out listAudioName))
            {
                listAudioName = new List<string>();
                dictAudioRecorder.Add(frame, listAudioName);
            }
            if (!listAudioName.Contains(strAudioID))
            {
                listAudioName.Add(strAudioID);
            }
        }


        /// <summary>
        /// Works like CheckAnimRepeat with a three-frame window, but reads the effect record.
        /// </summary>
        public bool CheckEffectRepeat(string nEffectID)
        {
            if (!Parent.IsPrediction())
            {
                //不是预测帧
                return false;
            }
            if (!game.IsInRollbackRange())
            {
                //不在回滚范围
                return false;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            for (int i = frame; i < frame + 3; i++)
            {

                List<string> listEffectID;
                if (dictEffectRecorder.TryGetValue(i, out listEffectID))
                {
                    if (listEffectID.Contains(nEffectID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// The effect record is cleared when another frame records, so it only ever holds the latest
        /// frame that recorded an effect.
        /// </summary>
        public void DoRecordEffect(string nEffectID)
        {
            if (!Parent.IsPrediction())
            {
                return;
            }
            int frame = Parent.EntityWorld.GetFrameIndex();
            if (!dictEffectRecorder.ContainsKey(frame))
                dictEffectRecorder.Clear();
            List<string> listEffectID;
            if (!dictEffectRecorder.TryGetValue(frame, out listEffectID))
            {
                listEffectID = new List<string>();
                dictEffectRecorder.Add(frame, listEffectID);
            }
            if (!listEffectID.Contains(nEffectID))
            {
                listEffectID.Add(nEffectID);
            }
        }
    }
}
