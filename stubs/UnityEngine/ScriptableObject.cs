// Stand-in for Unity's ScriptableObject (UnityEngine): a data asset made by CreateInstance (Resources fills its fields).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className)
        {
            Type t = EngineHost.FindType(className);
            if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
            {
                Debug.LogError("Instance of " + className + " couldn't be created: no ScriptableObject class of that name.");
                return null;
            }
            return CreateInstance(t);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable is called here, while Unity calls both on a new instance.
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        internal override Object CloneObject()
        {
            ScriptableObject copy = CreateInstance(GetType());
            Cloner.CopyFields(this, copy, new System.Collections.Generic.Dictionary<Object, Object>(System.Collections.Generic.ReferenceEqualityComparer.Instance));
            return copy;
        }
    }
}
