// Stand-in for Unity's textures (UnityEngine): plain, a size only; no pixels are drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; } = 1;
        public int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }
}
