using System;
using System.Reflection;
using GameData;
using Xunit;

namespace BattleLogic.Tests
{
    /// <summary>The maths, counters and random numbers that movement, collision and lockstep rest on.</summary>
    public class RulesTests
    {
        /// <summary>Normalising keeps the direction and gives length 10000, also for the small vectors the joystick turns into; zero stays zero.</summary>
        [Theory]
        [InlineData(30000, 40000, 0)]
        [InlineData(1, 1, 0)]
        [InlineData(70, 0, -71)]
        public void NormalizeGivesUnitLengthSameDirection(long x, long y, long z)
        {
            LSVector v = new LSVector(x, y, z).normalized;
            Assert.InRange(v.magnitude, 9990, 10010);
            double scale = Math.Sqrt(x * x + y * y + z * z) / 10000.0;
            Assert.InRange(v.x * scale, x - 1.0, x + 1.0);
            Assert.InRange(v.y * scale, y - 1.0, y + 1.0);
            Assert.InRange(v.z * scale, z - 1.0, z + 1.0);
            Assert.Equal(LSVector.Zero, LSVector.Zero.normalized);
        }

        /// <summary>Distance and the integer square root it uses are exact (floored) up to battle-sized coordinates.</summary>
        [Theory]
        [InlineData(0, 0, 0, 30000, 40000, 0, 50000)]
        [InlineData(0, 0, 0, 1, 1, 1, 1)]
        [InlineData(0, 0, 0, 1000000000, 0, 0, 1000000000)]
        [InlineData(0, 0, 0, 999999999, 999999999, 0, 1414213560)]
        public void DistanceIsFlooredExact(long ax, long ay, long az, long bx, long by, long bz, long expected)
        {
            Assert.Equal(expected, LSVector.Distance(new LSVector(ax, ay, az), new LSVector(bx, by, bz)));
            Assert.Equal(expected, LSVector.Distance(new LSVector(bx, by, bz), new LSVector(ax, ay, az)));
        }

        private static readonly MethodInfo[] s_intersects = Array.ConvertAll(new[] { "Intersects1", "Intersects2" },
            name => typeof(LSEntityWorld).Assembly.GetType("BattleLogic.CollisionDetect").GetMethod(name));

        /// <summary>The box-overlap test of collision (both forms): overlapping and touching boxes collide, separated ones do not, also with one box turned 45 degrees.</summary>
        [Theory]
        [InlineData(9999, 0, false, true)]
        [InlineData(10000, 0, false, true)]
        [InlineData(10001, 0, false, false)]
        [InlineData(0, 10001, false, false)]
        [InlineData(8000, 8000, true, true)]
        [InlineData(9000, 9000, true, false)]
        public void BoxesCollideUnlessSeparated(long dx, long dz, bool turned, bool expected)
        {
            LSVector extents = new LSVector(5000, 5000, 5000);
            LSVector y = new LSVector(0, 10000, 0);
            LSVector bx = turned ? new LSVector(7071, 0, 7071) : new LSVector(10000, 0, 0);
            LSVector bz = turned ? new LSVector(-7071, 0, 7071) : new LSVector(0, 0, 10000);
            foreach (MethodInfo intersects in s_intersects)
            {
                object[] args = { LSVector.Zero, new LSVector(10000, 0, 0), y, new LSVector(0, 0, 10000), extents,
                    new LSVector(dx, 0, dz), bx, y, bz, extents };
                Assert.True(expected == (bool)intersects.Invoke(null, args), intersects.Name);
            }
        }

        /// <summary>LSCounter runs out on the n-th update and stays out until reset; a count of 0 is out at once.</summary>
        [Fact]
        public void CounterCountsDownFrames()
        {
            LSCounter counter = new LSCounter(3);
            Assert.False(counter.Update());
            Assert.False(counter.Update());
            Assert.True(counter.Update());
            Assert.True(counter.Update());
            counter.Reset(0);
            Assert.True(counter.Update());
        }

        private static int[] Draws(LSRandom random)
        {
            int[] draws = new int[200];
            for (int i = 0; i < draws.Length; i++)
                draws[i] = random.Range(-3, 4);
            return draws;
        }

        /// <summary>One seed gives one sequence (another seed another), draws cover [min, max) and no more, and an overwritten generator continues its source's sequence.</summary>
        [Fact]
        public void RandomIsSeededAndCopiedByOverwrite()
        {
            int[] draws = Draws(new LSRandom(null, 20261213));
            Assert.Equal(draws, Draws(new LSRandom(null, 20261213)));
            Assert.NotEqual(draws, Draws(new LSRandom(null, 20261214)));
            for (int n = -3; n <= 3; n++)
                Assert.Contains(n, draws);
            Assert.All(draws, n => Assert.InRange(n, -3, 3));
            Assert.Equal(5, new LSRandom(null, 1).Range(5, 5));

            LSRandom source = new LSRandom(null, 7);
            source.Range(0, 10);
            LSRandom copy = new LSRandom();
            OverwriteManager.OverwriteCaches.Clear();
            copy.Overwrite(source);
            Assert.Equal(Draws(source), Draws(copy));
        }
    }
}
