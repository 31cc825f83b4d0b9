// Stand-in for Unity's textures (UnityEngine): plain, size and settings only; no pixels are drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; }

        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) { return Color.white; }
        public void Apply() { }
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
        public void Release() { }
    }
}
