// The prefabs the game loads with Resources.Load and instantiates, as the host builds them in place of Unity's
// prefab files: the components and child names that the code needs, blank but for that.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Prefabs
{
    public static readonly string Menu = "Prefabs/MenuPrefabs/" + Scenes.Gen + "/";

    // Called by Resources.Load for a path with no data file; null gives the engine's blank placeholder.
    public static Object Build(string path, Type type)
    {
        if (type != null && type != typeof(GameObject) && type != typeof(Object))
            return null;
        GameObject prefab = null;
        EngineHost.Build(() =>
        {
            SceneBuilder b = new SceneBuilder(true);
            if (Describe(b, path))
                prefab = b.Finish();
        });
        return prefab;
    }

    // An icon's radio button, grouped with the other icons of its list by radioGroup (each icon has its own parent).
    static string ListRadio(SceneBuilder b, string path, int group)
    {
        UIRadioBtn radio = b.Add(path, typeof(UIRadioBtn)).GetComponent<UIRadioBtn>();
        radio.useParentForGrouping = false;
        radio.radioGroup = group;
        return radio.name;
    }

    static bool Describe(SceneBuilder b, string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        if (path.StartsWith(Menu))
        {
            string page = name.Contains("_") ? name.Substring(0, name.IndexOf('_')) : name;
            switch (page)
            {
                case "TopPage": b.Add(name, typeof(UIPanel), typeof(MenuOfTopPage)); return true;
                case "BottomPage": b.Add(name, typeof(UIPanel), typeof(MenuOfBottomPage)); return true;
                case "RankSelectorItem": b.Add(name, typeof(RankSelectorItemManager)); return true;
                case "TaskSelectorItem": b.Add(name, typeof(TaskSelectorItem)); return true;
                case "IAPItem":
                    // The row's buy button, wired in the prefab to BuyIAP.
                    b.Add(name, typeof(IAPItem));
                    UIButton buy = b.Add(name + "/BuyButton", typeof(UIButton)).GetComponent<UIButton>();
                    buy.scriptWithMethodToInvoke = b.Get<IAPItem>(name);
                    buy.methodToInvoke = "BuyIAP";
                    return true;
                case "PlaneIcon":
                    b.links["PlaneIcon.selectorManager"] = "/none"; // set by the list that adds the icon
                    b.Add(name, typeof(PlaneIcon));
                    b.links["PlaneIcon.planeButton"] = ListRadio(b, name + "/planeButton", 0);
                    return true;
                case "CannonIcon":
                case "MissileIcon":
                    // The list sets the manager; the icon tells missile from cannon by its button's name.
                    b.links["WeaponIcon.selectorManager"] = "/none";
                    b.Add(name, typeof(WeaponIcon));
                    b.links["WeaponIcon.weaponButton"] = page == "CannonIcon"
                        ? ListRadio(b, name + "/CannonButton", 2) : ListRadio(b, name + "/MissileButton", 1);
                    return true;
                case "TechIcon":
                    // The player tells the tree's icons apart by the tech each pictures; a tap names it so.
                    b.Add(name, typeof(TechIcon), typeof(TechIconName));
                    return true;
                case "LeaderboardItem": b.Add(name, typeof(LeaderboardItem)); return true;
                case "RoomIcon": b.Add(name, typeof(RoomIcon)); return true;
                case "MissileArrowRadar": b.Add(name, typeof(ArrowBehaviour)); return true;
                case "AvatarSelectorItem":
                    foreach (string field in new[] { "avatars", "lockIcons", "moneyIcons", "avatarFrames" })
                        b.sizes["AvatarSelectorItemManager." + field] = 4;
                    // Each of the four places is a button, renamed after its avatar, which the tap sends on.
                    AvatarSelectorItemManager avatars = b.Add(name, typeof(AvatarSelectorItemManager)).GetComponent<AvatarSelectorItemManager>();
                    avatars.gameObjects = new GameObject[4];
                    avatars.buttons = new UIButton[4];
                    for (int i = 0; i < 4; i++)
                    {
                        avatars.buttons[i] = b.Add(name + "/Item" + i, typeof(UIButton)).GetComponent<UIButton>();
                        avatars.gameObjects[i] = avatars.buttons[i].gameObject;
                    }
                    return true;
                case "TechLevelButtonPage":
                    // The tier tabs: radios "X_n" and buttons "n", by the names the page parses.
                    MenuOfRomeNumberAction tiers = b.Add(name, typeof(MenuOfRomeNumberAction)).GetComponent<MenuOfRomeNumberAction>();
                    tiers.romeNumbersButton = new UIRadioBtn[3];
                    tiers.buttons = new UIButton[3];
                    for (int i = 0; i < 3; i++)
                    {
                        tiers.romeNumbersButton[i] = b.Add(name + "/Tabs/X_" + (i + 1), typeof(UIRadioBtn)).GetComponent<UIRadioBtn>();
                        tiers.buttons[i] = b.Add(name + "/" + (i + 1), typeof(UIButton)).GetComponent<UIButton>();
                    }
                    return true;
            }
        }
        if (path.StartsWith("Prefabs/PlanePrefabs/") || path.StartsWith("Prefabs/WeaponPrefabs/"))
        {
            // A model: its renderer carries the material the hangar textures.
            b.Add(name + "/Model", typeof(MeshFilter), typeof(MeshRenderer));
            if (path.StartsWith("Prefabs/PlanePrefabs/"))
            {
                // The missile mounts under the wings.
                b.Add(name + "/ML");
                b.Add(name + "/MR");
            }
            return true;
        }
        return BattlePrefabs.Describe(b, path);
    }
}

// The host's part of the tech icon prefab: names the icon after the tech it shows, as its picture does on screen.
public class TechIconName : MonoBehaviour
{
    void LateUpdate()
    {
        TechIcon icon = GetComponent<TechIcon>();
        if (icon.tech != null && !string.IsNullOrEmpty(icon.tech.techName))
            name = icon.tech.techName;
    }
}
