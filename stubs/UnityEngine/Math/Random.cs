// Stand-in for Unity's Random (UnityEngine): a seeded pseudo-random source with Unity's ranges.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static int s_Seed = Environment.TickCount;
        /// <summary>
        /// Values come from System.Random, so a given seed yields a different sequence here than
        /// Unity's own generator yields for that seed.
        /// </summary>
        private static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set { s_Seed = value; s_Rng = new System.Random(value); }
        }

        // Float in [0, 1], both ends included.
        public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }

        // Float in [min, max], both ends included.
        public static float Range(float min, float max) { return min + (max - min) * value; }

        // Int in [min, max), max excluded (returns min when max <= min).
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return s_Rng.Next(min, max);
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float t = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
                return new Vector3(r * (float)Math.Cos(t), r * (float)Math.Sin(t), z);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float t = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(value);
                return new Vector2(r * (float)Math.Cos(t), r * (float)Math.Sin(t));
            }
        }

        public static Quaternion rotation
        {
            get
            {
                // Uniform random unit quaternion.
                float u1 = value, u2 = Range(0f, 2f * Mathf.PI), u3 = Range(0f, 2f * Mathf.PI);
                float a = (float)Math.Sqrt(1f - u1), b = (float)Math.Sqrt(u1);
                return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
            }
        }
    }
}
