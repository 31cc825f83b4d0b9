// Stand-in for Unity's Material and Shader (UnityEngine): plain, keeps colours, textures and floats by property name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        /// <summary>
        /// The shader source in contents is ignored and Diffuse is used, whereas Unity builds the
        /// material from that source.
        /// </summary>
        public Material(string contents) { shader = Shader.Find("Diffuse"); }

        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
        }

        internal override Object CloneObject() { return new Material(this); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name yields a shader here, created and cached on first use, unlike Unity, which
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; shaders[name] = s; }
            return s;
        }
    }
}
