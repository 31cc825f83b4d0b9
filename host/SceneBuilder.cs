// How the host builds a scene or prefab in place of Unity's scene files: objects by path, the game components on
// them, and every serialized reference the scene would have filled (a public or [SerializeField] field of a
// UnityEngine.Object type) given a blank placeholder of its type, as the inspector would have.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

public class SceneBuilder
{
    // "Class.field" -> path of the object the scene wired there (relative to the component's root, or "/abs").
    public readonly Dictionary<string, string> links = new Dictionary<string, string>();
    // "Class.field" -> the number of placeholders an array field holds.
    public readonly Dictionary<string, int> sizes = new Dictionary<string, int>();
    readonly List<Component> made = new List<Component>();
    readonly List<GameObject> roots = new List<GameObject>();
    readonly bool asset;

    public SceneBuilder(bool asset)
    {
        this.asset = asset;
    }

    // The object at a path ("A/B/C"), made with its parents where missing, with these components.
    public GameObject Add(string path, params Type[] components)
    {
        GameObject go = Find(path, true);
        foreach (Type t in components)
            made.Add(go.GetComponent(t) ?? go.AddComponent(t));
        return go;
    }

    public T Get<T>(string path) where T : Component
    {
        return Find(path, true).GetComponent<T>();
    }

    GameObject Find(string path, bool create)
    {
        string[] names = path.Trim('/').Split('/');
        GameObject current = null;
        foreach (string n in names)
        {
            Transform next = null;
            if (current == null)
            {
                foreach (GameObject r in roots)
                    if (r.name == n)
                        next = r.transform;
            }
            else
                next = current.transform.Find(n);
            if (next == null)
            {
                if (!create)
                    return null;
                GameObject go = NewObject(n);
                if (current == null)
                    roots.Add(go);
                else
                    go.transform.parent = current.transform;
                next = go.transform;
            }
            current = next.gameObject;
        }
        return current;
    }

    static GameObject NewObject(string name)
    {
        return new GameObject(name);
    }

    // Fills the serialized fields of every game component made; the engine runs Awake after the build (see
    // EngineHost.Build), and an asset (prefab) stays asleep for Instantiate to copy.
    public GameObject Finish()
    {
        for (int i = 0; i < made.Count; i++)
            Fill(made[i]);
        if (asset)
            foreach (GameObject r in roots)
                EngineHost.MakeAsset(r);
        return roots.Count > 0 ? roots[0] : null;
    }

