// Host-facing side of the Unity stand-in (not Unity's API): the player loop, scene loading, assets, input the host feeds.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        // ---- what the host sets ----
        /// Builds the named scene's objects (called by Application.LoadLevel*; Awake runs after it returns).
        public static Action<string> SceneBuilder;
        /// Scene names in build order (Application.LoadLevel(int), Application.loadedLevel); unknown names are appended.
        public static readonly List<string> SceneNames = new List<string>();
        /// What Input.acceleration returns.
        public static Vector3 Acceleration = new Vector3(0f, 0f, -1f);
        /// The fingers on the touch screen this frame: what Input.touches returns.
        public static Touch[] Touches = new Touch[0];
        /// Exceptions thrown by game code the loop caught and logged (as Unity logs them), for tests to check.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        static string dataPath;
        /// Application.persistentDataPath: env GAME_DATA_DIR, else ./data; created on first use.
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataPath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(env) ? "data" : env);
                }
                System.IO.Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value == null ? null : System.IO.Path.GetFullPath(value); PlayerPrefs.Unload(); SystemInfo.Reset(); }
        }

        static Func<string, Type, Object> prefabBuilder;
        /// Asked by Resources.Load for a path with no data file. A GameObject it returns becomes an asset (see MakeAsset);
        /// Awake does not run on what it builds.
        public static Func<string, Type, Object> PrefabBuilder
        {
            get { return prefabBuilder == null ? null : (Func<string, Type, Object>)BuildPrefab; }
            set { prefabBuilder = value; }
        }

        static Object BuildPrefab(string path, Type type)
        {
            Object result = null;
            deferDepth++;
            try { result = prefabBuilder(path, type); }
            finally
            {
                // everything the builder made that is not reachable from a live scene object becomes part of the asset
                GameObject go = result as GameObject;
                if (go == null && result is Component) go = ((Component)result).gameObject;
                if (go != null) MakeAsset(go.transform.root.gameObject);
                deferDepth--;
                if (deferDepth == 0) FlushAwake();
            }
            return result;
        }

        // ---- state ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static int deferDepth;

        sealed class PendingDestroy { public Object obj; public float time; }
        static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();

        sealed class PendingLoad { public string name; public bool additive; public AsyncOperation op; }
        static readonly List<PendingLoad> loadQueue = new List<PendingLoad>();


        public static int Frame { get { return Time.frameCount; } }

        internal static bool IsLoadingLevel { get { return loadQueue.Count > 0; } }

        // ---- registration ----
        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && !g.isAsset) yield return g;
        }


        /// Live root GameObjects (no parent).
        public static GameObject[] RootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in LiveObjects()) if (g.transform.parent == null) r.Add(g);
            return r.ToArray();
        }

        internal static List<Object> SceneObjects(Type type)
        {
            List<Object> r = new List<Object>();
            foreach (GameObject g in LiveObjects())
            {
                if (!g.activeFlag) continue;
                if (type.IsInstanceOfType(g)) { r.Add(g); continue; }
                foreach (Component c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) r.Add(c);
            }
            return r;
        }

        static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            Type t;
            if (typeCache.TryGetValue(name, out t)) return t;
            t = typeof(EngineHost).Assembly.GetType(name);
            if (t == null)
                foreach (Type x in typeof(EngineHost).Assembly.GetTypes())
                    if (x.Name == name) { t = x; break; }
            typeCache[name] = t;
            return t;
        }

        /// Marks a GameObject and its children as an asset (prefab): not in the scene, no Awake/Update,
        /// not found by Find/FindObjectOfType; Object.Instantiate of it makes a live copy. It also marks them active
        /// (an asset runs nothing; the flag is what its copies start with): set active=false afterwards for a part
        /// whose copies must start inactive.
        public static void MakeAsset(GameObject go)
        {
            if (go == null) return;
            go.isAsset = true;
            go.activeFlag = true;
            foreach (Component c in go.components) c.isAsset = true;
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        /// A blank object of the asked type named name: a GameObject asset (see MakeAsset), a component on such a
        /// GameObject, a ScriptableObject, or a plain engine object (a Texture2D for Texture, ...); null if none can be made.
        public static Object MakePlaceholder(string name, Type type) { return Placeholder.Make(name, type); }

        /// Runs build (e.g. making a scene's objects) with Awake/OnEnable held back until it returns, as Unity does
        /// after loading a scene: fields the builder sets are in place when Awake runs.
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally
            {
                deferDepth--;
                if (deferDepth == 0) FlushAwake();
            }
        }

        internal static void BeginDefer() { deferDepth++; }

        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth == 0) FlushAwake();
        }

        static void FlushAwake()
        {
            while (awakeQueue.Count > 0)
            {
                MonoBehaviour[] q = awakeQueue.ToArray();
                awakeQueue.Clear();
                foreach (MonoBehaviour mb in q)
                    if (!mb.destroyed && !mb.go.destroyed && !mb.go.isAsset && mb.go.activeFlag) Awaken(mb);
            }
        }

        // ---- component life ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null) return null;
            if (type == typeof(Transform)) return go.transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type.Name);
                return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && go.GetComponent(req) == null && !req.IsAbstract) AddComponent(go, req);
            Component c = Attach(go, type);
            if (c is MonoBehaviour) QueueAwake((MonoBehaviour)c);
            return c;
        }

        // Creates and attaches the component without running Awake (Instantiate copies fields first).
        internal static Component Attach(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            c.isAsset = go.isAsset;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
            return c;
        }

        internal static void QueueAwake(MonoBehaviour mb)
        {
            if (mb.go.isAsset) return;
            if (deferDepth > 0) { awakeQueue.Add(mb); return; }
            if (mb.go.activeFlag) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (mb.awakeCalled) return;
            mb.awakeCalled = true;
            Messages.CallIfExists(mb, "Awake", null, false);
            if (!mb.destroyed && mb.enabledFlag && mb.go.activeFlag && !mb.enableDelivered)
            {
                mb.enableDelivered = true;
                Messages.CallIfExists(mb, "OnEnable", null, false);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableDelivered) return;
            mb.enableDelivered = false;
            Messages.CallIfExists(mb, "OnDisable", null, false);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeFlag == value) return;
            go.activeFlag = value;
            if (go.isAsset || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (value)
                {
                    if (!mb.awakeCalled)
                    {
                        if (deferDepth > 0) awakeQueue.Add(mb);
                        else Awaken(mb);
                    }
                    else if (mb.enabledFlag && !mb.enableDelivered)
                    {
                        mb.enableDelivered = true;
                        Messages.CallIfExists(mb, "OnEnable", null, false);
                    }
                }
                else
                {
                    Disable(mb);
                    Coroutines.StopAll(mb);
                }
                if (go.activeFlag != value) return;
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.go == null || mb.go.isAsset || !mb.awakeCalled || !mb.go.activeFlag) return;
            if (mb.enabledFlag && !mb.enableDelivered)
            {
                mb.enableDelivered = true;
                Messages.CallIfExists(mb, "OnEnable", null, false);
            }
            else if (!mb.enabledFlag) Disable(mb);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new PendingDestroy { obj = obj, time = Time.time + delay });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { DestroyGameObject(c.go); return; }
                DestroyComponent(c);
                c.go.components.Remove(c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (!mb.go.isAsset)
                {
                    Disable(mb);
                    if (mb.awakeCalled) Messages.CallIfExists(mb, "OnDestroy", null, false);
                }
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
                if (!(c is Transform) && !c.destroyed) DestroyComponent(c);
            foreach (Transform child in go.transform.ChildrenSnapshot()) DestroyGameObject(child.go);
            go.destroyed = true;
            go.transform.destroyed = true;
            Transform parent = go.transform.parentTransform;
            if (parent != null) parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        static void RunDestroys(bool all)
        {
            foreach (PendingDestroy p in destroyQueue.ToArray())
            {
                if (!all && p.time > Time.time) continue;
                destroyQueue.Remove(p);
                if (!Object.IsNull(p.obj)) DestroyNow(p.obj);
            }
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, bool additive)
        {
            PendingLoad p = new PendingLoad { name = name, additive = additive, op = new AsyncOperation() };
            loadQueue.Add(p);
            return p.op;
        }

        internal static int SceneIndex(string name)
        {
            int i = SceneNames.IndexOf(name);
            if (i < 0) { SceneNames.Add(name); i = SceneNames.Count - 1; }
            return i;
        }


        static void DoLoad(string name, bool additive)
        {
            int index = SceneIndex(name);
            if (!additive)
            {
                foreach (GameObject g in RootGameObjects())
                    if (!g.dontDestroy && !g.destroyed) DestroyGameObject(g);
                Application.loadedLevelNameValue = name;
                Application.loadedLevelValue = index;
                Time.levelLoadTime = Time.time;
            }
            if (SceneBuilder != null) Build(() => SceneBuilder(name));
            else Debug.LogWarning("EngineHost.SceneBuilder is not set: scene '" + name + "' is empty");
            SendToAll("OnLevelWasLoaded", index);
        }

        static void RunLoads()
        {
            while (loadQueue.Count > 0)
            {
                PendingLoad p = loadQueue[0];
                try { DoLoad(p.name, p.additive); }
                finally
                {
                    loadQueue.RemoveAt(0);
                    p.op.done = true;
                }
            }
        }

        /// Sends a message to every script of every active scene object (as Unity sends OnLevelWasLoaded and the like).
        public static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && !mb.go.isAsset && mb.go.activeFlag)
                    Messages.CallIfExists(mb, message, arg, arg != null);
        }

        /// The app goes to the background (true) or comes back (false): OnApplicationPause to all.
        public static void Pause(bool paused) { SendToAll("OnApplicationPause", paused); }

        /// The app quits: OnApplicationQuit to all.
        public static void Quit() { SendToAll("OnApplicationQuit", null); }

        // ---- host input ----

        /// Makes the next GUI.Button/GUILayout.Button with that text answer pressed (a Toggle with it flips).
        public static void PressGui(string label) { GUI.Arm(label); }
        /// Types text into the n-th GUI text field (1-based) the next frame draws.
        public static void TypeGui(int field, string text) { GUI.Type(field, text); }

        // ---- the player loop ----
        /// One frame: Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, OnGUI, end-of-frame coroutines,
        /// destroys, then pending level loads.
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            if (Time.deltaTime > 0f) { CallAll("FixedUpdate"); Physics.StepTriggers(); }
            CallAll("Update");
            Invokes.Run();
            Coroutines.Run(false);
            CallAll("LateUpdate");
            RunGui();
            Coroutines.Run(true);
            RunDestroys(false);
            RunLoads();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.awakeCalled && mb.enabledFlag && !mb.go.isAsset && mb.go.activeFlag && !mb.go.destroyed;
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.startCalled || !Runs(mb)) continue;
                    mb.startCalled = true;
                    again = true;
                    Messages.CallIfExists(mb, "Start", null, false);
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.startCalled || !Runs(mb)) continue;
                MethodInfo m = Messages.Find(mb.GetType(), message, false);
                if (m != null && m.GetParameters().Length == 0) Messages.Invoke(mb, m, null);
            }
        }

        static void RunGui()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.startCalled || !Runs(mb)) continue;
                MethodInfo m = Messages.Find(mb.GetType(), "OnGUI", false);
                if (m == null || m.GetParameters().Length != 0) continue;
                Messages.Invoke(mb, m, null);
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

    }
}
