// Stand-in for Unity's Instantiate copying (UnityEngine internals): clones a hierarchy, copies serialized fields, remaps references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal sealed class Place
        {
            public Vector3 position;
            public Quaternion rotation;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Place place)
        {
            if (Object.IsNull(original))
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject root = original as GameObject;
            if (root == null && original is Component) root = ((Component)original).gameObject;
            if (root == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<MonoBehaviour> toWake = new List<MonoBehaviour>();
            EngineHost.BeginDefer();
            try
            {
                GameObject cloneRoot = CopyObject(root, null, map);
                foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
                {
                    Component src = kv.Key as Component;
                    if (src == null || src is Transform) continue;
                    CopyFields(src, (Component)kv.Value, map);
                    if (kv.Value is MonoBehaviour) toWake.Add((MonoBehaviour)kv.Value);
                }
                cloneRoot.name = root.name + "(Clone)";
                if (place != null)
                {
                    cloneRoot.transform.position = place.position;
                    cloneRoot.transform.rotation = place.rotation;
                }
                else
                {
                    cloneRoot.transform.position = root.transform.position;
                    cloneRoot.transform.rotation = root.transform.rotation;
                }
                foreach (MonoBehaviour mb in toWake) EngineHost.QueueAwake(mb);
            }
            finally { EngineHost.EndDefer(); }
            return map[original];
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeFlag = src.activeFlag;
            if (parent != null) dst.transform.SetParent(parent, false);
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = EngineHost.Attach(dst, c.GetType());
            }
            foreach (Transform child in src.transform.children)
                if (!child.go.destroyed) CopyObject(child.go, dst.transform, map);
            return dst;
        }

        static bool IsEngineType(Type t)
        {
            return t.Namespace == "UnityEngine" && !typeof(MonoBehaviour).IsAssignableFrom(t);
        }

        // Scripts: serialized fields (public or [SerializeField], not [NonSerialized]); engine components: all their fields.
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool engine = IsEngineType(src.GetType());
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    object v = f.GetValue(src);
                    bool ok;
                    object nv = Convert(v, f.FieldType, map, 0, out ok);
                    if (ok) f.SetValue(dst, nv);
                    else if (engine) f.SetValue(dst, v);
                }
            }
            Behaviour sb = src as Behaviour;
            if (sb != null) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t)
                && !t.IsArray && !t.IsAbstract;
        }

        // The value as the clone holds it; ok=false when Unity would not serialize such a value.
        static object Convert(object v, Type declared, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            // A null value stays null in the clone here; Unity's serializer gives the clone an
            // empty array or list, or a new instance of a [Serializable] class, in its place.
            if (v == null) return null;
            if (v is Object)
            {
                if (!typeof(Object).IsAssignableFrom(declared)) { ok = false; return null; }
                Object o = (Object)v;
                Object mapped;
                if (map.TryGetValue(o, out mapped)) return mapped;
                return o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            // Every struct is copied here; Unity copies only its own struct types and
            // [Serializable] ones, and leaves a script's other struct fields at their defaults.
            if (t.IsValueType) return v;
            if (depth > 7) { ok = false; return null; }
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) { ok = false; return null; }
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool eok;
                    object e = Convert(a.GetValue(i), t.GetElementType(), map, depth + 1, out eok);
                    if (!eok) { ok = false; return null; }
                    na.SetValue(e, i);
                }
                return na;
            }
            // Lists and arrays are copied here even when nested in one another; Unity's serializer
            // skips a list or array whose elements are themselves lists or arrays.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList nl = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object x in l)
                {
                    bool eok;
                    object e = Convert(x, et, map, depth + 1, out eok);
                    if (!eok) { ok = false; return null; }
                    nl.Add(e);
                }
                return nl;
            }
            if (IsSerializableClass(t))
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(Fields))
                    {
                        if (f.IsLiteral || f.IsInitOnly || !IsSerialized(f)) continue;
                        bool fok;
                        object fv = Convert(f.GetValue(v), f.FieldType, map, depth + 1, out fok);
                        if (fok) f.SetValue(n, fv);
                    }
                return n;
            }
            ok = false;
            return null;
        }
    }
}
