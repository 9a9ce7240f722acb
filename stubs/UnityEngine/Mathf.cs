// Stand-in for Unity's UnityEngine.Mathf (float math helpers as Unity documents them).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI / 180f;

        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }
        public static int Max(int a, int b) { return a > b ? a : b; }
        /// <summary>Halves round to the even neighbour, as in Unity (2.5 -> 2, 3.5 -> 4).</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static int Clamp(int value, int min, int max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
        public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }
        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }

        /// <summary>Eases from one value to the other with zero slope at both ends (Hermite curve of t, clamped to 0..1).</summary>
        public static float SmoothStep(float from, float to, float t)
        {
            float s = Clamp01(t);
            return from + (to - from) * s * s * (3f - 2f * s);
        }

        /// <summary>True when a and b differ by no more than a few float steps of the larger of them.</summary>
        public static bool Approximately(float a, float b)
        {
            return a == b || Abs(a - b) < 4f * 1.1920929E-07f * Max(Abs(a), Abs(b));
        }
    }
}
