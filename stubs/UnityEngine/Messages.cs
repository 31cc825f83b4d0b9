// Stand-in for Unity's script message dispatch (UnityEngine internals): finds a method by name (private too) and calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

        // The most derived method of that name taking 0 or 1 argument (1 preferred when an argument is given).
        internal static MethodInfo Find(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            MethodInfo found;
            if (cache.TryGetValue(key, out found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    else if (n == 1 && one == null) one = m;
                }
                if (zero != null || one != null) break;
            }
            found = withArg ? (one ?? zero) : (zero ?? one);
            cache[key] = found;
            return found;
        }

        static object Convert(object arg, Type to)
        {
            if (arg == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(arg)) return arg;
            try
            {
                if (to.IsEnum) return Enum.ToObject(to, arg);
                if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(to)) return System.Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception) { }
            return arg;
        }

        // Calls the method; exceptions are logged as Unity does, and the game goes on.
        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new object[] { Convert(arg, ps[0].ParameterType) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                EngineHost.LogException(e);
            }
            return null;
        }

        // As Invoke, and a method returning IEnumerator runs as a coroutine of the target.
        internal static void Call(MonoBehaviour target, MethodInfo m, object arg)
        {
            IEnumerator e = Invoke(target, m, arg) as IEnumerator;
            if (e != null) Coroutines.Start(target, e, m.Name);
        }

        internal static bool CallIfExists(MonoBehaviour target, string name, object arg, bool withArg)
        {
            MethodInfo m = Find(target.GetType(), name, withArg);
            if (m == null) return false;
            Call(target, m, arg);
            return true;
        }

        // SendMessage to every script on the object (disabled ones too, as Unity does).
        internal static bool SendToObject(GameObject go, string name, object arg, bool checkActive)
        {
            if (checkActive && !go.activeFlag) return false;
            bool got = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                MethodInfo m = Find(mb.GetType(), name, arg != null);
                if (m == null) continue;
                got = true;
                Call(mb, m, arg);
            }
            return got;
        }
    }
}
