/*
 * Exercises the game's two object pools and the Lua-backed prefab loader through their public
 * calls, moving time with fixture frames and the Until helper. The AssetPool test follows one
 * prefab name through setup, spawn, immediate and delayed despawn, a repeated setup and finally
 * expiry, after which both copies must be destroyed. The PrefabInfo test checks that two loads run
 * the Lua callback once. The GameObjectPool test checks the pre-made children, handing one out,
 * trimming and its return under the pool's transform.
 */
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;
using static TestBundles;

[Collection("Game")]
public class PoolTests
{
    [Fact]
    public void APoolSpawnsDespawnsLaterKeepsItsCopiesOnASecondInitAndExpiresUnused()
    {
        AssetPool pool = AssetPool.Instance;
        pool.InitPool(new GameObject("PtBox"), 2, 3);
        Assert.True(pool.CanSpawn("PtBox"));
        GameObject a = pool.Spawn("PtBox"), b = pool.Spawn("PtBox");
        Assert.True(a.activeSelf);
        // A spawned copy is expected to be active and at the scene root, not parented under any
        // pool holder.
        Assert.Null(a.transform.parent);
        pool.Despawn(a);
        Assert.False(a.activeSelf);
        // A second InitPool with the default limit, 0 for none, keeps the pooled copies.
        pool.InitPool(new GameObject("PtBox"));
        GameFixture.Frames(1);
        Assert.True(a != null);

        pool.DelayDespawn(b, 1f);
        // After ten frames b is expected to be still active, before its one-second delay has run
        // out.
        GameFixture.Frames(10);
        Assert.True(b.activeSelf);
        Until(() => !b.activeSelf);

        float step = Player.Step;
        // A larger step makes each fixture frame cover more time, so the pool's expiry of unused
        // entries can be reached within Until's frame limit. The finally block restores the step
        // for later tests.
        Player.Step = 2f;
        try
        {
            Until(() => !pool.HasPool("PtBox"));
        }
        finally
        {
            Player.Step = step;
        }
        // One more frame lets the destruction take effect, after which Unity's overloaded ==
        // reports both copies as null.
        GameFixture.Frames(1);
        Assert.True(a == null && b == null);
    }

    [Fact]
    public void PrefabInfoCallsItsLuaFunctionOnceWithAResetModel()
    {
        AssetPool.Instance.InitPool(new GameObject("PtHero"));
        Lua.DoString("PtCalls = 0 function PtHero(go) PtCalls = PtCalls + 1 PtGot = go end");
        var info = new PrefabInfo(null, "PtHero", "", Lua.GetFunction("PtHero"), assetType.model);
        info.Load();
        info.Load();
        var model = (GameObject)Lua["PtGot"];
        Assert.Equal(1.0, Lua["PtCalls"]);
        Assert.Equal(LayerMask.NameToLayer("Entity"), model.layer);
        Assert.Equal("PtHero", model.name);
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            if (go.name == "PtHero") Object.Destroy(go);
        Lua.DoString("PtGot = nil");
    }

    [Fact]
    public void GameObjectPoolGetsBacksAndTrimsItsCache()
    {
        GameObjectPool pool = GameObjectPool.Create("PtHud", done => done(new GameObject("PtHud"), ""), 3, 1, 0.1f, true);
        Assert.Equal(3, pool.transform.childCount);
        GameObject got = null;
        pool.Get((go, error) => got = go);
        Assert.True(got.activeSelf);
        Until(() => pool.transform.childCount == 1);
        pool.Back(got);
        Assert.False(got.activeSelf);
        Assert.Same(pool.transform, got.transform.parent);
        Object.Destroy(pool.gameObject);
    }
}
