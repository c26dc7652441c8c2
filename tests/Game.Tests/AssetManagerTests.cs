/*
 * Drives the asset manager from Lua through Run, which runs a chunk and returns its results, with
 * am as the Lua handle to the manager. The tests cover the UI root hierarchy and screen values,
 * and loading bundles, panels and pooled models with callbacks. They also cover delayed loads,
 * loading a scene with progress, UI render cameras aimed at a render texture, and the error text
 * that callbacks receive. Each test clears the Lua globals it set and destroys the objects it
 * created.
 */
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;
using static TestBundles;

[Collection("Game")]
public class AssetManagerTests
{
    [Fact]
    public void LuaCreatesTheUIRootsAndReadsTheScreenValues()
    {
        object[] r = Run(@"am:CreateUIRoot()
            return am.mCanvas, am.UIParent, am:GetHudParent(), am.UILowRoot, am.UINormalRoot, am.UIMediumRoot, am.UIPopupRoot, am.UITopRoot,
                am.SceneRoot, RalraTo.AppConst.GetAppInfoByKey('ratio_scale'), am.designRatio.x");
        var canvas = (Canvas)r[0];
        Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
        Assert.Same(canvas.transform, r[1]);
        // The six roots, from the HUD parent to the top root, are direct children of the canvas at
        // sibling indices 1 to 6 in that order.
        for (int i = 2; i < 8; i++)
        {
            Assert.Same(canvas.transform, ((Transform)r[i]).parent);
            Assert.Equal(i - 1, ((Transform)r[i]).GetSiblingIndex());
        }
        Assert.Equal("SceneRoot", ((Transform)r[8]).name);
        // ratio_scale comes back as a string holding the screen aspect 1280/720 over the design
        // aspect 1136/640, about 1.0016.
        Assert.Equal((1280f / 720f / (1136f / 640f)).ToString(), r[9]);
        Assert.Equal(1136.0, r[10]);
        // A second CreateUIRoot keeps the existing canvas rather than building another.
        Assert.Same(canvas, Run("am:CreateUIRoot() return am.mCanvas")[0]);
    }

    [Fact]
    public void LuaLoadsPrefabsIntoARootAndModelsThroughThePool()
    {
        // One bundle holds three prefabs, and the loads below ask for it in mixed case and in
        // lower case alike.
        Write("test/am.ab", "AmKnight.prefab", Prefab("AmKnight"), "AmWindow.prefab", Prefab("AmWindow"), "AmArcher.prefab", Prefab("AmArcher"));
        Run(@"AmGot = {}
            am:LoadAssetbundle('Test/AM', function(ab) AmGot.ab = ab end)
            am:Load(1, 'test/am', 'AmWindow', function(go) AmGot.window = go end)
            am:Load(0, 'test/am', 'AmKnight', function(go) AmGot.knight = go end)");
        // The test waits only for the knight, which is queued last, and expects the bundle and
        // window callbacks to have run by then.
        Until(() => Lua["AmGot.knight"] != null);
        Assert.NotNull(Lua["AmGot.ab"]);
        var window = (GameObject)Lua["AmGot.window"];
        // Mode 1 places a panel under the normal UI root and marks it with its bundle name. Mode 0
        // loads the model into a pool named after the asset.
        Assert.Same(Assets.UINormalRoot, window.transform.parent);
        Assert.Equal("test/am.ab", window.GetComponent<BundleMark>().strBundleMark);
        Assert.True(AssetPool.Instance.HasPool("AmKnight"));

        object[] r = Run(@"am:LoadQuickModel(0, 'test/am', 'AmKnight', function(go) AmGot.quick = go end)
            am:LoadModel2('test/am', 'AmArcher')
            return AmGot.quick, am:IsLoadedBundle(0, '', 'AmArcher'), am:IsLoadedBundle(1, 'test/am', ''), am:IsLoadedBundle(1, 'test/nothing', '')");
        // LoadQuickModel fills AmGot.quick before the chunk returns, and with an instance
        // different from the pooled knight.
        Assert.Equal("AmKnight", ((GameObject)r[0]).name);
        Assert.NotSame(Lua["AmGot.knight"], r[0]);
        // In mode 0, IsLoadedBundle checks for a pool by asset name, here the one made by
        // LoadModel2. In mode 1 it checks for a loaded bundle by name.
        Assert.Equal(new object[] { true, true, false }, r[1..]);

        // With a delay of three frames, Load_v2 holds its callback back: nothing after two frames,
        // and the panel on the third. The delay is reset to 0 in finally so later tests load at
        // once.
        QualityManager.Instance.SetDelayLoadFrameCount(3);
        try
        {
            Run("am:Load_v2(1, 'test/am', 'AmWindow', function(go) AmGot.later = go end)");
            GameFixture.Frames(2);
            Assert.Null(Lua["AmGot.later"]);
            GameFixture.Frames(1);
            Assert.NotNull(Lua["AmGot.later"]);
        }
        finally
        {
            QualityManager.Instance.SetDelayLoadFrameCount(0);
        }

        foreach (string key in new[] { "window", "knight", "quick", "later" })
            Object.Destroy((GameObject)Lua["AmGot." + key]);
        Lua.DoString("AmGot = nil");
    }

    [Fact]
    public void LuaLoadsASceneWithItsProgress()
    {
        // The town bundle holds AmTown with a child named texiao, which is looked up by path after
        // the load.
        Write("test/town.ab", "AmTown.prefab", Prefab("AmTown", Prefab("texiao")));
        var left = new GameObject("AmLeft");
        Run(@"AmProgress = {}
            am:SetLoadingSceneCallback(function(p) AmProgress[#AmProgress + 1] = p end)
            am:LoadAssetbundle('test/town', function(ab) am:AsyncLoadScene('AmTown', function(name) AmScene = name end) end)");
        // The progress callback is expected to get exactly 0 and then 1, as Lua numbers. Objects
        // made before the scene load, such as AmLeft, are expected to be gone afterwards.
        Until(() => Lua["AmScene"] != null);
        Assert.Equal("AmTown", Lua["AmScene"]);
        Assert.Equal(new object[] { 0.0, 1.0 }, ((LuaInterface.LuaTable)Lua["AmProgress"]).ToArray());
        Assert.NotNull(GameObject.Find("AmTown/texiao"));
        Assert.True(left == null);
        // The progress callback is cleared so later scene loads do not write into the table this
        // test removes.
        Assets.SetLoadingSceneCallback(null);
        Object.Destroy(GameObject.Find("AmTown"));
        Lua.DoString("AmScene = nil AmProgress = nil");
    }

    [Fact]
    public void LuaGetsUIRenderCamerasDrawingIntoItsTexture()
    {
        Write("test/cam.ab", "AmShowCam.prefab", "{\"name\": \"AmShowCam\", \"components\": [{\"type\": \"Camera\"}]}");
        var panel = new GameObject("AmPanel");
        var texture = new RenderTexture(256, 256, 16);
        Lua["AmPanel"] = panel;
        Lua["AmTexture"] = texture;
        // Both calls are expected to give a camera under the panel that draws into the texture.
        // The bundle version answers through its callback, and its camera sits at local x 500, the
        // number passed in.
        object[] r = Run(@"am:LoadUIRenderCameraObject('test/cam', 'AmShowCam', AmPanel, AmTexture, 500, function(go) AmCam = go end)
            return am:LoadUIRenderCamera(AmPanel, AmTexture)");
        Until(() => Lua["AmCam"] != null);
        foreach (GameObject cam in new[] { (GameObject)r[0], (GameObject)Lua["AmCam"] })
        {
            Assert.Same(panel.transform, cam.transform.parent);
            Assert.Same(texture, cam.GetComponent<Camera>().targetTexture);
        }
        Assert.Equal(500f, ((GameObject)Lua["AmCam"]).transform.localPosition.x);
        Object.Destroy(panel);
        Lua.DoString("AmPanel = nil AmTexture = nil AmCam = nil");
    }

    [Fact]
    public void AMissingBundleOrAssetReachesTheLuaCallbackAsAnError()
    {
        object[] r = Run(@"AmErrors = {}
            local function keep(k) return function(o, err) AmErrors[k] = tostring(o) .. ' ' .. err end end
            am:LoadAssetbundle('test/none', keep('bundle'))
            am:Load(0, 'test/none', 'AmGhost', keep('model'))
            am:Load(1, 'ui/messagebox', 'AmNoPanel', keep('panel'))
            return pcall(am.LoadModel2, am, 'test/none', 'AmGhost')");
        // The test waits on the bundle and panel errors and expects the model error to be set by
        // then. Each stored string is tostring of the object, a space, then the error.
        Until(() => Lua["AmErrors.bundle"] != null && Lua["AmErrors.panel"] != null);
        Assert.Equal("nil error", Lua["AmErrors.bundle"]);
        Assert.Equal("nil error", Lua["AmErrors.model"]);
        // A missing asset in a loaded bundle names both the asset and the bundle, while a missing
        // bundle gives just the word error.
        Assert.Equal("nil no asset AmNoPanel in ui/messagebox.ab", Lua["AmErrors.panel"]);
        // LoadModel2 raises a Lua error for a missing bundle, so pcall returns false.
        Assert.Equal(false, r[0]);
        Lua.DoString("AmErrors = nil");
    }
}
