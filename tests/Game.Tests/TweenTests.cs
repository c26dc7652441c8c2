/*
 * Drives TweenAction, TweenEventDelegate and ShakeColor through real frames and checks positions,
 * colours, scales and callback counts against the expected curves. Args builds the Lua argument
 * table whose callbacks bump counters in a Lua global, Calls reads those counters back, and
 * WithObjects supplies fresh GameObjects and clears both the objects and the Lua globals
 * afterwards. The timing assertions expect 30 frames to make one second of tween time, so 15
 * frames is half of a 1-second tween.
 */
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using RalraTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

/// <summary>Job 28: TweenAction's tweens from Lua tables, TweenEventDelegate, ShakeColor.</summary>
[Collection("Game")]
public class TweenTests
{
    /// <summary>
    /// Looked up through the facade on every use, so each test talks to whichever Lua state the
    /// LuaManager holds at that moment.
    /// </summary>
    static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    /// <summary>
    /// Writes the argument table into the global last with linear easing and two counting closures,
    /// one under key and one under key plus ' start', then splices fields in as raw Lua source; for
    /// key 'move' a finished tween leaves calls.move at 1 and calls['move start'] at 1.
    /// </summary>
    static LuaTable Args(string key, string fields, float time = 1f)
    {
        // calls is kept if it already exists, so several tables built in one test share one
        // counter table; WithObjects clears it afterwards.
        Lua.DoString("calls = calls or {}; local function n(k) return function() calls[k] = (calls[k] or 0) + 1 end end; "
            + "last = { _time = " + time + ", _easetype = 'linear', _callback = n('" + key + "'), _callback_start = n('" + key + " start'), " + fields + " }");
        return Lua.GetTable("last");
    }

    /// <summary>
    /// A counter whose callback never ran is nil in Lua and so not a double, which reads as 0.
    /// </summary>
    static double Calls(string key) => Lua["calls." + key] is double n ? n : 0;

    static void WithObjects(int count, System.Action<GameObject[]> body)
    {
        var made = new GameObject[count];
        for (int i = 0; i < count; i++) made[i] = new GameObject("Tweened" + i);
        try
        {
            body(made);
        }
        finally
        {
            // Unity defers Destroy, so one frame is run before the next test to let the objects
            // and their tweens go away.
            foreach (GameObject go in made) GameObject.Destroy(go);
            Frames(1);
            // Resetting these globals keeps counters and recorded values from leaking into the
            // next test.
            Lua.DoString("calls, last, values = nil");
        }
    }

    [Fact]
    public void MoveToIsHalfWayAtHalfItsTimeAndCallsBackOnceAtTheEnd() => WithObjects(2, go =>
    {
        // A linear 1-second move to x 10: after 15 frames x is 5, the start callback has run once
        // and the end callback not yet.
        TweenAction.MoveTo(Args("move", "_position = {10, 0, 0}"), go[0].transform, go[1]);
        Frames(15);
        Assert.Equal(5f, go[0].transform.position.x, 0.01f);
        Assert.Equal(1, Calls("move start"));
        Assert.Equal(0, Calls("move"));
        // 35 frames in all pass the end, so the position is exact, the end callback has fired once
        // and the iTween component has been removed.
        Frames(20);
        Assert.Equal(new Vector3(10, 0, 0), go[0].transform.position);
        Assert.Equal(1, Calls("move"));
        Assert.Null(go[0].GetComponent<iTween>());
    });

    [Fact]
    public void EveryTweenActionTurnsScalesOrColoursOverItsTimeAndStopActionStops() => WithObjects(9, go =>
    {
        Image img = go[1].AddComponent<Image>();
        Renderer rend = go[2].AddComponent<MeshRenderer>();
        rend.sharedMaterial = new Material(Shader.Find("Diffuse"));
        // values collects every update from ValueTo; Lua tables start at 1, so values[15] is the
        // update of frame 15 and values[30] the last one, expected to be 5 and 10.
        Lua.DoString("values = {}");
        TweenAction.ValueTo(Args("value", "_from = 0, _to = 10, _onValueToUpdate = function(v) values[#values + 1] = v end, "
            + "_onValueToComplete = function() calls.value = (calls.value or 0) + 1 end"), go[8]);
        // The fade runs from the image's default alpha of 1 to 0, so alpha is 0.5 at half time.
        TweenAction.ColorTo(Args("colorTo", "_a = 0, _isugui = true"), go[1].transform, go[0]);
        TweenAction.ColorFrom(Args("colorFrom", "_color = {1, 1, 0, 0}"), go[2]);
        // RotateAdd of 90 on y is expected at 45 half way and at 90 at the end.
        TweenAction.RotateAdd(Args("add", "_y = 90"), go[3].transform, go[0]);
        TweenAction.RotateTo(Args("turn", "_z = 45"), go[4].transform, go[0]);
        TweenAction.ScaleFrom(Args("scaleFrom", "_scale = {3, 3, 3}"), go[5].transform, go[0]);
        TweenAction.ScaleTo(Args("scaleTo", "_scale = {3, 3, 3}"), go[6].transform, go[0]);
        // go[7] is stopped half way by StopAction below, so it stays at x 5 and its end callback
        // never fires, unlike every other action here.
        TweenAction.MoveTo(Args("stop", "_x = 10"), go[7].transform, go[0]);
        Frames(15);
        Assert.Equal(0.5f, img.color.a, 0.01f);
        Assert.Equal(0.5f, rend.material.color.g, 0.01f);
        Assert.Equal(45f, go[3].transform.eulerAngles.y, 0.1f);
        Assert.Equal(5.0, (double)Lua.GetTable("values")[15], 0.01);
        TweenAction.StopAction(go[7]);
        Frames(20);
        Assert.Equal(new Color(1, 1, 1, 0), img.color);
        Assert.Equal(Color.white, rend.material.color);
        Assert.Equal(90f, go[3].transform.eulerAngles.y, 0.01f);
        Assert.Equal(45f, go[4].transform.eulerAngles.z, 0.01f);
        // ScaleFrom runs from 3 back to the original scale of one, while ScaleTo ends at 3.
        Assert.Equal(Vector3.one, go[5].transform.localScale);
        Assert.Equal(new Vector3(3, 3, 3), go[6].transform.localScale);
        Assert.Equal(10.0, (double)Lua.GetTable("values")[30]);
        Assert.Equal(5f, go[7].transform.position.x, 0.01f);
        foreach (string key in new[] { "colorTo", "colorFrom", "add", "turn", "scaleFrom", "scaleTo", "value" })
            Assert.Equal(1, Calls(key));
        Assert.Equal(0, Calls("stop"));
    });

