// Stand-in for Unity's Light and Gizmos (UnityEngine): plain; gizmos draw nothing.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
