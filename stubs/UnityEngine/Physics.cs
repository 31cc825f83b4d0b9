// Stand-in for Unity's physics (UnityEngine): colliders and rigidbodies hold what is set; queries hit nothing; trigger contacts by bounds.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Every ray, line and capsule query here reports no hit, unlike Unity, which tests them
        /// against the scene's colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, float distance) { return false; }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Linecast(Vector3 start, Vector3 end) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius) { return false; }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask) { return false; }

        // Trigger contacts, as the physics step reports them: when a trigger collider's bounds come to meet another
        // collider's, both objects get OnTriggerEnter with the other collider, once per contact.
        static System.Collections.Generic.HashSet<long> touching = new System.Collections.Generic.HashSet<long>();

        /// <summary>
        /// Only OnTriggerEnter is sent and no Rigidbody is needed, unlike Unity, which also sends
        /// OnTriggerStay and OnTriggerExit and needs a Rigidbody on one of the pair.
        /// </summary>
        internal static void StepTriggers()
        {
            Object[] all = Object.FindObjectsOfType(typeof(Collider));
            System.Collections.Generic.HashSet<long> now = new System.Collections.Generic.HashSet<long>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = (Collider)all[i], b = (Collider)all[j];
                    if ((!a.isTrigger && !b.isTrigger) || !a.enabled || !b.enabled || !a.bounds.Intersects(b.bounds)) continue;
                    long key = ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                    if (a && b) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
                }
            }
            touching = now;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collision
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// Centred on the transform position, ignoring center and rotation, with zero size for
        /// MeshCollider; Unity's bounds are the collider's world-space box.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, Size()); } }
        internal virtual Vector3 Size() { return Vector3.zero; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Size() { return Vector3.Scale(size, transform.lossyScale); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 Size() { Vector3 s = transform.lossyScale; float m = System.Math.Max(s.x, System.Math.Max(s.y, s.z)); return Vector3.one * (2f * radius * m); }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class Rigidbody : Component
    {
        /// <summary>
        /// Stored only; nothing moves the object, unlike Unity's physics step.
        /// </summary>
        public Vector3 velocity { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Fixed names, unlike Unity, which takes layer names from the project's settings.
        /// </summary>
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
            names[8] = "GUI"; names[9] = "TutorialBuyGUI"; names[10] = "TutorialTechGUI"; names[11] = "TutorialSingleGUI";
            names[21] = "Terrain";
        }

        int mask;
        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m = new LayerMask(); m.mask = intVal; return m; }


        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (names[i] == layerName) return i;
            return -1;
        }
    }
}
