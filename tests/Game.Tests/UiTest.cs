/*
 * Helpers for UI tests that work through the running game. Lua snippets run as function bodies,
 * and Lua's UiRec keeps a record of calls that Got reads and then clears. Other helpers build
 * GameObjects and RectTransforms, destroy an object on Dispose, and deliver an event by calling
 * each component of a kind. Bundle writes zip bundles into the data folder and reloads the
 * manifest, and Shipped reads a source folder as entries Bundle can write.
 */
using System;
using System.IO;
using System.IO.Compression;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>What the UI tests share: Lua and its record of calls, objects, the event system's part, bundles.</summary>
static class UiTest
{
    public static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    public static object[] Run(string code)
    {
        // Each call redefines the same global UiTestChunk, so the code is a function body and its
        // return values come back from Call.
        Lua.DoString("UiTestChunk = function() " + code + "\nend");
        return Lua.GetFunction("UiTestChunk").Call();
    }

    /// <summary>Lua's UiRec(...) notes its arguments but nil; this gives the notes, "|" apart, and clears them.</summary>
    public static string Got()
    {
        // The first call defines UiGot and UiRec. Nil arguments are dropped, so UiRec(1, nil, 2)
        // notes "1 2".
        return (string)Run(@"if not UiGot then UiGot = {} function UiRec(...) local s = {}
            for i = 1, select('#', ...) do local v = select(i, ...) if v ~= nil then s[#s + 1] = tostring(v) end end
            UiGot[#UiGot + 1] = table.concat(s, ' ') end end
            local r = table.concat(UiGot, '|') UiGot = {} return r")[0];
    }

    public static LuaFunction Fn(string code) => (LuaFunction)Run("return " + code)[0];

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // A component the new object already has is returned instead of a second one being added.
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static RectTransform Rect(string name, Transform parent, float w, float h, float pivotY = 0.5f, float anchorY = 0.5f)
    {
        var rt = new GameObject(name).AddComponent<RectTransform>();
        if (parent != null) rt.SetParent(parent, false);
        // Both anchors are one point, so sizeDelta is the size itself: Rect("r", p, 100, 40) is
        // 100 by 40, placed at the anchor.
        rt.anchorMin = rt.anchorMax = new Vector2(0.5f, anchorY);
        rt.pivot = new Vector2(0.5f, pivotY);
        rt.sizeDelta = new Vector2(w, h);
        rt.anchoredPosition = Vector2.zero;
        return rt;
    }

    public static IDisposable Owned(GameObject go) => new Owner { go = go };

    sealed class Owner : IDisposable
    {
        public GameObject go;
        public void Dispose() => Object.DestroyImmediate(go);
    }

    /// <summary>The event system's part: the event goes to every handler of that kind.</summary>
    public static void Send<T>(GameObject go, Action<T> handle)
    {
        foreach (T h in go.GetComponents<T>()) handle(h);
    }

    /// <summary>Writes the bundle into the data folder unless it is there, with the manifest loaded.</summary>
    public static void Bundle(string name, params (string entry, string text)[] entries)
    {
        string dir = AppConst.RESOURCES_DATA_BUNDLE_PATH;
        // A bundle already on disk is kept as it is, even if different entries are passed for it
        // now.
        if (!File.Exists(dir + "ab")) Zip(dir + "ab", new[] { ("AssetBundleManifest", "{}") });
        if (!File.Exists(dir + name + ".ab")) Zip(dir + name + ".ab", entries);
        bool ready = false;
        LuaHelper.GetResManager().InitABManifestWithoutLuaCode(() => ready = true);
        // This waits at most five frames for the manifest callback and, unlike TestBundles.Until,
        // does not fail if it never comes.
        for (int i = 0; i < 5 && !ready; i++) GameFixture.Frames(1);
    }

    static void Zip(string path, (string entry, string text)[] entries)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            foreach (var e in entries)
                using (var w = new StreamWriter(zip.CreateEntry(e.entry).Open())) w.Write(e.text);
    }

    /// <summary>A shipped bundle's source folder (bundles/NAME) as entries.</summary>
    public static (string, string)[] Shipped(string name)
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        // Each file becomes a pair of its name and its text, and subfolders are not read.
        return Array.ConvertAll(Directory.GetFiles(Path.Combine(dir, "bundles", name)), f => (Path.GetFileName(f), File.ReadAllText(f)));
    }
}
