/*
 * Tests the time-scale manager, the quality settings, and the debug tools on one object: the
 * F9/F10 key handler and the FPS and Lua overlays. Each test changes shared game state, such as
 * Time.timeScale, AppConst flags, render settings, a PlayerPrefs key and the asset manager's frame
 * wait. It puts that state back in a finally block so other tests in the same collection do not
 * see it. Settings that notify Lua are checked through the messages collected by
 * JoystickTests.WithLuaListening.
 */
using System.Collections.Generic;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;
using static GameFixture;

/// <summary>Job 31: QualityManager, TimeScaleMgr, the debug overlays and Test's F9/F10.</summary>
[Collection("Game")]
public class QualityTests
{
    [Fact]
    public void SlowMotionLastsItsDurationInUnscaledTime()
    {
        var slow = new TimeScaleMgr();
        try
        {
            // With a duration of zero the slow motion does not start at all, and the scale stays
            // at 1.
            slow.SetTimeScale(0.5f, 0f);
            Assert.Equal(1f, Time.timeScale);
            slow.SetTimeScale(0.5f, 2f);
            // Over 63 frames, the scale must hold 0.5 through iteration 60 and deltaTime must
            // equal half the fixture step through iteration 59. The last iterations are left
            // unchecked so the return to 1, after two unscaled seconds, can fall there.
            for (int i = 0; i < 63; i++)
            {
                Assert.True(i > 60 || Time.timeScale == 0.5f);
                Frames(1);
                // onUpdate is called by hand after each frame; this is what moves the slow motion
                // forward in the test.
                slow.onUpdate();
                Assert.True(i > 59 || Time.deltaTime == Player.Step / 2);
            }
            Assert.Equal(1f, Time.timeScale);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void EveryQualitySettingChangesWhatItNames() => JoystickTests.WithLuaListening(heard =>
    {
        QualityManager quality = QualityManager.Instance;
        AssetManager assets = AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset);
        bool block = AppConst.IsBlockOtherPlayerEffect, fog = RenderSettings.fog;
        int wait = assets.WaitForFrameCount;
        var scene = new GameObject("SceneRoot");
        var effect = new GameObject("effect");
        effect.transform.SetParent(scene.transform);
        try
        {
            quality.SetVisibleFog(!fog);
            Assert.Equal(!fog, RenderSettings.fog);
            quality.SetVisibleOtherPlayer(false);
            Assert.True(AppConst.HideOtherPlayer);
            quality.SetVisibleOtherPlayer(true);
            Assert.False(AppConst.HideOtherPlayer);
            // Both visibility calls must reach Lua in order: hiding is sent as 1 and showing as 0.
            Assert.Equal("SET_VISIBLE_OTHER_PLAYER:1,SET_VISIBLE_OTHER_PLAYER:0", heard());
            // The argument means visible, so the block flag is expected to be set to its opposite.
            quality.SetVisibleOthersEffect(block);
            Assert.Equal(!block, AppConst.IsBlockOtherPlayerEffect);

            // The key is deleted first so the weather calls start from no saved setting. Together,
            // the three calls are expected to send the weather message to Lua just once and to
            // save 0.
            PlayerPrefs.DeleteKey("SETTING_SHOW_WEATHER");
            quality.SetVisibleWeather(true);
            quality.SetVisibleWeather(false);
            quality.SetVisibleWeather(false);
            Assert.Equal(0, Util.GetInt("SETTING_SHOW_WEATHER"));
            Assert.Equal("SET_SCREEN_WEATHER_STATUS", heard());

            quality.SetSceneEffectVisible(false);
            Assert.False(effect.activeSelf);
            quality.SetSceneEffectVisible(true);
            Assert.True(effect.activeSelf);
            // The first call comes before any scene audio object exists, so it must not fail. The
            // second call, made after one is added under SceneRoot, must hide it.
            quality.SetSceneSoundVisible(false);
            var sounds = new GameObject("SceneAudio");
            sounds.transform.SetParent(scene.transform);
            sounds.AddComponent<SceneAudioManager>();
            quality.SetSceneSoundVisible(false);
            Assert.False(sounds.activeSelf);
            quality.SetSceneSoundVisible(true);
            Assert.True(sounds.activeSelf);
            quality.SetAniamteBlendWeight(3);
            Assert.Equal(BlendWeights.TwoBones, QualitySettings.blendWeights);
            quality.SetAniamteBlendWeight(4);
            Assert.Equal(BlendWeights.FourBones, QualitySettings.blendWeights);
            quality.SetDelayLoadFrameCount(5);
            Assert.Equal(5, assets.WaitForFrameCount);
        }
        finally
        {
            AppConst.IsBlockOtherPlayerEffect = block;
            RenderSettings.fog = fog;
            assets.WaitForFrameCount = wait;
            PlayerPrefs.DeleteKey("SETTING_SHOW_WEATHER");
            // Adding SceneAudioManager set its static instance, which is cleared so later tests do
            // not find a destroyed one.
            SceneAudioManager.Instance = null;
            GameObject.Destroy(scene);
            Frames(1);
        }
    });

    [Fact]
    public void F9HidesAndF10ShowsTheUIRootsAndTheOverlaysShowFpsAndLua()
    {
        var tools = new GameObject("DebugTools", typeof(Test), typeof(ShowFPS), typeof(ShowLuaInfo), typeof(testLua));
        AssetManager am = LuaHelper.GetAssetManager();
        am.CreateUIRoot();
        var roots = new List<GameObject> { am.UILowRoot.gameObject, am.UINormalRoot.gameObject, am.UIMediumRoot.gameObject, am.UIPopupRoot.gameObject, am.UITopRoot.gameObject };
        try
        {
            // Setting the index to -1 lets the later check show that the FPS overlay has moved it
            // back to 0 or above.
            ShowFPS.iCurIndex = -1;
            Frames(1);
            foreach (KeyCode key in new[] { KeyCode.F9, KeyCode.F10 })
            {
                // Each key is held for exactly one frame. After F9 all five UI roots must be
                // inactive, and after F10 they must be active again.
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                Assert.All(roots, r => Assert.Equal(key == KeyCode.F10, r.activeSelf));
            }
            // Forty frames give the overlays time to sample. The FPS label is then expected to
            // read 30.00 alongside its empty count and index.
            Frames(40);
            int objects = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua.translator.getTestCount();
            Assert.Contains("FPS:30.00  empty:" + ShowFPS.iEmptyCount + "  index:" + ShowFPS.iCurIndex, GUI.Labels);
            Assert.True(ShowFPS.iCurIndex >= 0);
            Assert.Contains("LUA栈堆内存:" + ShowLuaInfo.LuaMemroysCount.ToString("f2") + "KB", GUI.Labels);
            Assert.True(ShowLuaInfo.LuaMemroysCount > 0);
            Assert.Contains("objSize:" + objects, GUI.Labels);
        }
        finally
        {
            GameObject.Destroy(tools);
            Frames(1);
        }
    }
}
