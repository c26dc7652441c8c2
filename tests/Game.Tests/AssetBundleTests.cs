/*
 * Exercises the resource manager's bundle loading against bundles written by the test helpers. It
 * covers sync and async loads with dependencies, a load started from Lua, fallback to streaming
 * assets, counting of marked instances, and atlas registration with unloading by prefix. It also
 * checks how missing bundles, assets and pools are reported. The first test swaps in its own
 * manifest and restores the shipped one in finally, and ReloadManifest must follow any manifest
 * change so the manager reads it again.
 */
using System.IO;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestBundles;

[Collection("Game")]
public class AssetBundleTests
{
    /// <summary>
    /// Maps each bundle to its dependency list. test/gone.ab is listed as a dependency of
    /// test/lost.ab but is never written, which drives the failing-dependency case.
    /// </summary>
    const string Manifest = "{\"luadata.ab\": [], \"luacode.ab\": [], \"ui/hotupdate.ab\": [], \"ui/messagebox.ab\": [], \"test/hero.ab\": [\"test/dep.ab\"], \"test/lost.ab\": [\"test/gone.ab\"]}";

    /// <summary>
    /// Clears the cached bundles and data, then blocks until the manifest callback has fired.
    /// </summary>
    static void ReloadManifest()
    {
        Res.CleanCacheData();
        bool done = false;
        Res.InitABManifestWithoutLuaCode(() => done = true);
        Until(() => done);
    }

    [Fact]
    public void BundlesLoadWithTheirDependenciesSyncAndAsync()
    {
        // The shipped manifest is kept as bytes so finally can put it back even when an assertion
        // fails.
        byte[] shipped = File.ReadAllBytes(AppConst.RESOURCES_DATA_BUNDLE_PATH + "ab");
        try
        {
            Write("ab", "AssetBundleManifest", Manifest);
            Write("test/dep.ab", "Sword.prefab", Prefab("Sword"));
            Write("test/hero.ab", "Hero.prefab", Prefab("Hero"));
            ReloadManifest();

            // Mixed-case names work. Loading Test/Hero also loads its dependency, and
            // HasAssetBundle accepts a name with or without .ab.
            GameObject hero = Res.LoadAsset("Test/Hero", "Hero");
            Assert.Equal("Hero", hero.name);
            Assert.True(Res.HasAssetBundle("test/dep"));
            // Unloading both bundles destroys the loaded asset, which Unity's overloaded == then
            // reports as null.
            Res.UnloadAB("test/hero.ab");
            Res.UnloadAB("test/dep.ab");
            Assert.True(hero == null);

            Lua.DoString("function BtHero(go) BtGot = go end");
            Lua.DoString("RalraTo.LuaHelper.GetResManager():LoadAsset('test/hero', 'Hero', BtHero)");
            // The Lua load is asynchronous, so nothing has reached the callback when the call
            // returns.
            Assert.Null(Lua["BtGot"]);
            Until(() => Lua["BtGot"] != null);
            Assert.Equal("Hero", ((GameObject)Lua["BtGot"]).name);
            Assert.True(Res.HasAssetBundle("test/dep.ab"));

            // far.ab is written only under the streaming-assets ANDROID folder, so the async load
            // has to find it there.
            Write(Application.streamingAssetsPath + "/ANDROID/test/far.ab", "far.txt", "streamed");
            AssetBundle far = null;
            Res.AsyncLoadAssetBundle("test/far", (obj, error) => far = obj as AssetBundle);
            Until(() => far != null);
            Assert.Equal("streamed", far.LoadAsset<TextAsset>("far").text);

            // A dependency that fails to load fails its dependent too, through the callback.
            Write("test/lost.ab", "Lost.prefab", Prefab("Lost"));
            string error = null;
            Res.AsyncLoadAssetBundle("test/lost", (obj, e) => error = e);
            Until(() => error != null);
            Assert.Equal("error", error);
            // The bundle whose dependency failed is not kept loaded.
            Assert.False(Res.HasAssetBundle("test/lost"));
        }
        finally
        {
            File.WriteAllBytes(AppConst.RESOURCES_DATA_BUNDLE_PATH + "ab", shipped);
            ReloadManifest();
            Res.CleanTmpCacheData();
            Lua.DoString("BtGot = nil");
        }
    }

