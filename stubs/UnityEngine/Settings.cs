// Stand-in for Unity's QualitySettings and RenderSettings (UnityEngine): plain, holds what is set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 0;
        /// <summary>
        /// Only stores the index; applies nothing.
        /// </summary>
        public static void SetQualityLevel(int index) { level = index; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Material skybox { get; set; }
    }
}
