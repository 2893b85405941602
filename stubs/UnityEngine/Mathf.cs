// Stands in for the Unity engine's UnityEngine.Mathf: float maths helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Float maths helpers with the engine's rounding (halves go to the even number).
    /// </summary>
    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;

        /// <summary>
        /// Nearest whole number; a half goes to the even one (2.5 gives 2, 3.5 gives 4).
        /// </summary>
        public static float Round(float f)
        {
            return MathF.Round(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)MathF.Round(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min)
                return min;
            if (value > max)
                return max;
            return value;
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0f, 1f);
        }

        /// <summary>
        /// Linear interpolation from a to b; t is clamped to [0, 1].
        /// </summary>
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }
    }
}
