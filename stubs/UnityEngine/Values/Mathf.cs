// Stand-in for UnityEngine.Mathf and UnityEngine.Random. Unity does not run here.

namespace UnityEngine
{
    /// <summary>Float maths in Unity's names.</summary>
    public static class Mathf
    {
        public static float Abs(float f) { return System.Math.Abs(f); }
        public static int Abs(int value) { return System.Math.Abs(value); }
        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Cos(float f) { return (float)System.Math.Cos(f); }
        public static float Log10(float f) { return (float)System.Math.Log10(f); }
    }

    /// <summary>Random numbers; the int Range excludes max, the float Range includes it.</summary>
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (float)generator.NextDouble();
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
    }
}
