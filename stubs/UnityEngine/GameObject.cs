// Stand-in for Unity's GameObject (UnityEngine): components, Find by name/path/tag, messages, Unity 3.x activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool dontDestroy;
        Transform trans;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            trans = new Transform();
            trans.go = this;
            this.components.Add(trans);
            EngineHost.Register(this);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return tagName; }
            // Any string is accepted here, and null or empty becomes Untagged, whereas Unity
            // throws a UnityException when the tag is not defined in the project.
            set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool CompareTag(string tag) { return tagName == tag; }

        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        // Unity 3.x: 'active' is the object's own flag.
        public bool active
        {
            get { return activeFlag; }
            set { EngineHost.SetActive(this, value); }
        }


        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; t != null; t = t.parentTransform)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        public void SetActive(bool value) { EngineHost.SetActive(this, value); }

        public void SetActiveRecursively(bool state)
        {
            EngineHost.SetActive(this, state);
            foreach (Transform child in trans.ChildrenSnapshot()) child.go.SetActiveRecursively(state);
        }

        // ---- shortcut properties (Unity 3.x) ----
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        // ---- components ----
        public Component AddComponent(Type componentType)
        {
            return EngineHost.AddComponent(this, componentType);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type t = EngineHost.FindType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent: no script class named '" + className + "'");
                return null;
            }
            return AddComponent(t);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> r = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            return r.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            if (includeInactive || activeFlag)
            {
                foreach (Component c in components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        into.Add(c);
                        if (firstOnly) return;
                    }
                }
            }
            foreach (Transform child in trans.children)
            {
                child.go.CollectInChildren(type, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, false, r, true);
            return r.Count > 0 ? r[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            List<Component> r = new List<Component>();
            CollectInChildren(typeof(T), false, r, true);
            return r.Count > 0 ? (T)(object)r[0] : default(T);
        }

        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(type, includeInactive, r, false);
            return r.ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> r = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, r, false);
            T[] a = new T[r.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)r[i];
            return a;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = Messages.SendToObject(this, methodName, value, true);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(this, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject g, string methodName, object parameter)
        {
            bool got = false;
            if (g.activeFlag && !g.destroyed) got |= Messages.SendToObject(g, methodName, parameter, false);
            foreach (Transform child in g.trans.ChildrenSnapshot()) got |= Broadcast(child.go, methodName, parameter);
            return got;
        }

        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = trans; t != null; t = t.parentTransform)
                if (t.go.activeFlag && !t.go.destroyed) got |= Messages.SendToObject(t.go, methodName, value, false);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- static finds (scene objects, active only) ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject g in EngineHost.LiveObjects())
                    if (g.activeFlag && g.name == name) return g;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (GameObject g in EngineHost.LiveObjects())
            {
                if (g.name != first) continue;
                if (rooted && g.trans.parentTransform != null) continue;
                GameObject found = g;
                if (!string.IsNullOrEmpty(rest))
                {
                    Transform t = g.trans.Find(rest);
                    found = t == null ? null : t.go;
                }
                if (found != null && found.activeFlag) return found;
            }
            return null;
        }


        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in EngineHost.LiveObjects())
                if (g.activeFlag && g.tagName == tag) return g;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in EngineHost.LiveObjects())
                if (g.activeFlag && g.tagName == tag) r.Add(g);
            return r.ToArray();
        }
    }
}