    [Fact]
    public void ABundleUnloadsWhenItsLastMarkedCopyIsGone()
    {
        Write("test/count.ab", "Box.prefab", Prefab("Box"));
        GameObject prefab = Res.LoadAsset("test/count", "Box");
        GameObject a = Object.Instantiate(prefab), b = Object.Instantiate(prefab);
        // Each marked instance adds one to the bundle's count.
        CountManager.Instance.InitBundleMark(a, "test/count.ab");
        CountManager.Instance.InitBundleMark(b, "test/count.ab");
        Assert.Equal(2, CountManager.Instance.GetCurInfo()["test/count.ab"]);

        // Two frames let the destroy and the count update run. One mark is left, so the bundle
        // stays loaded.
        Object.Destroy(a);
        GameFixture.Frames(2);
        Assert.True(Res.HasAssetBundle("test/count"));
        // Destroying the last marked copy unloads the bundle and, with it, the prefab.
        Object.Destroy(b);
        GameFixture.Frames(2);
        Assert.False(Res.HasAssetBundle("test/count"));
        Assert.True(prefab == null);
    }

    [Fact]
    public void AtlasesSpritesAndUnloadingByNameOrCache()
    {
        Write("test/atlas/main.ab", "main_atlas.prefab", "{\"name\": \"main_atlas\", \"components\": [{\"type\": \"UGUIAtlas\", \"_spritenames\": [\"star\"], \"_sprites\": [\"star\"]}]}");
        // The atlas asset declares a single sprite, star, and is registered under its bundle name.
        UGUIAtlas atlas = Res.AddUIAtlas("test/atlas/main.ab", Res.LoadBundleAsset("test/atlas/main"));
        Assert.Equal("star", atlas.GetSprite("star").name);
        Assert.Same(atlas, Res.GetAtlas("test/atlas/main.ab"));
        // Unloading by the prefix test/atlas/ drops both the registered atlas and the bundle.
        Res.DestoryBundleByStartName("test/atlas/");
        Assert.Null(Res.GetAtlas("test/atlas/main.ab"));
        Assert.False(Res.HasAssetBundle("test/atlas/main"));

        Write("ui/common/common_asset.ab", "button_blue2_normal.png", "");
        var go = new GameObject("SpriteTest", typeof(Image));
        // Within one frame testChangeSprite sets the Image's sprite to the asset written just
        // above.
        go.AddComponent<testChangeSprite>();
        GameFixture.Frames(1);
        Sprite sprite = go.GetComponent<Image>().sprite;
        Assert.Equal("button_blue2_normal", sprite.name);
        Object.Destroy(go);

        // Reloading the manifest unloads that bundle, but the sprite already handed out survives.
        ReloadManifest();
        Assert.False(Res.HasAssetBundle("ui/common/common_asset"));
        Assert.True(sprite != null);
        Res.CleanTmpCacheData();
    }

    [Fact]
    public void AMissingBundleAssetOrPoolReachesTheCallerAsItsError()
    {
        // A missing bundle throws on the synchronous path. The async path instead calls back with
        // a null object and the string error.
        Assert.Throws<FileNotFoundException>(() => Res.LoadAsset("test/none", "Ghost"));
        object got = this;
        string error = null;
        Res.AsyncLoadAssetBundle("test/none", (obj, e) => { got = obj; error = e; });
        Until(() => error != null);
        Assert.Null(got);
        Assert.Equal("error", error);

        // A missing asset in an existing bundle, and LoadPrefab on a missing bundle, both give
        // null instead of throwing.
        Assert.Null(Res.LoadAsset("ui/messagebox", "NoSuchPanel"));
        Assert.Null(Res.LoadPrefab("test/none", "Ghost"));

        // An unknown pool spawns nothing, and despawning an object that has no pool destroys it a
        // frame later.
        Assert.Null(AssetPool.Instance.Spawn("NoSuchPool"));
        var stray = new GameObject("NoSuchPool");
        AssetPool.Instance.Despawn(stray);
        GameFixture.Frames(1);
        Assert.True(stray == null);
    }
}