    [Fact]
    public void EaseLoopTypeAndDelayShapeTheTween() => WithObjects(4, go =>
    {
        // easeInQuad at half time gives 0.5 squared times 10, so x is expected at 2.5 after 15
        // frames.
        TweenAction.MoveTo(Args("eased", "_x = 10, _easetype = 'easeInQuad'"), go[0].transform, go[2]);
        // A 0.5-second ping-pong reaches 10 at frame 15 and is back at 0 at frame 30; it loops, so
        // its end callback is expected never to run.
        TweenAction.MoveTo(Args("ping", "_x = 10, _looptype = 'pingPong'", 0.5f), go[1].transform, go[2]);
        // The 0.5-second delay covers the first 9 frames, so neither the start nor any movement
        // has happened yet; by frame 30 the move is 15 frames in and at x 5.
        TweenAction.MoveTo(Args("late", "_x = 10, _delay = 0.5"), go[3].transform, go[2]);
        Frames(9);
        // Both terms are zero or more, so a sum of 0 proves each of them is 0.
        Assert.Equal(0, Calls("late start") + go[3].transform.position.x);
        Frames(6);
        Assert.Equal(2.5f, go[0].transform.position.x, 0.01f);
        Assert.Equal(10f, go[1].transform.position.x, 0.01f);
        Frames(15);
        Assert.Equal(0f, go[1].transform.position.x, 0.01f);
        Assert.Equal(5f, go[3].transform.position.x, 0.01f);
        Assert.Equal(2, Calls("late start") + Calls("ping start"));
        Assert.Equal(0, Calls("ping"));
    });

    [Fact]
    public void TweenEventDelegatePassesTheTweensEventsWithTheirParameters() => WithObjects(1, go =>
    {
        var events = go[0].AddComponent<TweenEventDelegate>();
        var got = new List<string>();
        events.onStartCallback = p => got.Add("start " + p);
        events.onUpdateCallback = p => got.Add(((float)p).ToString("0.0"));
        events.onCompleteCallback = p => got.Add("complete " + (p ?? "none"));
        // A linear 0 to 3 over 0.1 seconds takes three frames, giving updates 1, 2 and 3;
        // onstartparams reaches the start callback, while no completion parameters are given, so
        // that callback gets null.
        iTween.ValueTo(go[0], new Hashtable { { "from", 0f }, { "to", 3f }, { "time", 0.1f }, { "easetype", "linear" }, { "onstart", "onstart" },
            { "onstartparams", "P" }, { "onupdate", "onupdate" }, { "oncomplete", "oncomplete" } });
        Frames(5);
        Assert.Equal(new[] { "start P", "1.0", "2.0", "3.0", "complete none" }, got);
    });

    [Fact]
    public void ShakeColorFlashesTheImageTheGivenTimesAndStops() => WithObjects(1, go =>
    {
        Image img = go[0].AddComponent<Image>();
        // The call goes through Lua to reach ShakeColor; right after it the image shows the red
        // colour at alpha 0.
        Lua.DoString("last = function(go) ShakeColor.StartShake(go, 2, {r = 1, g = 0, b = 0, a = 0.5}, 2) end");
        Lua.GetFunction("last").Call(go[0]);
        Assert.Equal(new Color(1, 0, 0, 0), img.color);
        int flashes = 0;
        float before = 0;
        bool rising = false;
        // A flash is counted at each peak, when alpha falls after having risen; 70 frames are
        // expected to hold both flashes and the end of the shake.
        for (int i = 0; i < 70; i++)
        {
            Frames(1);
            if (rising && img.color.a < before) flashes++;
            rising = img.color.a > before;
            before = img.color.a;
        }
        Assert.Equal(2, flashes);
        Assert.False(go[0].GetComponent<ShakeColor>()._canUpdate);
        Assert.Equal(new Color(1, 0, 0, 0), img.color);
    });
}
