// Stand-in for Unity's Object (UnityEngine): name, Instantiate (clone), Destroy at end of frame, fake-null of destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        internal int instanceId = nextId++;
        internal bool destroyed;
        internal bool isAsset;
        string objectName = "";

        public string name
        {
            get
            {
                Component c = this as Component;
                if (!ReferenceEquals(c, null) && !ReferenceEquals(c.go, null)) return c.go.name;
                return objectName;
            }
            set
            {
                Component c = this as Component;
                if (!ReferenceEquals(c, null) && !ReferenceEquals(c.go, null)) c.go.name = value;
                else objectName = value ?? "";
            }
        }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(other, null)) return IsNull(this);
            Object o = other as Object;
            if (ReferenceEquals(o, null)) return false;
            return this == o;
        }

        public override int GetHashCode() { return instanceId; }

        // The copy Instantiate makes of a non-GameObject object (a ScriptableObject, material...).
        internal virtual Object CloneObject()
        {
            Object copy = (Object)MemberwiseClone();
            copy.NewIdentity();
            return copy;
        }

        internal void NewIdentity() { instanceId = nextId++; destroyed = false; isAsset = false; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, new Cloner.Place { position = position, rotation = rotation });
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>
        /// allowDestroyingAssets is ignored here, unlike Unity, which refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineHost.SceneObjects(type)) return o;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineHost.SceneObjects(type).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> all = EngineHost.SceneObjects(typeof(T));
            T[] r = new T[all.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)all[i];
            return r;
        }
    }
}
