// Stand-in for Unity's QualitySettings and RenderSettings (UnityEngine): plain, holds what is set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 0;
        public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
        public static int vSyncCount { get; set; }
        public static int antiAliasing { get; set; }
        public static int pixelLightCount { get; set; }
        public static int masterTextureLimit { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static Color ambientLight { get; set; } = Color.gray;
        public static Material skybox { get; set; }
    }
}
