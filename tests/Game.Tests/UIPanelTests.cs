/*
 * Checks the start flow, the message box and touch tracking against the running game. The start
 * test rewrites the Lua code bundle with TestBundles' Write, replays GameManager's Start by Unity
 * message and waits with Until, then restores the shipped bundle; the other tests drive buttons
 * and touches directly.
 */
using System.Collections.Generic;
using System.IO;
using RalraTo;
using RalraTo.Manager;
using RalraTo.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestBundles;

[Collection("Game")]
public class UIPanelTests
{
    [Fact]
    public void TheStartShowsTheUpdatePanelAndRunsLuaMainFromTheCodeBundleThenClosesThePanel()
    {
        string luacode = AppConst.RESOURCES_DATA_BUNDLE_PATH + "luacode.ab";
        // The shipped bundle is read first so the finally block can put it back whatever the test
        // did.
        byte[] shipped = File.ReadAllBytes(luacode);
        var preView = new GameObject("UI_Root_Pre");
        // The pre-start view is expected to be gone one frame after the update panel appears.
        preView.AddComponent<PreHotView>();
        GameManager start = AppFacade.Instance.GetManager<GameManager>(ManagerName.Game);
        try
        {
            // Code bundles without Main.lua: the start ends at the update panel.
            Write("luacode.ab", "Common/define.lua", "StartTestDefine = 'defined'");
            // SendMessage calls GameManager's Start again, so each bundle written here is read by
            // a fresh start.
            start.SendMessage("Start");
            Until(() => UIManager.Get<UIUpdating>()?.gameObject != null);
            Transform panel = UIManager.Get<UIUpdating>().gameObject.transform;
            Assert.Same(Assets.UITopRoot, panel.parent);
            // The expected width of the progress fill and the loading text as the panel is first
            // shown.
            Assert.Equal(772.7f, ((RectTransform)panel.Find("go_loading_progress_bar/tran_progress")).sizeDelta.x);
            Assert.Equal("로드 중...", panel.Find("go_loading_progress_bar/text_updating").GetComponent<Text>().text);
            Assert.True(panel.Find("firstLogin").gameObject.activeSelf);
            GameFixture.Frames(1);
            Assert.True(preView == null);

            // Main requires Common.define and copies its global, so StartTestRan reading 'defined'
            // shows the module was loaded from the rewritten bundle.
            Write("luacode.ab", "Main.lua", "require 'Common.define' function Main() StartTestRan = StartTestDefine end",
                "Common/define.lua", "StartTestDefine = 'defined'");
            start.SendMessage("Start");
            Until(() => Lua["StartTestRan"] != null);
            Assert.Equal("defined", Lua["StartTestRan"]);
            // The panel is closed once Main has run, and its object is destroyed by the next
            // frame.
            Assert.Null(UIManager.Get<UIUpdating>());
            GameFixture.Frames(1);
            Assert.True(panel == null);
        }
        finally
        {
            File.WriteAllBytes(luacode, shipped);
            Object.Destroy(preView);
            // Clears the globals both bundles set so later tests see them unset.
            Lua.DoString("StartTestRan = nil StartTestDefine = nil");
        }
    }

    /// <summary>
    /// Calls the button's click handler directly with event data for the current EventSystem, so no
    /// real pointer or raycast is needed.
    /// </summary>
    static void Click(Transform panel, string button) => panel.Find(button).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));

    [Fact]
    public void TheMessageBoxAnswersZeroForOkAndOneForCancelOrClose()
    {
        bool shown = false;
        UIManager.Show<UIMessageBox>(() => shown = true);
        Until(() => shown);
        UIMessageBox box = UIManager.Get<UIMessageBox>();
        Transform panel = box.gameObject.transform;
        var answers = new List<int>();
        // Each click adds its answer here, in click order.
        box.registerCallback(answers.Add);

        // A null cancel label hides the cancel button and leaves OK at x 0; with both labels OK
        // moves to x 70.
        box.setContent("Quit?", "Hint", "OK", null);
        Assert.False(panel.Find("btn_Cancel").gameObject.activeSelf);
        Assert.Equal(0f, ((RectTransform)panel.Find("btn_Okay")).anchoredPosition.x);
        Click(panel, "btn_Okay");
        box.setContent("Quit?", "Hint", "OK", "Stay");
        Assert.Equal(70f, ((RectTransform)panel.Find("btn_Okay")).anchoredPosition.x);
        Click(panel, "btn_Cancel");
        Click(panel, "btn_close");
        Assert.Equal(new[] { 0, 1, 1 }, answers);

        UIManager.Close<UIMessageBox>();
        GameFixture.Frames(1);
        Assert.Null(UIManager.Get<UIMessageBox>());
        Assert.True(panel == null);
    }

    [Fact]
    public void ATouchThatBeginsOverTheUIIsHeldUntilTheTouchesEnd()
    {
        var module = (CustomStandaloneInputModule)EventSystem.current.currentInputModule;
        var button = new GameObject("TouchTestButton");
        try
        {
            // Reports pointer 7 over the button so the touch below begins over UI.
            module.SetPointer(7, Vector2.zero, button);
            Input.Touches.Add(new Touch { fingerId = 7, phase = TouchPhase.Began });
            GameFixture.Frames(1);
            Assert.True(UIManager.IsTouchOnUI);
            // Moving the pointer off all UI does not clear the flag, since the touch began over
            // UI; only the end of all touches clears it.
            module.SetPointer(7, Vector2.one, null);
            Input.Touches[0] = new Touch { fingerId = 7, phase = TouchPhase.Moved };
            GameFixture.Frames(1);
            Assert.True(UIManager.IsTouchOnUI);
            Input.Touches.Clear();
            GameFixture.Frames(1);
            Assert.False(UIManager.IsTouchOnUI);
        }
        finally
        {
            // Clears the touch and pointer state so a failing assert leaves none behind for later
            // tests.
            Input.Touches.Clear();
            module.SetPointer(7, Vector2.zero, null);
            Object.Destroy(button);
        }
    }
}
