// Stand-in for Unity's Renderer family (UnityEngine): plain, holds materials and settings; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal Material[] sharedMats;
        internal bool instanced;
        bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        /// <summary>
        /// True when enabled and the object is active, unlike Unity, where it means some camera
        /// sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabledFlag && gameObject != null && gameObject.activeFlag; } }
        /// <summary>
        /// A zero-size box at the transform position, unlike Unity, whose bounds enclose the drawn
        /// geometry in world space.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        Material[] Shared()
        {
            if (sharedMats == null || sharedMats.Length == 0) sharedMats = new Material[] { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
            return sharedMats;
        }

        public Material sharedMaterial
        {
            get { return Shared()[0]; }
            set { sharedMats = new Material[] { value }; instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])Shared().Clone(); }
            set { sharedMats = value == null ? null : (Material[])value.Clone(); instanced = false; }
        }

        // As Unity: the first read makes this renderer its own copies of the shared materials.
        public Material material
        {
            get { Instance(); return sharedMats[0]; }
            set { sharedMats = new Material[] { value }; instanced = true; }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])sharedMats.Clone(); }
            set { sharedMats = value == null ? null : (Material[])value.Clone(); instanced = true; }
        }

        void Instance()
        {
            Material[] s = Shared();
            if (instanced) return;
            for (int i = 0; i < s.Length; i++)
                if (s[i] != null)
                {
                    Material m = new Material(s[i]);
                    m.name = s[i].name + " (Instance)";
                    s[i] = m;
                }
            instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3>();
        public bool useWorldSpace { get; set; } = true;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetVertexCount(int count)
        {
            while (points.Count < count) points.Add(Vector3.zero);
            if (points.Count > count) points.RemoveRange(count, points.Count - count);
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; }
    }
}
