// Stand-in for Unity's AssetBundle, TextAsset and Font (UnityEngine): a bundle hands back blank placeholders named as asked.
using System;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        // A blank object of that type, named name (the bundle's art is not part of this build).
        public Object Load(string name) { return Load(name, typeof(Object)); }

        public Object Load(string name, Type type)
        {
            return Placeholder.Make(name, type);
        }


        public void Unload(bool unloadAllLoadedObjects) { }
        public static AssetBundle CreateFromFile(string path) { return new AssetBundle(); }
    }

    public sealed class AssetBundleRequest : AsyncOperation
    {
        public AssetBundleRequest() { done = true; }
        public Object asset { get; internal set; }
    }

    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; set; } = "";
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text ?? ""); } }
        public override string ToString() { return text; }
    }

    public sealed class Font : Object { }

    // Blank stand-ins of assets that only the Unity project held.
    internal static class Placeholder
    {
        /// A blank object of the asked type named name: a GameObject asset (see EngineHost.MakeAsset), a component on
        /// such a GameObject, a ScriptableObject, or a plain engine object (Texture2D for Texture, ...).
        public static Object Make(string name, Type type)
        {
            if (type == null || type == typeof(Object)) type = typeof(GameObject);
            Object o;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = null;
                EngineHost.Build(() =>
                {
                    go = new GameObject(name);
                    EngineHost.MakeAsset(go);
                });
                if (type == typeof(GameObject)) return go;
                if (type == typeof(Transform)) return go.transform;
                Type ct = type.IsAbstract ? ConcreteOf(type) : type;
                return ct == null ? null : go.AddComponent(ct);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(1, 1);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Diffuse"));
            else if (type.IsAbstract) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { return null; }
            }
            o.name = name;
            return o;
        }

        static Type ConcreteOf(Type t)
        {
            if (t == typeof(Renderer)) return typeof(MeshRenderer);
            if (t == typeof(Collider)) return typeof(BoxCollider);
            return null;
        }
    }
}
