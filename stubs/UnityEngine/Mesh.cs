// Stand-in for Unity's Mesh and MeshFilter (UnityEngine): plain, holds the arrays the game sets.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
    }

    public sealed class MeshFilter : Component
    {
        internal Mesh meshValue;
        bool instanced;

        // As Unity: reading 'mesh' makes this filter its own copy of the shared mesh.
        public Mesh mesh
        {
            get
            {
                if (meshValue == null) { meshValue = new Mesh(); instanced = true; }
                else if (!instanced) { meshValue = (Mesh)Object.Instantiate(meshValue); instanced = true; }
                return meshValue;
            }
            set { meshValue = value; instanced = true; }
        }

        public Mesh sharedMesh
        {
            get { return meshValue; }
            set { meshValue = value; instanced = false; }
        }
    }
}