    void Fill(Component c)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    continue;
                if (f.IsNotSerialized || f.IsInitOnly)
                    continue;
                object value = f.GetValue(c);
                string key = t.Name + "." + f.Name;
                Type ft = f.FieldType;
                if (f.Name.EndsWith("Prefab") || f.Name.EndsWith("prefab"))
                    continue; // the code loads its prefab from Resources when the scene gave none
                if (links.TryGetValue(key, out string path))
                {
                    f.SetValue(c, Linked(c, path, ft));
                }
                else if (typeof(UIPanelBase).IsAssignableFrom(ft) && (f.Name == "panel" || f.Name == "myPanel") && c.GetComponent(ft) != null)
                {
                    if ((Object)value == null)
                        f.SetValue(c, c.GetComponent(ft));
                }
                else if (typeof(Object).IsAssignableFrom(ft))
                {
                    if ((Object)value == null)
                        f.SetValue(c, Placeholder(c, f.Name, ft));
                }
                else if (ft.IsArray && value != null && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                {
                    Array a = (Array)value;
                    for (int i = 0; i < a.Length; i++)
                        if ((Object)a.GetValue(i) == null)
                            a.SetValue(Placeholder(c, f.Name + i, ft.GetElementType()), i);
                }
                else if (ft.IsArray && value == null)
                {
                    Type et = ft.GetElementType();
                    sizes.TryGetValue(key, out int n);
                    Array a = Array.CreateInstance(et, n);
                    for (int i = 0; i < n; i++)
                        a.SetValue(typeof(Object).IsAssignableFrom(et) ? Placeholder(c, f.Name + i, et) : Blank(et), i);
                    f.SetValue(c, a);
                }
                else if (value == null && ft == typeof(string))
                {
                    f.SetValue(c, string.Empty);
                }
                else if (value == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(ft));
                }
                else if (value == null && ft.IsClass && ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    // Unity makes a serializable class's instance without running a constructor when it has none.
                    f.SetValue(c, ft.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(ft) : RuntimeHelpers.GetUninitializedObject(ft));
                }
            }
        }
    }

    object Linked(Component c, string path, Type ft)
    {
        GameObject go = path.StartsWith("/") ? (Find(path, false) ?? GameObject.Find(path)) : Find(Root(c) + "/" + path, true);
        if (go == null)
            return null;
        if (ft == typeof(GameObject))
            return go;
        if (ft == typeof(Transform))
            return go.transform;
        return go.GetComponent(ft) ?? go.AddComponent(ft);
    }

    static string Root(Component c)
    {
        string p = c.gameObject.name;
        for (Transform t = c.transform.parent; t != null; t = t.parent)
            p = t.name + "/" + p;
        return p;
    }

    // A blank object of the field's type, as a child named after the field for scene objects.
    object Placeholder(Component owner, string name, Type ft)
    {
        if (ft == typeof(GameObject) || ft == typeof(Transform) || typeof(Component).IsAssignableFrom(ft))
        {
            if (ft.IsAbstract)
                return null;
            if (asset && IsGameType(ft) && IsSingleton(ft))
                return null; // a prefab's link to a scene's single manager is made by the code that places it
            if (!asset && IsGameType(ft) && ft != typeof(Transform))
            {
                Object existing = Object.FindObjectOfType(ft);
                if (existing != null)
                    return existing;
                foreach (Component m in made)
                    if (ft.IsInstanceOfType(m))
                        return m;
            }
            GameObject child = NewObject(name);
            child.transform.parent = owner.transform;
            if (ft == typeof(GameObject))
                return child;
            if (ft == typeof(Transform))
                return child.transform;
            Component added = child.AddComponent(ft);
            if (IsGameType(ft))
                made.Add(added);
            if (added is UIPanelBase)
                ((UIPanelBase)added).IsDismissed = true; // out of view until the code brings it in
            return added;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(ft))
        {
            ScriptableObject so = ScriptableObject.CreateInstance(ft);
            so.name = name;
            return so;
        }
        return EngineHost.MakePlaceholder(name, ft);
    }

    // A scene's single manager: a MonoSingleton, or a class keeping a static instance of itself.
    static bool IsSingleton(Type t)
    {
        for (Type b = t; b != null; b = b.BaseType)
            if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(MonoSingleton<>))
                return true;
        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            if (f.FieldType == t)
                return true;
        return false;
    }

    static object Blank(Type t)
    {
        if (t == typeof(string))
            return string.Empty;
        if (t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null)
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        return Activator.CreateInstance(t);
    }

    // The game's own components (global namespace, not a stand-in library's).
    public static bool IsGameType(Type t)
    {
        return t.Namespace == null && t.Assembly == typeof(AppController).Assembly && !StandIns.Contains(t.Name);
    }

    // Global-namespace stand-in components (EZ GUI, SysFont, iTween, HOTween, Prime31, Tapjoy, PUN): not filled.
    static readonly HashSet<string> StandIns = new HashSet<string>
    {
        "UIPanel", "UIPanelBase", "UIButton", "UIRadioBtn", "UIStateToggleBtn", "UISlider", "UIProgressBar",
        "UITextField", "UIScrollList", "UIListItemContainer", "UIListItem", "UIManager", "SpriteText",
        "PackedSprite", "SimpleSprite", "AutoSpriteBase", "SpriteRoot", "SysFontText", "iTween",
        "HOTweenComponent", "PhotonView", "TapjoyPlugin", "GameCenterManager", "GoogleIABManager",
        "EtceteraAndroidManager", "GameKitManager", "GameCenterMultiplayerManager"
    };
}
