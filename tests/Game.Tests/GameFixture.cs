using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The program as the host starts it, booted once for all tests: a fresh data folder with saved
/// settings, the boot GameObject with GameEntrance, and the first frames.
/// </summary>
public class GameFixture : IDisposable
{
    public static readonly string DataRoot = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    public GameFixture()
    {
        Environment.SetEnvironmentVariable("GAME_DATA", DataRoot);
        Directory.CreateDirectory(DataRoot);
        string shipped = Path.Combine(AppContext.BaseDirectory, "GameData");
        foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(DataRoot, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        // The user's Main.lua: its handler keeps every interface message that reaches it.
        TestBundles.Write(Path.Combine(DataRoot, "persistent/sidamingbu/ab/luacode.ab"), "Main.lua",
            "BootMessages = {} InterfaceManager = {} function InterfaceManager.OnMessage(name, body) table.insert(BootMessages, name .. '=' .. tostring(body)) end function Main() end");
        PlayerPrefs.SetInt("SETTING_AUTO_RENDER", 0);
        PlayerPrefs.SetInt("SETTING_BLOOM", 1);
        PlayerPrefs.SetInt("SettingInterfereOtherSkillEffect", 1);
        Entrance = new GameObject("GameEntrance").AddComponent<RalraTo.GameEntrance>();
        Entrance.gameObject.AddComponent<RalraTo.SDK.SDKManager>();
        Frames(2);
        // The start ends once Main.lua has run.
        TestBundles.Until(() => TestBundles.Lua["BootMessages"] != null);
    }

    public RalraTo.GameEntrance Entrance { get; }

    public void Dispose()
    {
        Directory.Delete(DataRoot, true);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Player.Frame();
    }
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
