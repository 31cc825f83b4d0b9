// The prefabs the game loads with Resources.Load and instantiates, as the host builds them in place of Unity's
// prefab files: the components and child names that the code needs, blank but for that.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
    static readonly string Menu = "Prefabs/MenuPrefabs/" + Scenes.Gen + "/";

    // Called by Resources.Load for a path with no data file; null gives the engine's blank placeholder.
    public static Object Build(string path, Type type)
    {
        if (type != null && type != typeof(GameObject) && type != typeof(Object))
            return null;
        string name = path.Substring(path.LastIndexOf('/') + 1);
        SceneBuilder b = new SceneBuilder(true);
        if (path.StartsWith(Menu))
        {
            string page = name.Contains("_") ? name.Substring(0, name.IndexOf('_')) : name;
            switch (page)
            {
                case "TopPage": b.Add(name, typeof(UIPanel), typeof(MenuOfTopPage)); break;
                case "BottomPage": b.Add(name, typeof(UIPanel), typeof(MenuOfBottomPage)); break;
                default: return null;
            }
        }
        else
            return null;
        return b.Finish();
    }
}
