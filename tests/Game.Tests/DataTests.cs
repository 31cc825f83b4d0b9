/*
 * Both tests share one loaded game: a GameObject carrying AppController and DataManager, built
 * lazily. The first test checks that every name list DataManager exposes resolves to an entry in
 * its matching dictionary, and that each tech-tree node's stored indices agree with its object
 * links. The second test builds a fresh UserProfile on that same object, from the loaded tables.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The data the game loads (Resources/), read by the game's own DataManager through the engine stand-in, once per
// test run: DataManager's tables are static and refuse a second load.
public class DataTests
{
    /// <summary>
    /// This runs once, on the first access to Value, whichever test gets there first. The folder
    /// name comes from a new Guid, so no two test runs share it.
    /// </summary>
    static readonly Lazy<GameObject> Loaded = new Lazy<GameObject>(() =>
    {
        EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-test-data-" + Guid.NewGuid().ToString("N"));
        GameObject go = new GameObject("AppController");
        go.AddComponent<AppController>();
        go.AddComponent<DataManager>();
        return go;
    });

    [Fact]
    public void EveryNameTheCodeIndexesHasItsAsset()
    {
        Assert.NotNull(Loaded.Value);
        Assert.NotNull(AppController.inst.config);
        foreach (string plane in DataManager.planeNames)
        {
            PlaneObject p = DataManager.Planes[plane];
            Assert.NotEmpty(p.trees);
            foreach (TechTree tree in p.trees)
                foreach (Node n in tree.tree)
                {
                    // Same needs the node's techData to be the very object stored in Techs under
                    // its name, not merely an equal copy.
                    Assert.Same(DataManager.Techs[n.techData.techName], n.techData);
                    // An index of -1 marks a missing link. Any other index must point at the same
                    // node object that the node's link holds.
                    if (n.lIndex != -1)
                        Assert.Same(tree.tree[n.lIndex], n.lChildTechNode);
                    if (n.parentIndex != -1)
                        Assert.Same(tree.tree[n.parentIndex], n.parentTechNode);
                }
        }
        foreach (string ai in DataManager.AIPlaneNames)
            Assert.True(DataManager.Planes.ContainsKey(ai), ai);
        foreach (string m in DataManager.missileNames)
            Assert.True(DataManager.Missiles.ContainsKey(m), m);
        foreach (string c in DataManager.cannonNames)
            Assert.True(DataManager.Cannons.ContainsKey(c), c);
        foreach (string a in DataManager.avatarNames)
            Assert.True(DataManager.Avatars.ContainsKey(a), a);
        foreach (string prop in DataManager.propNames)
            Assert.True(DataManager.Props.ContainsKey(prop), prop);
        // BattleTests expects the HUD to show "1-40", so the wave table must hold at least 40
        // waves.
        Assert.True(DataManager.AIWaves.waveDatas.Length >= 40);
    }

    [Fact]
    public void ANewProfileIsBuiltFromTheTables()
    {
        Assert.NotNull(Loaded.Value);
        // The profile is added to the shared object, so it is reset from the tables that this run
        // has already loaded.
        UserProfile profile = Loaded.Value.AddComponent<UserProfile>();
        profile.ResetUserProfile();
        Assert.Contains(profile.basePlane, profile.OwnerFighters);
        Assert.Equal(profile.basePlane, profile.CurrentFighter);
        Assert.Equal(DataManager.Planes[profile.basePlane].durability, profile.Durability(profile.basePlane));
    }
}
