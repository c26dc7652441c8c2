using System;
using System.IO;
using System.IO.Compression;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;

/// <summary>What the UI tests share: Lua, rectangles, the event system's part, and bundles in the data folder.</summary>
static class UiTest
{
    public static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    /// <summary>Runs the code as a Lua function body and returns its results.</summary>
    public static object[] Run(string code)
    {
        Lua.DoString("UiTestChunk = function() " + code + "\nend");
        return Lua.GetFunction("UiTestChunk").Call();
    }

    public static RectTransform Rect(string name, Transform parent, float w, float h, float pivotY = 0.5f, float anchorY = 0.5f)
    {
        var rt = new GameObject(name).AddComponent<RectTransform>();
        if (parent != null) rt.SetParent(parent, false);
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, anchorY);
        rt.pivot = new Vector2(0.5f, pivotY);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = Vector2.zero;
        return rt;
    }

    /// <summary>The event system's part: the event goes to every handler of that kind on the object.</summary>
    public static void Send<T>(GameObject go, Action<T> handle)
    {
        foreach (T h in go.GetComponents<T>()) handle(h);
    }

    /// <summary>Writes the bundle into the data folder unless it is there, with the manifest loaded.</summary>
    public static void Bundle(string name, params (string entry, string text)[] entries)
    {
        string path = AppConst.RESOURCES_DATA_BUNDLE_PATH + name + ".ab";
        if (!File.Exists(AppConst.RESOURCES_DATA_BUNDLE_PATH + "ab")) Zip(AppConst.RESOURCES_DATA_BUNDLE_PATH + "ab", new[] { ("AssetBundleManifest", "{}") });
        if (!File.Exists(path)) Zip(path, entries);
        bool ready = false;
        LuaHelper.GetResManager().InitABManifestWithoutLuaCode(() => ready = true);
        for (int i = 0; i < 5 && !ready; i++) GameFixture.Frames(1);
    }

    static void Zip(string path, (string entry, string text)[] entries)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            foreach (var e in entries)
                using (var w = new StreamWriter(zip.CreateEntry(e.entry).Open())) w.Write(e.text);
    }

    /// <summary>A shipped bundle's source folder, as its entries.</summary>
    public static (string, string)[] Shipped(string name)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "bundles", name)), f => (Path.GetFileName(f), File.ReadAllText(f)));
    }
}
