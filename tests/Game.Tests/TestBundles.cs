using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using Xunit;

/// <summary>Bundle files written for a test, the managers they go through, frames that wait.</summary>
static class TestBundles
{
    public static ResourceManager Res => AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource);
    public static AssetManager Assets => AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset);
    public static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    /// <summary>Writes a bundle (a full path or under the bundle path): entry names and texts.</summary>
    public static void Write(string file, params string[] entries)
    {
        string path = Path.IsPathRooted(file) ? file : AppConst.RESOURCES_DATA_BUNDLE_PATH + file;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.Delete(path);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            for (int i = 0; i < entries.Length; i += 2)
                using (Stream s = zip.CreateEntry(entries[i]).Open())
                    s.Write(Encoding.UTF8.GetBytes(entries[i + 1]));
    }

    public static string Prefab(string name, string children = "") => "{\"name\": \"" + name + "\", \"children\": [" + children + "]}";

    /// <summary>Runs frames until the condition holds.</summary>
    public static void Until(Func<bool> done, int frames = 80)
    {
        for (int i = 0; i < frames && !done(); i++) GameFixture.Frames(1);
        Assert.True(done());
    }

    /// <summary>Runs the code as a Lua function body and returns its results.</summary>
    public static object[] Run(string code)
    {
        Lua.DoString("BundleTestChunk = function() local am = RalraTo.LuaHelper.GetAssetManager() " + code + "\nend");
        return Lua.GetFunction("BundleTestChunk").Call();
    }
}
