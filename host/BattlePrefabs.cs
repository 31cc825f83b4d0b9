// The prefabs of the battle scene, as the host builds them in place of Unity's prefab files (see Prefabs): the
// planes, the opening path, the pools' objects and the game's pages, blank but for what the code looks up.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class BattlePrefabs
{
    static readonly string Menu = "Prefabs/MenuPrefabs/" + Scenes.Gen + "/";

    // Called by Prefabs.Describe for a path it does not know.
    public static bool Describe(SceneBuilder b, string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        GameObject root;
        if (path.StartsWith("Prefabs/FighterPrefabs/"))
            root = Player(b, name);
        else if (path.StartsWith("Prefabs/AIFighterPrefabs/"))
            root = AI(b, name);
        else if (path == "Prefabs/OpenningPath/OpenningPath")
            root = OpeningPath(b, name);
        else if (path.StartsWith("Prefabs/Pools/"))
            root = Pooled(b, name);
        else if (path.StartsWith("Prefabs/TerrainPrefabs/"))
            root = b.Add(name);
        else if (path.StartsWith(Menu))
            root = Page(b, name);
        else
            return false;
        if (root == null)
            return false;
        if (!path.StartsWith(Menu))
            Seal(b, root);
        return true;
    }

    // A pool of the scene: its name and a prefab made here.
    public static PoolManager.Pool Pool(string name)
    {
        PoolManager.Pool pool = new PoolManager.Pool();
        pool.name = name;
        pool.prefab = (GameObject)Prefabs.Build("Prefabs/Pools/" + name, typeof(GameObject));
        return pool;
    }

    // The body every plane shares: the model with its missile mounts and gun ports, as the fighters find them.
    static void Body(SceneBuilder b, string name)
    {
        // What missiles touch: the plane's body.
        b.Add(name, typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(80f, 40f, 80f);
        b.Add(name + "/Fighter/Airframe", typeof(MeshFilter), typeof(MeshRenderer));
        b.Add(name + "/Fighter/ML", typeof(MeshFilter), typeof(MeshRenderer));
        b.Add(name + "/Fighter/MR", typeof(MeshFilter), typeof(MeshRenderer));
        foreach (string side in new[] { "L", "R" })
        {
            string gun = name + "/Fighter/CannonPool/InstantBullet_" + side + "/";
            b.Add(gun + "glowPosition" + side);
            b.Add(gun + "glowPositionFrom");
            b.Add(gun + "glowPositionTo");
        }
    }

    // The player's plane: ExecuteOrder's children, the flight components started in its order.
    static GameObject Player(SceneBuilder b, string name)
    {
        if (name.EndsWith("_O"))
            return null;
        Body(b, name);
        b.Add(name + "/Fighter/GunFire");
        b.Add(name + "/Fighter/Propeller", typeof(MeshRenderer));
        b.Add(name + "/Fighter/jsc/Cockpit", typeof(MeshRenderer));
        b.Add(name + "/Fighter/Air-L", typeof(PackedSprite));
        b.Add(name + "/Fighter/Air-R", typeof(PackedSprite));
        b.Add(name + "/CameraOffset/Main Camera", typeof(Camera), typeof(EF2PostEffect), typeof(ZoomCameraCombine), typeof(ZoomCameraCombineForCockpit));
        b.Add(name + "/CameraOffsetTemp");
        b.Add(name + "/PlayerTemp");
        b.Add(name + "/cloneObj/BulletTarget");
        b.Add(name + "/cloneObj/AutoBulletTarget");
        // The autopilot's enemy is none until it finds the nearest one (a placeholder there would be chased instead).
        b.links["AutoFly.enemyTF"] = "/none";
        return b.Add(name, typeof(FighterCommon), typeof(PhotonView), typeof(PlayerEventSync), typeof(Fighter),
            typeof(PlayerControl5), typeof(SpeedControl), typeof(SpecialMove), typeof(AutoFly), typeof(DFMFly),
            typeof(CockpitFly), typeof(PlayerAutoPilot), typeof(AutoFlyRect), typeof(ExecuteOrder));
    }

    static GameObject AI(SceneBuilder b, string name)
    {
        Body(b, name);
        return b.Add(name, typeof(FighterCommon), typeof(PhotonView), typeof(PlayerEventSync), typeof(EnemyAI2), typeof(AIFighter));
    }

    // The three opening flights' way points, ending where the plane and its camera rest.
    static GameObject OpeningPath(SceneBuilder b, string name)
    {
        Vector3[][] points =
        {
            new[] { new Vector3(233.7f, 1f, -238.2f), new Vector3(120f, 1f, -150f), Vector3.zero },
            new[] { new Vector3(0f, -60f, -300f), new Vector3(0f, -20f, -120f), Vector3.zero },
            new[] { new Vector3(-150f, 40f, -250f), new Vector3(-60f, 15f, -100f), Vector3.zero },
        };
        string[] ways = { "OpeningPathOne", "OpeningPathTwo", "OpeningPathThree" };
        for (int i = 0; i < ways.Length; i++)
        {
            Paths paths = b.Add(name + "/" + ways[i], typeof(Paths)).GetComponent<Paths>();
            paths.paths = new Transform[points[i].Length];
            for (int p = 0; p < points[i].Length; p++)
            {
                Transform t = b.Add(name + "/" + ways[i] + "/Point" + p).transform;
                t.localPosition = points[i][p];
                paths.paths[p] = t;
            }
        }
        return b.Add(name);
    }

    // The objects of the scene's pools.
    static GameObject Pooled(SceneBuilder b, string name)
    {
        switch (name)
        {
            case "MissilePool":
                // The fuse: the missile's own trigger, its myCollider (not a child's, which it would touch first).
                BoxCollider fuse = b.Add(name, typeof(BoxCollider)).GetComponent<BoxCollider>();
                fuse.isTrigger = true;
                fuse.size = new Vector3(40f, 40f, 40f);
                b.links["Missile.myTransform"] = "/" + name;
                b.links["Missile.myCollider"] = "/" + name;
                return b.Add(name, typeof(PhotonView), typeof(Missile));
            case "CannonPool":
                return b.Add(name, typeof(BulletMove));
            case "TargetRectPool":
                b.Add(name + "/Blood", typeof(UIProgressBar));
                b.Add(name + "/PlayerAlias", typeof(SpriteText));
                b.Add(name + "/AIAlias", typeof(SpriteText));
                b.Add(name + "/RankIcon", typeof(PackedSprite));
                return b.Add(name, typeof(PackedSprite));
            case "DamageSmokePool":
                return b.Add(name, typeof(DamageSmokeMove));
            default:
                return b.Add(name, typeof(ExplosionRotationControl));
        }
    }

    // The game's pages loaded by MenuOfGame.FindGameObject, the radar arrow, and the game-over backdrop.
    static GameObject Page(SceneBuilder b, string name)
    {
        switch (name)
        {
            case "PausePage":
                Buttons(b, name, "MenuOfPausePage", "calibrationButton", "continueButton", "giveUpButton");
                return b.Add(name, typeof(UIPanel), typeof(MenuOfPausePage));
            case "TrainPausePage":
                Buttons(b, name, "MenuOfTrainPausePage", "continueButton", "calibrationButton");
                b.links["MenuOfTrainPausePage.giveUpButton"] = "TrianMenuButton";
                return b.Add(name, typeof(UIPanel), typeof(MenuOfTrainPausePage));
            case "GameOverPage":
                Buttons(b, name, "MenuOfGameOverPage", "menuButton", "playAgainButton");
                b.links["MenuOfAllGameOverPage.missileButton"] = "MissleButton";
                b.links["MenuOfAllGameOverPage.cannonButton"] = "CannonButton";
                b.links["MenuOfAllGameOverPage.twitterButton"] = "TwitterButton";
                b.links["MenuOfAllGameOverPage.fbButton"] = "FBButton";
                // The weapon offer pops up on its own panel.
                b.Add(name + "/WeaponInfoPop", typeof(UIPanel), typeof(MenuOfWeaponInfoPop)).GetComponent<UIPanel>().IsDismissed = true;
                b.links["MenuOfAllGameOverPage.myWeaponInfoPop"] = "WeaponInfoPop";
                return b.Add(name, typeof(UIPanel), typeof(MenuOfAllGameOverPage), typeof(MenuOfGameOverPage));
            case "GameOverBack":
                b.Add(name, typeof(UIPanel), typeof(MenuOfGameOverBack)).GetComponent<UIPanel>().IsDismissed = true;
                return b.Add(name);
        }
        return null;
    }

    // Buttons named as the page's handler switches on them: the field name with a capital first letter.
    static void Buttons(SceneBuilder b, string page, string type, params string[] fields)
    {
        foreach (string f in fields)
            b.links[type + "." + f] = char.ToUpperInvariant(f[0]) + f.Substring(1);
    }

    // A prefab's own references: a field of a game component's type points at that component within the prefab,
    // or stays empty (the code finds or makes what it needs), never at a new placeholder component.
    static void Seal(SceneBuilder b, GameObject root)
    {
        Dictionary<Type, string> inside = new Dictionary<Type, string>();
        foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
            for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                if (!inside.ContainsKey(t))
                    inside[t] = "/" + root.name + RelativePath(root.transform, m.transform);
        foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour>(true))
        {
            for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    string key = t.Name + "." + f.Name;
                    if (b.links.ContainsKey(key) || !typeof(MonoBehaviour).IsAssignableFrom(ft) || !SceneBuilder.IsGameType(ft))
                        continue;
                    string at;
                    b.links[key] = inside.TryGetValue(ft, out at) ? at : "/none";
                }
            }
        }
    }

    static string RelativePath(Transform root, Transform t)
    {
        string p = "";
        for (; t != root; t = t.parent)
            p = "/" + t.name + p;
        return p;
    }
}
