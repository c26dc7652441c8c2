/*
 * Checks the state left by the game's boot, which the shared fixture runs for the collection. It
 * expects every manager registered under its name, saved settings read in, the data paths and
 * frame rate set, and early messages delivered in order. It also checks that a second entrance
 * object removes itself without booting again.
 */
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class BootTests
{
    readonly GameFixture game;

    /// <summary>
    /// xUnit hands the collection's shared fixture to the constructor, so Entrance is the entrance
    /// created at boot.
    /// </summary>
    public BootTests(GameFixture game)
    {
        this.game = game;
    }

    [Fact]
    public void BootRegistersTheManagersAndReadsSavedSettings()
    {
        Assert.NotNull(AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua));
        Assert.NotNull(AppFacade.Instance.GetManager<HttpManager>(ManagerName.Http));
        Assert.NotNull(AppFacade.Instance.GetManager<MusicManager>(ManagerName.Music));
        Assert.NotNull(AppFacade.Instance.GetManager<TimerManager>(ManagerName.Timer));
        Assert.NotNull(AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network));
        Assert.NotNull(AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource));
        Assert.NotNull(AppFacade.Instance.GetManager<ThreadManager>(ManagerName.Thread));
        Assert.NotNull(AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset));
        Assert.NotNull(AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity));
        Assert.NotNull(AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface));
        Assert.NotNull(AppFacade.Instance.GetManager<GameManager>(ManagerName.Game));

        // The next three values are expected to be the saved settings read at boot.
        Assert.False(FrameManager.Instance.AutoRender);
        Assert.Equal(1, AppConst.Bloom);
        Assert.True(AppConst.IsBlockOtherPlayerEffect);
        // Bundle data sits under the fixture's data root, while the data path Lua sees lies under
        // persistentDataPath.
        Assert.StartsWith(GameFixture.DataRoot, AppConst.RESOURCES_DATA_BUNDLE_PATH);
        Assert.EndsWith("/sidamingbu/ab/", AppConst.RESOURCES_DATA_BUNDLE_PATH);
        Assert.Equal(Application.persistentDataPath + "/sidamingbu/", TestBundles.Lua["RalraTo.AppConst.RESOURCES_DATA_PATH"]);
        Assert.Equal(AppConst.GameFrameRate, Application.targetFrameRate);
        // SET_BLOOM, sent before Main.lua has run, reaches its handler first once Main() has run.
        Assert.Equal("SET_BLOOM=true", TestBundles.Lua.GetTable("BootMessages").ToArray()[0]);
    }

    [Fact]
    public void ASecondEntranceDestroysItselfAndTheBootRunsOnce()
    {
        LuaManager lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
        var second = new GameObject("GameEntrance2");
        second.AddComponent<GameEntrance>();
        // One frame is enough for the duplicate to destroy itself. The original entrance and the
        // same LuaManager instance remain, so boot did not run again.
        GameFixture.Frames(1);
        Assert.True(second == null);
        Assert.True(game.Entrance != null);
        Assert.Same(lua, AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua));
    }

    [Fact]
    public void AManagerNameNotAddedGivesNull()
    {
        // Lookup goes by the registered ManagerName key, so the class name given as a string finds
        // nothing.
        Assert.Null(AppFacade.Instance.GetManager<LuaManager>("LuaManager"));
    }
}
