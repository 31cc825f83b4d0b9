// Stand-in for Unity's physics (UnityEngine): colliders and rigidbodies hold what is set; queries hit nothing.
namespace UnityEngine
{
    public static class Physics
    {
        public const int kDefaultRaycastLayers = -5;
        public const int kAllLayers = -1;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public const int IgnoreRaycastLayer = 4;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray) { return false; }
        public static bool Raycast(Ray ray, float distance) { return false; }
        public static bool Raycast(Ray ray, float distance, int layerMask) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return new RaycastHit[0]; }
        public static bool Linecast(Vector3 start, Vector3 end) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius) { return false; }
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layermask) { return false; }
        public static bool CheckSphere(Vector3 position, float radius) { return false; }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) { return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius) { return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return new Collider[0]; }
        public static void IgnoreCollision(Collider collider1, Collider collider2) { }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public int triangleIndex { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public Collider thisCollider { get; set; }
        public Collider otherCollider { get; set; }
    }

    public class Collision
    {
        public Vector3 relativeVelocity { get; set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
        public Bounds bounds { get { return new Bounds(transform.position, Size()); } }
        internal virtual Vector3 Size() { return Vector3.zero; }
        public Vector3 ClosestPointOnBounds(Vector3 position) { return transform.position; }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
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

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public bool smoothSphereCollisions { get; set; }
    }

    public sealed class PhysicMaterial : Object
    {
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) { transform.position = position; }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        public void AddForce(Vector3 force) { }
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddRelativeForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
        public void AddRelativeTorque(Vector3 torque) { }
        public void Sleep() { }
        public void WakeUp() { }
        public bool IsSleeping() { return false; }
    }

    public struct LayerMask
    {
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

        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] ?? "" : ""; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (names[i] == layerName) return i;
            return -1;
        }
    }
}
